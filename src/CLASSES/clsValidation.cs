/*
 * Static helpers for WinForms screens: message-box wrappers captioned with the shared application
 * name, field checks that warn and move focus to the offending control, KeyPress handlers that
 * filter typed characters through e.Handled, and a recursive form reset. The checks do not share
 * one return convention: checkComboBox and validateEmail return true on failure, while
 * RequiredField and Validate return false on failure. The key filters act only on keystrokes, so
 * text assigned in code is never filtered by them.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Security.Cryptography;
using System.Drawing;

namespace eShiksha.CLASSES
{
    class clsValidation:clsGlobalVariables
    {
        public static void displayMessage(string strMessage, MessageBoxIcon msgBoxIcon)
        {
            MessageBox.Show(strMessage, clsGlobalVariables.strApplicationName, MessageBoxButtons.OK, msgBoxIcon);
        }
        public static void displayMessage(string strMessage)
        {
            MessageBox.Show(strMessage, clsGlobalVariables.strApplicationName);
        }
        public static void displayErrorMessage(string strMessage)
        {
            MessageBox.Show(strMessage, clsGlobalVariables.strApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        public static void displaySuccessfullSaveMessage()
        {
            MessageBox.Show("Data Saved Successfully.", clsGlobalVariables.strApplicationName, MessageBoxButtons.OK);
        }
        public static void displayUnSuccessfullSaveMessage()
        {
            MessageBox.Show("Sorry, Data Could Not Be Saved.\n It may be due to the fact that the data exists already.\n Please Retry.", clsGlobalVariables.strApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        public static void displaySuccessfullUpdateMessage()
        {
            MessageBox.Show("Data Updated Successfully.", clsGlobalVariables.strApplicationName, MessageBoxButtons.OK);
        }
        public static void displayUnSuccessfullUpdateMessage()
        {
            MessageBox.Show("Sorry, Data Could Not Be Updated. Please Retry.", clsGlobalVariables.strApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        public static void displaySuccessfullDeletionMessage()
        {
            MessageBox.Show("Data Deleted Successfully.", clsGlobalVariables.strApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        public static void displayUnSuccessfullDeletionMessage()
        {
            MessageBox.Show("Sorry, Data Could Not Be Deleted. Please Retry.", clsGlobalVariables.strApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        public static void displayUnSuccessfullDeletionMessage(string strMessage)
        {
            MessageBox.Show(strMessage, clsGlobalVariables.strApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        /// <summary>
        /// Returns true when nothing is selected (SelectedIndex -1), after a warning prefixed with
        /// the compulsory-field note and focusing the combo; callers treat true as "stop".
        /// </summary>
        public static bool checkComboBox(ComboBox cbo, string strMessage)
        {
            if (cbo.SelectedIndex == -1)
            {
                displayMessage( "Fields with (*) are compulsory. \n" + strMessage, MessageBoxIcon.Exclamation);
                cbo.Focus();
                return true;
            }
            else
                return false;
        }
        public static bool validateEmail(TextBox txt, string strMessage)
        {
            if (!Regex.IsMatch(txt.Text, @"^([\w-]+\.)*?[\w-]+@[\w-]+\.([\w-]+\.)*?[\w]+$"))
            {
                displayMessage( strMessage ,MessageBoxIcon.Exclamation );
                txt.Focus();
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Walks ctrl's children depth-first, resetting each by its type and then clearing its own
        /// children, so controls nested in panels or group boxes at any depth are covered; controls
        /// of other types are left as they are.
        /// </summary>
        public static void ClearFields(Control ctrl)
        {
            foreach (Control f in ctrl.Controls)
            {
                // A TextBox has its Tag blanked as well as its Text.
                if (f is TextBox)
                {
                    ((TextBox)f).Text = string.Empty;
                    ((TextBox)f).Tag = string.Empty;
                }
                else if (f is RichTextBox)
                    ((RichTextBox)f).Text = string.Empty;
                else if (f is ComboBox)
                    ((ComboBox)f).SelectedIndex = -1;
                else if (f is DateTimePicker)
                    ((DateTimePicker)f).Checked = false;
                else if (f is PictureBox)
                    ((PictureBox)f).Image = null;
                else if (f is CheckBox)
                    ((CheckBox)f).Checked = false;
                else if (f is RadioButton)
                    ((RadioButton)f).Checked = false;
                else if (f is ListView)
                    ((ListView)f).Items.Clear();
                // Recursion runs for any control with children, including ones just reset above.
                if (f.Controls.Count > 0)
                    ClearFields(f);
            }
        }

        /// <summary>
        /// Accepts ASCII A–Z (65–90), a–z (97–122), backspace (8), Enter (13) and space (32),
        /// returning true and letting the key through; any other key is swallowed and false
        /// returned. Example: '5' is 53, outside every range, so Handled becomes true.
        /// </summary>
        public static bool CharOnly(TextBox textbox, KeyPressEventArgs e)
        {
            try
            {
                if ((Convert.ToInt32(e.KeyChar) >= 65 && Convert.ToInt32(e.KeyChar) <= 90) || (Convert.ToInt32(e.KeyChar) >= 97 && Convert.ToInt32(e.KeyChar) <= 122)
                || Convert.ToInt32(e.KeyChar) == 8 || Convert.ToInt32(e.KeyChar) == 13 || Convert.ToInt32(e.KeyChar) == 32)
                {
                    e.Handled = false;
                    return true;
                }
                else
                {
                    e.Handled = true;
                    return false;
                }
            }
            catch (Exception)
            {
                // On an exception Handled keeps whatever value it had.
                return false;
            }
        }


        /// <summary>
        /// Lets through codes 47–58, which span the digits 48–57, plus ',' (44), '.' (46), '-'
        /// (45), '(' (40), ')' (41), Enter and backspace; everything else is blocked.
        /// </summary>
        public static void NumOnly(object textbox, KeyPressEventArgs e)
        {
            if ((Convert.ToInt32(e.KeyChar) >= 47 && Convert.ToInt32(e.KeyChar) <= 58) || Convert.ToInt32(e.KeyChar) == 44
                || Convert.ToInt32(e.KeyChar) == 46 || Convert.ToInt32(e.KeyChar) == 13 || Convert.ToInt32(e.KeyChar) == 8
                || Convert.ToInt32(e.KeyChar) == 40 || Convert.ToInt32(e.KeyChar) == 41 || Convert.ToInt32(e.KeyChar)==45)
            {
                // Blocks a second '.': typing '.' into "12.5" finds index 2, so Handled is true.
                // The sender must be a TextBox, or the as-cast yields null and this throws.
                if ((e.KeyChar) == '.' && (textbox as TextBox).Text.IndexOf('.') > -1)
                {
                    e.Handled = (true);
                }
                else
                {
                    e.Handled = (false);
                }
            }
            else
            {
                e.Handled = (true);
            }
        }

        public static void DigitOnly(object textbox, KeyPressEventArgs e)
        {
            // Lets through digits 48–57, ',' (44), '(' (40), ')' (41), Enter and backspace; '.',
            // '-' and letters are blocked.
            if ((Convert.ToInt32(e.KeyChar) >= 48 && Convert.ToInt32(e.KeyChar) <= 57) || Convert.ToInt32(e.KeyChar) == 44
                || Convert.ToInt32(e.KeyChar) == 13 || Convert.ToInt32(e.KeyChar) == 8
                || Convert.ToInt32(e.KeyChar) == 40 || Convert.ToInt32(e.KeyChar) == 41 )
            {
                if ((e.KeyChar) == '.' && (textbox as TextBox).Text.IndexOf('.') > -1)
                {
                    e.Handled = (true);
                }
                else
                {
                    e.Handled = (false);
                }
            }
            else
            {
                e.Handled = (true);
            }
        }
        
        /// <summary>
        /// Inverse filter: blocks codes 37–42 ('%' through '*'), '[' (91), ']' (93), '_' (95) and
        /// '|' (124); every other key, letters and digits included, passes.
        /// </summary>
        public static void SearchTextOnly(object textbox, KeyPressEventArgs e)
        {
            if ((Convert.ToInt32(e.KeyChar) >= 37 && Convert.ToInt32(e.KeyChar) <= 42) || Convert.ToInt32(e.KeyChar) == 91
                || Convert.ToInt32(e.KeyChar) == 93 || Convert.ToInt32(e.KeyChar) == 95 || Convert.ToInt32(e.KeyChar) == 124 )
            {
                e.Handled = (true);
            }
            else
            {
                e.Handled = (false);
            }
        }

        /// <summary>
        /// Accepts the same characters as NumOnly but has no single-dot rule; returns true whenever
        /// the check runs, whichever way the key went, and false only if an exception occurs.
        /// </summary>
        public static bool chkPhone(TextBox textbox, KeyPressEventArgs e)
        {
            try
            {
                if ((Convert.ToInt32(e.KeyChar) >= 47 && Convert.ToInt32(e.KeyChar) <= 58) || Convert.ToInt32(e.KeyChar) == 44
                || Convert.ToInt32(e.KeyChar) == 46 || Convert.ToInt32(e.KeyChar) == 45  || Convert.ToInt32(e.KeyChar) == 13 || Convert.ToInt32(e.KeyChar) == 8
                || Convert.ToInt32(e.KeyChar) == 40 || Convert.ToInt32(e.KeyChar) == 41 || Convert.ToInt32(e.KeyChar) == 45)
                {
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false, after a warning and focus, when the text is empty or only whitespace; "
        /// " trims to length 0 and fails.
        /// </summary>
        public static bool RequiredField(TextBox textbox, string strFieldName)
        {
            bool returnValue = true;
            if (textbox.Text.Trim().Length == 0)
            {
                MessageBox.Show(strFieldName + " is a Required Field.", "TestApplication", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                textbox.Focus();
                returnValue = false;
                return returnValue;
            }
            else
                return returnValue;
        }

        /// <summary>
        /// Returns false after prompting and focusing only when the text is exactly empty; unlike
        /// RequiredField, whitespace such as " " counts as valid.
        /// </summary>
        public static bool Validate(TextBox txt, string Meassage)
        {
            bool isValid = false;
            if (txt.Text == string.Empty)
            {
                System.Windows.Forms.MessageBox.Show("Please Enter '" + Meassage + "'");
                txt.Focus();
                return false;
            }
            else
            {
                if (txt.Text != string.Empty)
                {
                    isValid = true;
                }
                return isValid;
            }

        }

        /// <summary>
        /// Follows the current thread's culture. TextInfo.ToTitleCase leaves all-caps words as they
        /// are, so "hello WORLD" becomes "Hello WORLD". Any exception, such as null input, falls
        /// back to returning the text unchanged.
        /// </summary>
        public static string ToTitleCase(string mText)
        {
            string mResult = "";
            try
            {
                System.Globalization.CultureInfo oCInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
                System.Globalization.TextInfo oTInfo = oCInfo.TextInfo;
                mResult = oTInfo.ToTitleCase(mText);
            }
            catch
            {
                mResult = mText;
            }

            return mResult;
        }
        
        /// <summary>
        /// Swallows every key press, so the box's text can only change from code.
        /// </summary>
        public static void KeyPressNone(object textbox, KeyPressEventArgs e)
        {
            e.Handled=true;
        }

        /// <summary>
        /// Event handler whose sender must be a TextBox; it rewrites the whole Text each time the
        /// event is raised.
        /// </summary>
        public static void txtTitleCase(object textbox,EventArgs e)
        {
            (textbox as TextBox).Text=ToTitleCase((textbox as TextBox).Text);
        }
    }
}
