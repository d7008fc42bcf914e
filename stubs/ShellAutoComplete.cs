// Stand-in for the Windows shell's AutoComplete object (the COM class behind IAutoComplete2).
// Mono has no COM, so clsAutoCompleteExt creates this class instead: Init reads the strings of
// the list it is given and hands them to the TextBox's own AutoCompleteCustomSource.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace eShiksha.CLASSES
{
    public class AutoComplete : IAutoComplete2
    {
        private TextBox textBox;
        private AUTOCOMPLETEOPTIONS options = AUTOCOMPLETEOPTIONS.ACO_NONE;

        public int Init(IntPtr hwndEdit, object punkACL, string pwszRegKeyPath, string pwszQuickComplete)
        {
            textBox = Control.FromHandle(hwndEdit) as TextBox;
            UCOMIEnumString list = punkACL as UCOMIEnumString;
            if (textBox == null || list == null)
                return unchecked((int)0x80070057); // E_INVALIDARG

            string[] item = new string[1];
            int fetched;
            list.Reset();
            textBox.AutoCompleteCustomSource.Clear();
            while (list.Next(1, item, out fetched) == 0)
                textBox.AutoCompleteCustomSource.Add(item[0]);
            textBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
            return Enable(true);
        }

        public int Enable(bool value)
        {
            if (textBox == null)
                return 0;
            bool suggest = (options & AUTOCOMPLETEOPTIONS.ACO_AUTOSUGGEST) != 0;
            bool append = (options & AUTOCOMPLETEOPTIONS.ACO_AUTOAPPEND) != 0;
            if (!value || !(suggest || append))
                textBox.AutoCompleteMode = AutoCompleteMode.None;
            else
                textBox.AutoCompleteMode = suggest && append ? AutoCompleteMode.SuggestAppend : suggest ? AutoCompleteMode.Suggest : AutoCompleteMode.Append;
            return 0;
        }

        public int SetOptions(AUTOCOMPLETEOPTIONS dwFlag)
        {
            options = dwFlag;
            return Enable(true);
        }

        public int GetOptions(out AUTOCOMPLETEOPTIONS pdwFlag)
        {
            pdwFlag = options;
            return 0;
        }
    }
}
