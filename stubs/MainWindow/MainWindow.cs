// Stand-in for the recovery-management program's main window, which is not here: it takes the
// password copy that PasswordFunctions sends it, and hosts a PasswordCenterControl.
using System;
using System.Windows.Forms;
using AlririoLib;
using AlririoLib.Brand_Class;
using PasswordCenter;

namespace MainWindow
{
    public class MainWindow : Form
    {
        /// <summary>The password and hint last sent, null once cleared.</summary>
        public string Password { get; private set; }
        public string Hint { get; private set; }

        public MainWindow()
        {
            // The title that PasswordFunctions finds this window by.
            Text = "eRecovery Main";
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == (int)eRyImport.WindowMessage.WM_COPYDATA
                && (int)m.WParam == (int)Messages.WM_ERECOVERY_MAIN_GUI_SET_PASSPRASE_INFO)
            {
                string[] passHint = new BaseFunction().ConvertMsgToString(m.LParam).Split(new[] { "_&E!_" }, StringSplitOptions.None);
                Password = passHint[0];
                Hint = passHint[1];
                Console.WriteLine("WM_COPYDATA: password and hint received (hint: " + Hint + ")");
            }
            else if (m.Msg == (int)Messages.WM_ERECOVERY_MAIN_GUI_INFORMATION_NOTIFY
                && (int)m.WParam == (int)InformationNotifyActions.INFORM_CLEAR_PASSPHRASE)
            {
                Password = null;
                Hint = null;
                Console.WriteLine("INFORM_CLEAR_PASSPHRASE: password and hint cleared");
            }
            base.WndProc(ref m);
        }

        [STAThread]
        public static void Main()
        {
            CBrandBase brandFn = CBrandBase.GetBrandFnObj(96);
            MainWindow window = new MainWindow();
            PasswordCenterControl control = new PasswordCenterControl(brandFn);
            window.ClientSize = control.Size;
            window.Controls.Add(control);
            Application.Run(window);
        }
    }
}
