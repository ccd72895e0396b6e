/*
 * Tests PasswordFunctions. Its single-instance checks must report a second caller and signal the
 * first caller's event. A stored password and hint, sent to the main window found by its title,
 * must arrive in the window's copy and be cleared again.
 */
using System.Threading;
using Xunit;

namespace PasswordCenter.Tests
{
    public class PasswordFunctionsTests
    {
        public PasswordFunctionsTests()
        {
            TestSupport.ResetRegistry();
        }

        [Fact]
        public void ALaterCheckFindsTheFirstAndSignalsIt()
        {
            EventWaitHandle first = null, second = null;
            // The first call returns false and keeps the event. The second returns true and sets
            // the first handle, which WaitOne(0) reads without blocking.
            Assert.False(PasswordFunctions.isPasswordCenterRunning(ref first));
            Assert.True(PasswordFunctions.isPasswordCenterRunning(ref second));
            Assert.True(first.WaitOne(0));

            EventWaitHandle firstChange = null, secondChange = null;
            Assert.False(PasswordFunctions.isChangePasswordRunning(ref firstChange));
            Assert.True(PasswordFunctions.isChangePasswordRunning(ref secondChange));
            Assert.True(firstChange.WaitOne(0));
        }

        [Fact]
        public void TheMainWindowGetsTheCopyAndClearsIt()
        {
            using (MainWindow.MainWindow window = new MainWindow.MainWindow())
            {
                // Shown so that the stub FindWindow, which only searches Application.OpenForms,
                // finds the window by its title.
                window.Show();
                PasswordManager.CreateNewPassword("abcd", "abcd", "letters", true);
                Assert.True(new PasswordFunctions().PasswordExisted());

                PasswordFunctions.SetHiddenPartPassHint(PasswordFunctions.GetPassword(), "letters");
                Assert.Equal("abcd", window.Password);
                Assert.Equal("letters", window.Hint);

                PasswordFunctions.DeletePasswordInHiddenPart();
                Assert.Null(window.Password);
                Assert.Null(window.Hint);
            }
        }
    }
}
