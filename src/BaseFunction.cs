/*
 * Sends a string to another window by serializing it with BinaryFormatter and passing the bytes in
 * a WM_COPYDATA message, and on the receiving side copies those bytes back out and deserializes
 * them into a string. Both directions choose the 32- or 64-bit COPYDATASTRUCT layout from the
 * process pointer size, so sender and receiver must agree on that layout. Deserialization goes
 * through a binder that admits only the string type. The class also applies a UI culture override
 * read from the registry and totals the byte size and file count of a directory tree by recursion.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Globalization;
using System.Threading;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using AlririoLib;

namespace PasswordCenter
{
    public class BaseFunction
    {
        public BaseFunction()
        { }
        /// <summary>
        /// 傳送string 使用此Function
        /// </summary>
        /// <param name="Hwnd">接收方hWnd</param>
        /// <param name="wParamValue">wParam(自訂義 Value)  </param>
        /// <param name="szSendString">要傳送的string</param>
        /// <returns></returns>
        public int SendMessageString(Int32 Hwnd, Int32 wParamValue, string szSendString)
        {
            // Declared outside the try so the outer finally can release the buffer pin; a default
            // GCHandle reports IsAllocated false, so nothing is freed if Serialize throws before
            // Alloc.
            GCHandle pinnedUnsafeRef = new GCHandle();
            try
            {
                // The two branches differ only in which struct layout they fill.
                if (!this.IsX64System())
                {
                    eRyImport.COPYDATASTRUCT_WIN32 data = new eRyImport.COPYDATASTRUCT_WIN32();
                    byte[] buffer = Serialize(szSendString);

                    // The buffer is pinned so the address stored in lpData stays valid while the
                    // receiver reads from it.
                    pinnedUnsafeRef = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                    data.dwData = 0;
                    data.cbData = buffer.Length;
                    data.lpData = pinnedUnsafeRef.AddrOfPinnedObject();

                    // Allocating a handle on a struct boxes a copy, so every field must be set
                    // before this line; later changes to data would not reach the pinned copy
                    // whose address goes in lParam.
                    GCHandle gh = GCHandle.Alloc(data, GCHandleType.Pinned);
                    try
                    {
                        // SendMessage does not return until the receiver has handled the message,
                        // which is why both pins can be released right after it; wParamValue is
                        // passed through untouched for the receiver to interpret.
                        eRyImport.SendMessage(Hwnd, (uint)eRyImport.WindowMessage.WM_COPYDATA, wParamValue, gh.AddrOfPinnedObject());
                    }
                    finally
                    {
                        // Frees the struct pin even if SendMessage throws; the outer finally then
                        // frees the buffer pin.
                        gh.Free();
                    }
                }
                else
                {
                    eRyImport.COPYDATASTRUCT_X64 data = new eRyImport.COPYDATASTRUCT_X64();
                    byte[] buffer = Serialize(szSendString);

                    pinnedUnsafeRef = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                    data.dwData = 0;
                    data.cbData = buffer.Length;
                    data.lpData = pinnedUnsafeRef.AddrOfPinnedObject();

                    GCHandle gh = GCHandle.Alloc(data, GCHandleType.Pinned);
                    try
                    {
                        eRyImport.SendMessage(Hwnd, (uint)eRyImport.WindowMessage.WM_COPYDATA, wParamValue, gh.AddrOfPinnedObject());
                    }
                    finally
                    {
                        gh.Free();
                    }
                }

            }
            finally
            {
                if (pinnedUnsafeRef.IsAllocated)
                {
                    pinnedUnsafeRef.Free();
                }
            }
            // The result is 1 whatever the receiver returned.
            return 1;
        }
        /// <summary>
        /// The stream carries type information along with the value, which the receiver's
        /// StringOnlyBinder checks before rebuilding the object.
        /// </summary>
        private static Byte[] Serialize(Object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, obj);
                return stream.ToArray();
            }
        }
        /// <summary>
        /// 接收方使用，把訊息轉成string
        /// </summary>
        /// <param name="LParam">從LParam訊息來</param>
        /// <returns>轉換完的string</returns>
        public string ConvertMsgToString(IntPtr LParam)
        {

            // LParam must point to a COPYDATASTRUCT whose layout matches this process's pointer
            // width, as chosen by IsX64System.
            string szString = "";
            if (!IsX64System())
            {
                eRyImport.COPYDATASTRUCT_WIN32 data = (eRyImport.COPYDATASTRUCT_WIN32)Marshal.PtrToStructure(LParam, typeof(eRyImport.COPYDATASTRUCT_WIN32));

                Object user = null;
                // The bytes are copied into a managed array before deserializing, since the
                // sender's data is only guaranteed to stay available while the message is being
                // handled.
                if (data.cbData > 0 && data.lpData != IntPtr.Zero)
                {
                    Byte[] buf = new Byte[data.cbData];

                    Marshal.Copy(data.lpData, buf, 0, buf.Length);
                    user = Deserialize(buf);

                }
                // Because the binder admits only strings, a deserialized object is a string and
                // ToString returns it unchanged.
                szString = user.ToString();
            }
            else
            {
                eRyImport.COPYDATASTRUCT_X64 data = (eRyImport.COPYDATASTRUCT_X64)Marshal.PtrToStructure(LParam, typeof(eRyImport.COPYDATASTRUCT_X64));

                Object user = null;
                if (data.cbData > 0 && data.lpData != IntPtr.Zero)
                {
                    Byte[] buf = new Byte[data.cbData];

                    Marshal.Copy(data.lpData, buf, 0, buf.Length);
                    user = Deserialize(buf);

                }
                szString = user.ToString();
            }            
            return szString;
        }
        /// <summary>
        /// Reads LanguageOverride from the Framework key under HKLM and, when present, sets the UI
        /// culture of the calling thread only. Any exception, such as an unknown culture name or a
        /// non-string value that turns lang into null, is swallowed and the culture stays as it
        /// was.
        /// </summary>
        public static void GetCurrentUICulture()
        {
            RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\OEM\Recovery Management\Framework");
            if (registryKey != null)
            {
                try
                {
                    object value = registryKey.GetValue("LanguageOverride", null);
                    if (value != null)
                    {
                        string lang = value as string;
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(lang);
                    }
                }
                catch
                {
                }
                finally
                {
                    // The key is closed whether or not the culture was changed.
                    registryKey.Close();
                }
            }
        }
        /// <summary>
        /// The binder is consulted for each type named in the stream; anything other than
        /// System.String raises SerializationException, which reaches the caller of
        /// ConvertMsgToString.
        /// </summary>
        private static Object Deserialize(Byte[] buffer)
        {
            using (MemoryStream stream = new MemoryStream(buffer))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = new StringOnlyBinder();
                return formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// 只允許 string 型別的反序列化
        /// </summary>
        private sealed class StringOnlyBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Only the full type name is compared; assemblyName is ignored.
                if (typeName == typeof(string).FullName)
                    return typeof(string);
                throw new SerializationException("Unexpected type in message.");
            }
        }

        /// <summary>
        /// 是否為64 bit 的Windows OS
        /// </summary>
        /// <returns>true 64bit os / flase 32bit os</returns>
        public bool IsX64System()
        {
            // IntPtr.Size reports the width of the running process, so a 32-bit process on 64-bit
            // Windows gets false, which matches the pointer layout the COPYDATASTRUCT choice
            // depends on.
            if (IntPtr.Size == 8)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 取得資料夾的Size
        /// </summary>
        /// <param name="szFolderPath">資料夾路徑</param>
        /// <returns></returns>
        public long GetFolderSize(string szFolderPath)
        {
            // Adds the lengths of files directly in the folder, then recurses into each
            // subdirectory; a path that does not exist adds 0. Example: files of 100 and 50 bytes
            // plus a subfolder holding 25 bytes give 175.
            long allSize = 0;

            if (Directory.Exists(szFolderPath))
            {
                DirectoryInfo di = new DirectoryInfo(szFolderPath);
                FileInfo[] fis = di.GetFiles();
                foreach (FileInfo fi in fis)
                {
                    allSize += fi.Length;
                }

                string[] strDirs = Directory.GetDirectories(szFolderPath);
                foreach (string strDir in strDirs)
                {
                    allSize += GetFolderSize(strDir);
                }
            }

            return allSize;

        }

        /// <summary>
        /// 取得檔案數量
        /// </summary>
        /// <param name="szFolderPath"></param>
        /// <returns></returns>
        public int GetFileCount(string szFolderPath)
        {
            // Counts files the same way GetFolderSize sums them; directories themselves are not
            // counted. Example: 2 files plus a subfolder with 3 files give 5.
            int iAllCount = 0;

            if (Directory.Exists(szFolderPath))
            {
                DirectoryInfo di = new DirectoryInfo(szFolderPath);
                FileInfo[] fis = di.GetFiles();
                foreach (FileInfo fi in fis)
                {
                    iAllCount++;
                }

                string[] strDirs = Directory.GetDirectories(szFolderPath);
                foreach (string strDir in strDirs)
                {
                    iAllCount += GetFileCount(strDir);
                }
            }

            return iAllCount;

        }

    }

}
