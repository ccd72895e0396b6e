/*
 * Detects other running instances through named system events, reads the stored password hint, and
 * forwards passphrase commands to another application's window found by its title. The two running
 * checks work the same way: opening an existing named event means another process created it
 * first, so the opener signals it; failing to open means this process is first and creates the
 * event. The hidden-part methods only send window messages, and SetHiddenPartPassHint simply
 * forwards to SetHiddenPartPassHint2.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.InteropServices; // needed to loadDll
using System.Windows.Forms;
using PasswordCenter;
using AlririoLib;
using System.Threading;

namespace PasswordCenter
{
    public class PasswordFunctions
    {
        /// <summary>
        /// The "Global\\" prefix places the event in the global kernel namespace, so processes in
        /// other sessions share it; despite the names, both objects are events rather than mutexes.
        /// </summary>
        private static readonly string passwordCenterMutexName = "Global\\passwordcentermutex";
        private static readonly string changePasswordMutexName = "Global\\ChangePasswordmutex";

        [DllImport("User32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern Int32 SendMessage(IntPtr hWnd, Int32 msg, Int32 wParam, Int32 lParam);  // Exists to accommodate sending int as message's LParam


        public static string PasswordCenterMutexName { get { return passwordCenterMutexName; } }

        /// <summary>
        /// The handle comes back through the ref parameter in both cases, and the caller must keep
        /// it open, because a named event vanishes once its last handle closes. The created event
        /// starts unsignaled and auto-resets, so each Set wakes one waiter.
        /// </summary>
        public static bool isPasswordCenterRunning(ref EventWaitHandle evtWaitHandle)
        {
            bool isRunning = false;
            try
            {
                evtWaitHandle = EventWaitHandle.OpenExisting(passwordCenterMutexName);
                isRunning = true;
                evtWaitHandle.Set();
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                evtWaitHandle = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.AutoReset, passwordCenterMutexName);
            }
            return isRunning;
        }
        /// <summary>
        /// Uses its own event name, so this check is independent of the password center check.
        /// </summary>
        public static bool isChangePasswordRunning(ref EventWaitHandle evtWaitHandle)
        {
            bool isRunning = false;
            try
            {
                evtWaitHandle = EventWaitHandle.OpenExisting(changePasswordMutexName);
                isRunning = true;
                evtWaitHandle.Set();
            }
            catch (System.Threading.WaitHandleCannotBeOpenedException)
            {
                evtWaitHandle = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.AutoReset, changePasswordMutexName);
            }
            return isRunning;
        }
        
        public static string GetPassword()
        {
            return PasswordManager.ReadPasswordHint(PasswordManager.Target.PASSWORD); 
        }

        public bool PasswordExisted()
        {
            return PasswordManager.PasswordHintExists(PasswordManager.Target.PASSWORD); 
        }

        public static void DeletePasswordInHiddenPart()
        {
            IntPtr hWnd = (IntPtr)AlririoLib.eRyImport.FindWindow(null, "eRecovery Main");
            SendMessage(hWnd, (int)Messages.WM_ERECOVERY_MAIN_GUI_INFORMATION_NOTIFY
                                , (int)InformationNotifyActions.INFORM_CLEAR_PASSPHRASE, 0);
        }

        public static bool SetHiddenPartPassHint2(string szPass, string szHint)
        {
            IntPtr hWnd = (IntPtr)AlririoLib.eRyImport.FindWindow(null, "eRecovery Main");
            BaseFunction Func = new BaseFunction();
            // Password and hint are packed into one string with a fixed separator, so both travel
            // in a single message.
            string szInput = szPass + "_&E!_" + szHint;
            Func.SendMessageString((int)hWnd, (int)PasswordCenter.Messages.WM_ERECOVERY_MAIN_GUI_SET_PASSPRASE_INFO, szInput);
            return true;
        }
        

        public static bool SetHiddenPartPassHint(string szPass, string szHint)
        {
            return SetHiddenPartPassHint2(szPass, szHint);
        }
    }
}
