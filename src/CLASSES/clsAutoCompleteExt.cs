/*
 * Turns the second column of each DataTable row into a suggestion list and attaches it, in
 * suggest-only mode, to a TextBox by its window handle.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace eShiksha.CLASSES
{
    public class clsAutoCompleteExt
    {
        /// <summary>
        /// Column 1 of the table (the names) becomes the TextBox's suggestion list.
        /// </summary>
        public static void EnableAutoSuggest(TextBox txtList, DataTable dt)
        {
            SourceCustomList source = new SourceCustomList();
            source.StringList = new string[dt.Rows.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                source.StringList[i] = dt.Rows[i][1].ToString();
            }

            IAutoComplete2 autoComplete = new AutoComplete();
            autoComplete.SetOptions(AUTOCOMPLETEOPTIONS.ACO_AUTOSUGGEST);
            // Reading Handle creates the TextBox's window if it has none yet.
            autoComplete.Init(txtList.Handle, source, null, null);
        }
    }
}
