// Stand-in for AlririoLib.eRyImport, the maker's User32 imports, which can't be had here. There is
// no User32 on this machine, so these calls work over this process's own open forms.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AlririoLib
{
    public static class eRyImport
    {
        public enum WindowMessage
        {
            WM_COPYDATA = 0x004A
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT_WIN32
        {
            public int dwData;
            public int cbData;
            public IntPtr lpData;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT_X64
        {
            public long dwData;
            public int cbData;
            public IntPtr lpData;
        }

        private delegate int NativeSendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        // Kept so the collector leaves the callback that libUser32.so holds.
        private static readonly NativeSendMessage nativeSendMessage = (hWnd, msg, wParam, lParam) =>
            SendMessage((int)hWnd, (uint)msg, wParam, (IntPtr)lParam);

        // stubs/user32: the library's own SendMessage hands each call to the callback given here.
        [DllImport("User32.dll")]
        private static extern void RegisterSendMessage(NativeSendMessage handler);

        static eRyImport()
        {
            RegisterSendMessage(nativeSendMessage);
        }

        /// <summary>
        /// The handle of the open top-level form whose title is windowName, or 0. Forms here have
        /// no window class of their own, so a lookup by class name finds nothing.
        /// </summary>
        public static int FindWindow(string className, string windowName)
        {
            if (className == null)
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.Text == windowName)
                        return (int)form.Handle;
                }
            }
            return 0;
        }

        public static bool GetWindowRect(int hWnd, ref Struct.RECT rect)
        {
            Control control = Control.FromHandle((IntPtr)hWnd);
            if (control == null)
                return false;
            rect.left = control.Left;
            rect.top = control.Top;
            rect.right = control.Right;
            rect.bottom = control.Bottom;
            return true;
        }

        /// <summary>Hands the message to the window's WndProc and returns its result.</summary>
        public static int SendMessage(int hWnd, uint msg, int wParam, IntPtr lParam)
        {
            Control control = Control.FromHandle((IntPtr)hWnd);
            if (control == null)
                return 0;
            Message m = Message.Create((IntPtr)hWnd, (int)msg, (IntPtr)wParam, lParam);
            control.WindowTarget.OnMessage(ref m);
            return (int)m.Result;
        }
    }
}
