/*
 * Keeps a password and its hint as encrypted Base64 values under the Framework key in HKLM, and
 * checks, creates, changes and removes them. Create and change run length, character and
 * confirmation checks in a fixed order, then write both values through Encrypt; reads pass through
 * Decrypt, and every comparison is made on the decrypted text. Encrypt and Decrypt share one
 * static SymmetricAlgorithm and reset its Key and IV from fixed strings before each use, so equal
 * inputs always produce equal ciphertext.
 */
using System.Collections;
using System.Text.RegularExpressions;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using Microsoft.Win32;

namespace PasswordCenter
{
    public static class PasswordManager
    {
        /// <summary>
        /// Shared by Encrypt and Decrypt; its Key and IV are overwritten before each transform, so
        /// nothing left by an earlier call carries over.
        /// </summary>
        static readonly SymmetricAlgorithm rijnAlgorithm = SymmetricAlgorithm.Create();

        /// <summary>
        /// Cut or space-padded by GetSecretKey to the algorithm's key length before use.
        /// </summary>
        static readonly string SecretKey = "<SECRET_KEY>";
        /// <summary>
        /// ChangePassword can return every value; CreateNewPassword never returns PASSWORD_WRONG.
        /// </summary>
        public enum OpResult
        {
            OK,
            PASSWORD_INCONSISTENCY,
            PASSWORD_WRONG,
            INVALID_LENGTH,
            INVALID_CHARACTER
        };

        public enum Target
        {
            PASSWORD,
            HINT
        };

        public enum Password
        {
            CREATE,
            CHANGE
        };

        /// <summary>
        /// A missing key or value reads as "", giving false; because Decrypt returns its input when
        /// it fails, a stored value that cannot be decrypted still counts as present.
        /// </summary>
        public static bool PasswordHintExists(Target target)
        {
            string hint = ReadPasswordHint(target);
            if (hint != "")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Empty input is rejected first, so an absent password, which reads as "", can never be
        /// matched; the comparison is ordinal and case-sensitive.
        /// </summary>
        public static bool IsPasswordCorrect(string password)
        {
            if (password != "")
            {
                if (password == ReadPasswordHint(Target.PASSWORD))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Read Password or Hint
        /// </summary>
        /// <param name="target">target=Target.PASSWORD: read password; target=Target.HINT: read hint</param>
        /// <returns></returns>
        public static string ReadPasswordHint(Target target)
        {
            string str = "";
            RegistryKey rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\OEM\Recovery Management\Framework", false);
            if (rKey != null)
            {
                // PDATA holds the password and HDATA the hint.
                object oPassword = rKey.GetValue((target == Target.PASSWORD) ? "PDATA" : "HDATA");
                if (oPassword != null)
                {
                    str = Decrypt(oPassword.ToString());
                }
                rKey.Close();
            }

            return str;
        }

        /// <summary>
        /// Tests each character on its own against digits, letters A to Z in either case, and . ; ,
        /// = / - \ [ ]. Example: "ab-1" passes, "a b" fails at the space. An empty string returns
        /// true, but the callers' length checks reject it first.
        /// </summary>
        private static bool IsValidPasswordString(string password)
        {
            IEnumerator ie = password.GetEnumerator();
            Regex reg = new Regex("[0-9A-Z\\.;,=/\\-\\\\\\[\\]]", RegexOptions.IgnoreCase);

            while (ie.MoveNext())
            {
                Match m = reg.Match(ie.Current.ToString());
                if (!m.Success)
                    return false;//format is wrong
            }

            return true;
        }

        /// <summary>
        /// Save Password and Password Hint
        /// </summary>
        /// <param name="password">Password</param>
        /// <param name="hint">Password Hint</param>
        private static void SavePassword(string password, string hint)
        {
            // Opened writable and created if absent; both values are overwritten together, and an
            // empty hint is stored as "" because Encrypt returns empty input unchanged.
            RegistryKey rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\OEM\Recovery Management\Framework", true);
            if (rKey == null)
                rKey=Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\OEM\Recovery Management\Framework");
            if (rKey != null)
            {
                rKey.SetValue("PDATA", Encrypt(password));
                rKey.SetValue("HDATA", Encrypt(hint));
                rKey.Close();
            }
        }

        /// <summary>
        /// Passing false lets DeleteValue skip values that do not exist, so calling this with no
        /// password set does nothing beyond opening or creating the key.
        /// </summary>
        public static void RemovePassword()
        {

            RegistryKey rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\OEM\Recovery Management\Framework", true);
            if (rKey == null)
                rKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\OEM\Recovery Management\Framework");
            if (rKey != null)
            {
                rKey.DeleteValue("PDATA", false);
                rKey.DeleteValue("HDATA", false);
                rKey.Close();
            }

        }

        /// <summary>
        /// Checks run in order and the first failure is returned: length 4 to 12 inclusive, allowed
        /// characters, then confirmation. Example: "abc" yields INVALID_LENGTH even if
        /// confirmPassword differs. Any stored password is overwritten without being checked.
        /// </summary>
        public static OpResult CreateNewPassword(string newPassword, string confirmPassword, string hint, bool writeHiddenPartition)
        {
            if (newPassword.Length < 4 || newPassword.Length > 12)
                return OpResult.INVALID_LENGTH;

            if (!IsValidPasswordString(newPassword))
                return OpResult.INVALID_CHARACTER;

            if (!newPassword.Equals(confirmPassword))
                return OpResult.PASSWORD_INCONSISTENCY;

            SavePassword(newPassword, hint);

            return OpResult.OK;
        }


        /// <summary>
        /// The original must be non-empty and equal the decrypted stored password, the same rule as
        /// IsPasswordCorrect; only then do the CreateNewPassword checks run in the same order.
        /// </summary>
        public static OpResult ChangePassword(string origPassword, string newPassword, string confirmPassword, string hint, bool writeHiddenPartition)
        {
            if (origPassword == "" || origPassword != ReadPasswordHint(Target.PASSWORD))
                return OpResult.PASSWORD_WRONG;

            if (newPassword.Length < 4 || newPassword.Length > 12)
                return OpResult.INVALID_LENGTH;

            if (!IsValidPasswordString(newPassword))
                return OpResult.INVALID_CHARACTER;

            if (!newPassword.Equals(confirmPassword))
                return OpResult.PASSWORD_INCONSISTENCY;


            SavePassword(newPassword, hint);

            return OpResult.OK;
        }

        /// <summary>
        /// Encrypts the UTF-8 bytes and returns them as Base64 so they fit a string registry value;
        /// null or empty input, and any exception, return source unchanged.
        /// </summary>
        private static string Encrypt(string source)
        {
            if (source != null && source != "")
            {
                try
                {
                    byte[] toEncryptedArray = Encoding.UTF8.GetBytes(source);

                    byte[] returnArray;
                    using (MemoryStream mStream = new MemoryStream())
                    {

                        // Key and IV are set before CreateEncryptor because the transform takes
                        // them at creation.
                        rijnAlgorithm.Key = GetSecretKey();
                        rijnAlgorithm.IV = GetIV();

                        using (ICryptoTransform cTransform = rijnAlgorithm.CreateEncryptor())
                        {
                            using (CryptoStream cStream = new CryptoStream(mStream, cTransform, CryptoStreamMode.Write))
                            {
                                cStream.Write(toEncryptedArray, 0, toEncryptedArray.Length);
                                // Writes the padded final block; without it ToArray would miss the
                                // last block.
                                cStream.FlushFinalBlock();
                            }
                        }


                        returnArray = mStream.ToArray();


                    }

                    return System.Convert.ToBase64String(returnArray);
                }
                catch (System.Exception)
                {
                    return source;
                }
            }
            return source;
        }

        /// <summary>
        /// Reverses Encrypt, with StreamReader decoding the plaintext bytes. Bad Base64, a wrong
        /// key or bad padding throw, and the input is then returned as it was, so a value stored
        /// unencrypted comes back unchanged.
        /// </summary>
        private static string Decrypt(string source)
        {
            if (source != null && source != "")
            {
                try
                {
                    string src = "";
                    byte[] toEncryptedArray = System.Convert.FromBase64String(source);

                    using (MemoryStream mStream = new MemoryStream(toEncryptedArray, 0, toEncryptedArray.Length))
                    {

                        rijnAlgorithm.Key = GetSecretKey();
                        rijnAlgorithm.IV = GetIV();
                        using (ICryptoTransform cTransform = rijnAlgorithm.CreateDecryptor())
                        {
                            using (CryptoStream cStream = new CryptoStream(mStream, cTransform, CryptoStreamMode.Read))
                            {
                                using (StreamReader sr = new StreamReader(cStream))
                                {
                                    src = sr.ReadToEnd();
                                }
                            }
                        }

                    }

                    return src;
                }
                catch (System.Exception)
                {
                    return source;
                }
            }
            return source;
        }

        /// <summary>
        /// GenerateKey is called so that Key.Length gives the algorithm's current key size in
        /// bytes; the string is then cut or space-padded to exactly that many characters. Example:
        /// a 32-byte key size and a 20-character string add 12 spaces. ASCII encoding yields one
        /// byte per character, so the byte count matches.
        /// </summary>
        private static byte[] GetSecretKey()
        {
            string secretKey;

            secretKey = SecretKey;
            rijnAlgorithm.GenerateKey();
            if (secretKey.Length > rijnAlgorithm.Key.Length)
            {
                secretKey = secretKey.Substring(0, rijnAlgorithm.Key.Length);
            }
            else if (secretKey.Length < rijnAlgorithm.Key.Length)
            {
                secretKey = secretKey.PadRight(rijnAlgorithm.Key.Length, ' ');
            }

            return Encoding.ASCII.GetBytes(secretKey);
        }

        /// <summary>
        /// Same fitting as GetSecretKey, sized to the algorithm's IV length, which follows its
        /// block size; with a 16-byte IV, a 10-character string gets 6 trailing spaces.
        /// </summary>
        private static byte[] GetIV()
        {
            string strIV;

            strIV = "<IV>";
            rijnAlgorithm.GenerateIV();
            if (strIV.Length > rijnAlgorithm.IV.Length)
            {
                strIV = strIV.Substring(0, rijnAlgorithm.IV.Length);
            }
            else if (strIV.Length < rijnAlgorithm.IV.Length)
            {
                strIV = strIV.PadRight(rijnAlgorithm.IV.Length, ' ');
            }

            return Encoding.ASCII.GetBytes(strIV);
        }
    }
}
