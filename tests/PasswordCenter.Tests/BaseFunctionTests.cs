/*
 * Tests two BaseFunction helpers. GetCurrentUICulture must take the thread's UI culture from a
 * LanguageOverride value under the framework registry key. The folder size and file count must
 * include files in nested folders and give 0 for a folder that doesn't exist.
 */
using System.Globalization;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace PasswordCenter.Tests
{
    public class BaseFunctionTests
    {
        [Fact]
        public void LanguageOverrideSetsTheUICulture()
        {
            TestSupport.ResetRegistry();
            // The culture is saved here and put back in finally, so a failed assertion does not
            // leave later tests on this thread running under fr-FR.
            CultureInfo before = Thread.CurrentThread.CurrentUICulture;
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(TestSupport.FrameworkKey))
                    key.SetValue("LanguageOverride", "fr-FR");
                BaseFunction.GetCurrentUICulture();
                Assert.Equal("fr-FR", Thread.CurrentThread.CurrentUICulture.Name);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = before;
            }
        }

        [Fact]
        public void FolderSizeAndFileCountIncludeSubfolders()
        {
            // A random folder under the temp path keeps runs apart. The files of 3, 5 and 7 bytes
            // sit at depths 0, 1 and 2, so the totals of 15 bytes and 3 files only come out if
            // both helpers descend into subfolders.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "sub", "deeper"));
            File.WriteAllBytes(Path.Combine(folder, "a"), new byte[3]);
            File.WriteAllBytes(Path.Combine(folder, "sub", "b"), new byte[5]);
            File.WriteAllBytes(Path.Combine(folder, "sub", "deeper", "c"), new byte[7]);
            try
            {
                BaseFunction baseFunction = new BaseFunction();
                Assert.Equal(15, baseFunction.GetFolderSize(folder));
                Assert.Equal(3, baseFunction.GetFileCount(folder));
                Assert.Equal(0, baseFunction.GetFolderSize(Path.Combine(folder, "missing")));
                Assert.Equal(0, baseFunction.GetFileCount(Path.Combine(folder, "missing")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
