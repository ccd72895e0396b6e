using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using PasswordCenter;
using Xunit;

// The tests share one registry and open windows: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PasswordCenter.Tests
{
    static class TestSupport
    {
        public const string FrameworkKey = @"SOFTWARE\OEM\Recovery Management\Framework";

        static TestSupport()
        {
            // Mono keeps Registry.LocalMachine here once set, never in the machine's own.
            string registry = Path.Combine(Path.GetTempPath(), "pc-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(registry);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
        }

        /// <summary>An empty store for each test.</summary>
        public static void ResetRegistry()
        {
            Registry.LocalMachine.DeleteSubKeyTree(FrameworkKey, false);
        }

        /// <summary>
        /// Runs action, and answers the eRYMessageBox that it opens with the named button, or by
        /// closing the window when button is null. Returns the message shown, or null for none.
        /// </summary>
        public static string Answering(Action action, string button = "btn_OK_Yes")
        {
            string shown = null;
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    eRYMessageBox box = Application.OpenForms.OfType<eRYMessageBox>().FirstOrDefault(f => f.Visible);
                    if (box == null)
                        return;
                    timer.Stop();
                    shown = box.Controls["lbl_Message"].Text;
                    if (button == null)
                        box.Close();
                    else
                        ((Button)box.Controls[button]).PerformClick();
                };
                timer.Start();
                action();
            }
            return shown;
        }
    }
}
