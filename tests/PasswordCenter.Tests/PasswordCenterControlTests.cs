using System;
using System.Windows.Forms;
using AlririoLib.Brand_Class;
using AlririoLib.TextResource;
using Xunit;

namespace PasswordCenter.Tests
{
    /// <summary>The control as the start hosts it: on the stand-in main window.</summary>
    public class PasswordCenterControlTests : IDisposable
    {
        /// <summary>
        /// Made as a field so that Dispose can close it even when a test fails before Open.
        /// </summary>
        private readonly MainWindow.MainWindow window = new MainWindow.MainWindow();
        private PasswordCenterControl control;

        public PasswordCenterControlTests()
        {
            TestSupport.ResetRegistry();
        }

        public void Dispose()
        {
            window.Dispose();
        }

        private void Open()
        {
            control = new PasswordCenterControl(CBrandBase.GetBrandFnObj(96));
            window.Controls.Add(control);
            // Showing the window puts it among Application.OpenForms, which is where the stub
            // FindWindow looks for the title that receives the password copy.
            window.Show();
        }

        private Control this[string name] => control.Controls[name];

        private void Type(string box, string text) => this[box].Text = text;

        /// <summary>
        /// Returns the text of the message box that the OK press opens, which the tests compare
        /// with MyTextResource strings.
        /// </summary>
        private string PressOK() => TestSupport.Answering(() => Press("btn_OK"));

        private void Press(string button) => ((Button)this[button]).PerformClick();

        [Fact]
        public void CreatePassword()
        {
            Open();
            Press("btn_CreateChangePassword");
            Type("textBox_1st", "abc");
            Type("textBox_2nd", "abc");
            // Three characters are below the 4-to-12 range, so OK stays disabled even though the
            // two entries match.
            Assert.False(this["btn_OK"].Enabled);

            Type("textBox_1st", "pass1");
            Type("textBox_2nd", "pass2");
            // Mismatched entries give the not-match message, empty the boxes and leave the entry
            // form open, and nothing is stored.
            Assert.Equal(MyTextResource.PasswordNotMatch, PressOK());
            Assert.True(this["textBox_1st"].Visible);
            Assert.Equal("", this["textBox_1st"].Text);
            Assert.False(control.IsPasswordExisted);

            Type("textBox_1st", "pass1");
            Type("textBox_2nd", "pass1");
            Type("textBox_3rd", "my hint");
            // A successful create stores the password and hint, sends both to the window, and
            // switches the summary to Enabled with Change and Remove buttons.
            Assert.Equal(MyTextResource.PasswordCreated, PressOK());
            Assert.Equal("pass1", PasswordManager.ReadPasswordHint(PasswordManager.Target.PASSWORD));
            Assert.Equal("my hint", PasswordManager.ReadPasswordHint(PasswordManager.Target.HINT));
            Assert.True(control.IsPasswordExisted);
            Assert.Equal("pass1", window.Password);
            Assert.Equal("my hint", window.Hint);
            Assert.Equal(MyTextResource.PasswordProtection + ": " + MyTextResource.Enabled, this["lbl_1st"].Text);
            Assert.Equal(MyTextResource.ChangePassword, this["btn_CreateChangePassword"].Text);
            Assert.True(this["btn_RemovePassword"].Visible);
            Assert.False(this["textBox_1st"].Visible);
        }

        [Fact]
        public void ChangePassword()
        {
            PasswordManager.CreateNewPassword("old1", "old1", "old hint", true);
            Open();
            Press("btn_CreateChangePassword");
            Type("textBox_1st", "wrong");
            Type("textBox_2nd", "new12");
            Type("textBox_3rd", "new12");
            // A wrong original password shows the stored hint, and lbl_2nd must then sit at or
            // below that label so the two do not overlap.
            Assert.Equal(MyTextResource.PasswordIsIncorrect, PressOK());
            Assert.True(this["lbl_Hint"].Visible);
            Assert.Contains("old hint", this["lbl_Hint"].Text);
            Assert.True(this["lbl_2nd"].Top >= this["lbl_Hint"].Bottom);

            Type("textBox_1st", "old1");
            Type("textBox_2nd", "new12");
            Type("textBox_3rd", "new12");
            Type("textBox_4th", "new hint");
            // On success the new hint reaches the window and the hint label is hidden again.
            Assert.Equal(MyTextResource.PasswordChanged, PressOK());
            Assert.True(PasswordManager.IsPasswordCorrect("new12"));
            Assert.Equal("new hint", window.Hint);
            Assert.False(this["lbl_Hint"].Visible);
            Assert.True(this["btn_RemovePassword"].Visible);
        }

        [Fact]
        public void RemovePassword()
        {
            PasswordManager.CreateNewPassword("old1", "old1", "old hint", true);
            Open();
            // The window gets a copy first, so the test can see that removal clears it back to
            // null.
            PasswordFunctions.SetHiddenPartPassHint("old1", "old hint");
            Press("btn_RemovePassword");
            Type("textBox_1st", "wrong");
            Assert.Equal(MyTextResource.PasswordIsIncorrect, PressOK());
            Assert.Contains("old hint", this["lbl_Hint"].Text);
            Assert.True(this["lbl_Hint"].Visible);

            Type("textBox_1st", "old1");
            // Removal empties the store, clears the window's copy and returns the summary to
            // Disabled, showing only the Create button.
            Assert.Equal(MyTextResource.PasswordRemoved, PressOK());
            Assert.False(PasswordManager.PasswordHintExists(PasswordManager.Target.PASSWORD));
            Assert.False(control.IsPasswordExisted);
            Assert.Null(window.Password);
            Assert.Equal(MyTextResource.PasswordProtection + ": " + MyTextResource.Disabled, this["lbl_1st"].Text);
            Assert.Equal(MyTextResource.CreatePassword, this["btn_CreateChangePassword"].Text);
            Assert.False(this["btn_RemovePassword"].Visible);
            Assert.False(this["textBox_1st"].Visible);
        }

        [Fact]
        public void CancelReturnsToTheSummary()
        {
            PasswordManager.CreateNewPassword("old1", "old1", "old hint", true);
            Open();
            Press("btn_CreateChangePassword");
            Type("textBox_1st", "old1");
            Type("textBox_4th", "some hint");
            // Cancel after a partial entry empties and hides the entry boxes and OK, and shows the
            // summary again unchanged.
            Press("btn_Cancel");
            Assert.Equal("", this["textBox_1st"].Text);
            Assert.Equal("", this["textBox_4th"].Text);
            Assert.False(this["textBox_1st"].Visible);
            Assert.False(this["textBox_4th"].Visible);
            Assert.False(this["btn_OK"].Visible);
            Assert.True(this["btn_CreateChangePassword"].Visible);
            Assert.True(this["btn_RemovePassword"].Visible);
            Assert.Equal(MyTextResource.PasswordProtection + ": " + MyTextResource.Enabled, this["lbl_1st"].Text);
        }
    }
}
