/*
 * Exercises the input and form helpers of the validation and common classes directly on WinForms
 * controls, without starting the program. Key-press filters are fed a KeyPressEventArgs, and its
 * Handled flag shows whether the key was swallowed. Checks that pop message boxes run inside a
 * MessageBoxes scope, whose timer closes each box and records its text, so the order of warnings
 * can be asserted. Focus colours are triggered by calling the protected Enter and Leave handlers
 * through reflection, because the controls are never shown or focused.
 */
using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using eShiksha.CLASSES;
using Xunit;

namespace eShiksha.Tests
{
    // Data-entry checks and form helpers.
    public class FormHelperTests
    {
        static KeyPressEventArgs Key(char c) => new KeyPressEventArgs(c);

        /// <summary>
        /// Runs a key-press filter against a fresh TextBox already holding text, so filters that
        /// look at the current contents can be tested. A true result means the filter set Handled
        /// and the key would not reach the box.
        /// </summary>
        static bool Dropped(Action<object, KeyPressEventArgs> filter, char c, string text = "")
        {
            var e = Key(c);
            filter(new TextBox { Text = text }, e);
            return e.Handled;
        }

        [Fact]
        public void KeyPressFiltersAcceptAndDropTheirKeys()
        {
            var tb = new TextBox();
            var letter = Key('a');
            // CharOnly both returns a result and sets Handled: a letter returns true and leaves
            // Handled false, while a digit returns false.
            Assert.True(clsValidation.CharOnly(tb, letter));
            Assert.False(letter.Handled);
            Assert.False(clsValidation.CharOnly(tb, Key('1')));

            Assert.False(Dropped(clsValidation.NumOnly, '5'));
            // NumOnly allows a single decimal point: '.' is accepted after "1" but dropped once
            // "1.5" already has one.
            Assert.False(Dropped(clsValidation.NumOnly, '.', "1"));
            Assert.True(Dropped(clsValidation.NumOnly, '.', "1.5"));
            Assert.True(Dropped(clsValidation.NumOnly, 'x'));
            Assert.True(Dropped(clsValidation.DigitOnly, '.'));
            Assert.False(Dropped(clsValidation.DigitOnly, '7'));
            Assert.True(Dropped(clsValidation.SearchTextOnly, '%'));
            Assert.False(Dropped(clsValidation.SearchTextOnly, 'a'));
            // chkPhone takes a TextBox rather than an object, so it is wrapped in a lambda with a
            // cast; letters are dropped and '-' is accepted.
            Assert.True(Dropped((t, e) => clsValidation.chkPhone((TextBox)t, e), 'a'));
            Assert.False(Dropped((t, e) => clsValidation.chkPhone((TextBox)t, e), '-'));
            // KeyPressNone drops every key, digits included, so the box cannot be typed into.
            Assert.True(Dropped(clsValidation.KeyPressNone, '1'));
        }

        [Fact]
        public void RequiredChecksWarnOnBlankText()
        {
            using (var boxes = new MessageBoxes())
            {
                // validateEmail returns true only when it rejects the address and shows the
                // caption as the warning. A full domain passes silently, while "office@school" is
                // flagged and shows "Bad Email".
                Assert.False(clsValidation.validateEmail(new TextBox { Text = "office@school.example" }, "Email"));
                Assert.True(clsValidation.validateEmail(new TextBox { Text = "office@school" }, "Bad Email"));
                // RequiredField uses the opposite sense: false for whitespace-only text, with a
                // warning built from the field name.
                Assert.False(clsValidation.RequiredField(new TextBox { Text = "  " }, "Name"));
                Assert.True(clsValidation.RequiredField(new TextBox { Text = "A" }, "Name"));
                // Validate treats only the empty string as missing. Two spaces return true, and ""
                // returns false with the "Please Enter" warning.
                Assert.True(clsValidation.Validate(new TextBox { Text = "  " }, "City"));
                Assert.False(clsValidation.Validate(new TextBox { Text = "" }, "City"));
                // checkComboBox returns true for a combo with no selection and lists the field
                // name under the compulsory-fields warning.
                Assert.True(clsValidation.checkComboBox(new ComboBox(), "Class"));
                // Exactly one message per failing check, in call order; the passing email, the
                // filled Name and the whitespace City add nothing.
                Assert.Equal(new[] { "Bad Email", "Name is a Required Field.", "Please Enter 'City'", "Fields with (*) are compulsory. \nClass" }, boxes.Texts);
            }
        }

        [Fact]
        public void ClearFieldsEmptiesNestedControls()
        {
            var form = new Form();
            var panel = new Panel();
            var inner = new GroupBox();
            var text = new TextBox { Text = "x", Tag = "7" };
            var check = new CheckBox { Checked = true };
            var combo = new ComboBox();
            combo.Items.Add("one");
            combo.SelectedIndex = 0;
            inner.Controls.Add(text);
            inner.Controls.Add(check);
            panel.Controls.Add(inner);
            form.Controls.Add(panel);
            form.Controls.Add(combo);

            // ClearFields recurses through containers: the TextBox two levels down, inside a
            // GroupBox inside a Panel, is reached as well as the combo directly on the form.
            clsValidation.ClearFields(form);

            Assert.Equal("", text.Text);
            // Tag is cleared to an empty string as well as Text, so any value stored there does
            // not survive a clear.
            Assert.Equal("", text.Tag);
            Assert.False(check.Checked);
            Assert.Equal(-1, combo.SelectedIndex);
        }

        [Fact]
        public void TitleCaseKeepsUpperCaseWords()
        {
            // Words already in capitals such as "ABC" are left as they are, while lower-case words
            // get an initial capital.
            Assert.Equal("ABC Public School", clsValidation.ToTitleCase("ABC public school"));
            var tb = new TextBox { Text = "new english school" };
            clsValidation.txtTitleCase(tb, EventArgs.Empty);
            Assert.Equal("New English School", tb.Text);
        }

        [Fact]
        public void PercentageOverHundredIsCleared()
        {
            using (var boxes = new MessageBoxes())
            {
                // A percentage above 100 is emptied and exactly one warning is shown.
                var tb = new TextBox { Text = "१५०" };
                clsCommonClass.PercentageChecking(tb, EventArgs.Empty);
                Assert.Equal("", tb.Text);
                Assert.Single(boxes.Texts);

                // A valid value in Devanagari digits is rewritten in ASCII digits and keeps its
                // decimal point; no second warning appears, so Single still holds.
                tb.Text = "९९.५";
                clsCommonClass.PercentageChecking(tb, EventArgs.Empty);
                Assert.Equal("99.5", tb.Text);
                Assert.Single(boxes.Texts);
            }
        }

        [Fact]
        public void MarathiNumeralsAndDayNames()
        {
            // Devanagari digits and the decimal point are converted, and any text that is not a
            // number gives "0".
            Assert.Equal("1234.50", clsCommonClass.fnMarathiToEng("१२३४.५०"));
            Assert.Equal("0", clsCommonClass.fnMarathiToEng("12a"));
            // The donation-receipt variant also passes plain ASCII digits through unchanged and
            // likewise falls back to "0".
            Assert.Equal("215", clsCommonClass.fnMarathiToEngForDonationReceipt("२१५"));
            Assert.Equal("1250", clsCommonClass.fnMarathiToEngForDonationReceipt("१२५०"));
            Assert.Equal("500", clsCommonClass.fnMarathiToEngForDonationReceipt("500"));
            Assert.Equal("0", clsCommonClass.fnMarathiToEngForDonationReceipt("12a"));
            Assert.Equal("सोमवार", clsCommonClass.fnMarathiDayName("Monday"));
            // An unknown day name returns an empty string rather than throwing.
            Assert.Equal("", clsCommonClass.fnMarathiDayName("Holiday"));
        }

        [Fact]
        public void PasswordsRoundTripThroughBase64()
        {
            // The stored form is plain Base64 of the text and decodes back to the same string, as
            // the exact encoded value pinned here shows.
            string encoded = clsCommonClass.EncodePasswordToBase64("ay#2025");
            Assert.Equal("YXkjMjAyNQ==", encoded);
            Assert.Equal("ay#2025", clsCommonClass.DecodePasswordToBase64(encoded));
        }

        /// <summary>
        /// OnEnter and OnLeave are protected, so they are invoked by reflection to fire the
        /// handlers that AllControlInForm attached, without needing real focus.
        /// </summary>
        static void Raise(Control c, string method) =>
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });

        [Fact]
        public void FocusColoursFollowEnterAndLeave()
        {
            var form = new Form();
            var panel = new Panel();
            var text = new TextBox();
            var combo = new ComboBox();
            panel.Controls.Add(text);
            form.Controls.Add(panel);
            form.Controls.Add(combo);
            // AllControlInForm must run before the events are raised; it also hooks the TextBox
            // nested inside the Panel.
            clsCommonClass.AllControlInForm(form);

            Raise(text, "OnEnter");
            Assert.Equal(Color.LightGoldenrodYellow, text.BackColor);
            Assert.Equal(Color.Purple, text.ForeColor);
            Raise(text, "OnLeave");
            Assert.Equal(Color.White, text.BackColor);
            Raise(combo, "OnEnter");
            Assert.Equal(Color.LightGoldenrodYellow, combo.BackColor);

            // EnterFocus leaves a Label's colour alone, so only certain control types get the
            // focus colours.
            var label = new Label { BackColor = Color.Red };
            clsCommonClass.EnterFocus(label);
            Assert.Equal(Color.Red, label.BackColor);
        }

        [Fact]
        public void GridAndSettingHelpers()
        {
            var grid = new DataGridView();
            // GridFontSetting is an instance method, unlike the other helpers, and switches the
            // grid to fill its width.
            new clsCommonClass().GridFontSetting(grid);
            Assert.Equal(DataGridViewAutoSizeColumnsMode.Fill, grid.AutoSizeColumnsMode);
            var picker = new DateTimePicker();
            clsCommonClass.fnSettingTdate(picker);
            Assert.False(picker.Enabled);
        }

        [Fact]
        public void AutoSuggestHoldsTheTableNames()
        {
            var form = new Form();
            var tb = new TextBox();
            form.Controls.Add(tb);
            var dt = new DataTable();
            dt.Columns.Add("Code", typeof(long));
            dt.Columns.Add("Name");
            dt.Rows.Add(1L, "Anand");
            dt.Rows.Add(2L, "Bhavana");

            // The suggestions come from the Name column's values, not from the long Code column,
            // and they keep the table's row order.
            clsAutoCompleteExt.EnableAutoSuggest(tb, dt);

            Assert.Equal(new[] { "Anand", "Bhavana" }, new[] { tb.AutoCompleteCustomSource[0], tb.AutoCompleteCustomSource[1] });
            Assert.Equal(2, tb.AutoCompleteCustomSource.Count);
            Assert.Equal(AutoCompleteMode.Suggest, tb.AutoCompleteMode);
        }
    }
}
