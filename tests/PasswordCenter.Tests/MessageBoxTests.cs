/*
 * Tests eRYMessageBox through TestSupport.Answering, which uses a timer to click a button or close
 * the box while ShowMessage waits. The tests check which result each button and closing give, the
 * caption, message, icon and button texts that are set, where a lone OK button goes, and how the
 * four-row size moves the window height and buttons down.
 */
using System.Drawing;
using System.Windows.Forms;
using AlririoLib.Brand_Class;
using AlririoLib.ENUM;
using Xunit;

namespace PasswordCenter.Tests
{
    public class MessageBoxTests
    {
        [Fact]
        public void AnswersByButtonsAndClosingAnswersTheNegative()
        {
            using (eRYMessageBox box = new eRYMessageBox(CBrandBase.GetBrandFnObj(96)))
            {
                MESSAGE_DIALOG_RESULT result = MESSAGE_DIALOG_RESULT.NO;
                // result starts at NO, so an OK result can only come from the click. Answering
                // presses btn_OK_Yes when no button is named.
                string shown = TestSupport.Answering(() => result = box.ShowMessage("Proceed?", "Caption", MESSAGEBOX_ICON.MB_ICONEXCLAMATION, MESSAGEBOX_BUTTON.OK_Cancel));
                Assert.Equal("Proceed?", shown);
                Assert.Equal("Caption", box.Text);
                Assert.Equal(MESSAGE_DIALOG_RESULT.OK, result);
                Assert.NotNull(((PictureBox)box.Controls["messageBox_Icon"]).Image);

                // The same OK_Cancel box, answered with its right-hand button, gives CANCEL.
                TestSupport.Answering(() => result = box.ShowMessage("Proceed?", "Caption", MESSAGEBOX_ICON.I, MESSAGEBOX_BUTTON.OK_Cancel), "btn_Cancel_No");
                Assert.Equal(MESSAGE_DIALOG_RESULT.CANCEL, result);

                TestSupport.Answering(() => result = box.ShowMessage("Sure?", "Caption", MESSAGEBOX_ICON.H, MESSAGEBOX_BUTTON.Yes_No));
                Assert.Equal(MESSAGE_DIALOG_RESULT.YES, result);
                Assert.Equal("Yes", box.Controls["btn_OK_Yes"].Text);
                Assert.Equal("No", box.Controls["btn_Cancel_No"].Text);
                // Closing the window answers the negative, also after a positive answer.
                TestSupport.Answering(() => result = box.ShowMessage("Sure?", "Caption", MESSAGEBOX_ICON.H, MESSAGEBOX_BUTTON.Yes_No), null);
                Assert.Equal(MESSAGE_DIALOG_RESULT.NO, result);

                // A single OK button takes the right-hand slot; Cancel/No is hidden.
                Point cancelSlot = box.Controls["btn_Cancel_No"].Location;
                // cancelSlot was read from the Yes_No layout before this OK-only call, and the OK
                // button must now sit exactly there.
                TestSupport.Answering(() => box.ShowMessage("Done.", "Caption", MESSAGEBOX_ICON.I, MESSAGEBOX_BUTTON.MB_OK));
                Assert.Equal(cancelSlot, box.Controls["btn_OK_Yes"].Location);
                Assert.False(box.Controls["btn_Cancel_No"].Visible);
            }
        }

        [Fact]
        public void MessageBoxSizeMakesItTaller()
        {
            using (eRYMessageBox plain = new eRYMessageBox(CBrandBase.GetBrandFnObj(96)))
            using (eRYMessageBox fourRows = new eRYMessageBox(MESSAGEBOX_SIZE.FOUR_ROW, CBrandBase.GetBrandFnObj(96)))
            {
                // Compared with the constructor that takes no size, FOUR_ROW makes the window 60
                // pixels taller at 96 DPI and moves the buttons down by the same amount.
                Assert.Equal(plain.Height + 60, fourRows.Height);
                Assert.Equal(plain.Controls["btn_OK_Yes"].Top + 60, fourRows.Controls["btn_OK_Yes"].Top);
                // Two buttons keep their place below the taller label when shown.
                TestSupport.Answering(() => fourRows.ShowMessage("Proceed?", "Caption", MESSAGEBOX_ICON.I, MESSAGEBOX_BUTTON.OK_Cancel));
                // plain was never shown, so the 60-pixel offset is measured against its initial
                // layout.
                Assert.Equal(plain.Controls["btn_OK_Yes"].Top + 60, fourRows.Controls["btn_OK_Yes"].Top);
            }
        }
    }
}
