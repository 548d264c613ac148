using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using LORBEREX.Dialogs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LORBEREX.Tests
{
    /// <summary>
    /// One UI thread for the whole run: every form is created and driven on it, as the program does.
    /// </summary>
    static class Ui
    {
        static Control marshal;

        static void EnsureStarted()
        {
            if (marshal != null) return;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                marshal = new Control();
                marshal.CreateControl();
                IntPtr handle = marshal.Handle;
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
        }

        public static T Run<T>(Func<T> func)
        {
            EnsureStarted();
            return (T)marshal.Invoke(func);
        }

        public static void Run(Action action)
        {
            Run<object>(() => { action(); return null; });
        }

        public static bool WaitFor(Func<bool> condition, int milliseconds = 15000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                if (Run(condition)) return true;
                Thread.Sleep(50);
            }
            return false;
        }

        public static T OpenForm<T>() where T : Form
        {
            return Run(() => Application.OpenForms.OfType<T>().FirstOrDefault());
        }

        /// <summary>
        /// Starts the main window in the given mode on fresh settings and lets the licence check
        /// run: on this machine it fails and opens the Register dialog, which is closed here. Only
        /// then, when asked, the test itself enables the commands.
        /// </summary>
        public static MainForm StartMainForm(SrcOpType mode, bool enableCommands = true)
        {
            File.Delete(MainForm.SettingsPath);
            MainForm form = Run(() =>
            {
                MainForm f = new MainForm();
                f.RTSrcOpType = mode;
                f.Show();
                return f;
            });
            Assert.True(WaitFor(() => OpenForm<RegisterDialog>() != null));
            Run(() => OpenForm<RegisterDialog>().Close());
            if (enableCommands)
            {
                Run(() =>
                {
                    form.Set_ProjectFunction(true);
                    form.Set_DatabaseFunction(true);
                });
            }
            return form;
        }

        public static void Close(MainForm form)
        {
            Run(() => form.Close());
            Assert.True(WaitFor(() => form.IsDisposed, 30000));
        }

        public static ListView MessageList(MainForm form)
        {
            return form.OutputMsgList.Controls.OfType<ListView>().First();
        }

        /// <summary>
        /// Rows of a table in an Access file written through the OleDb stand-in (a SQLite file).
        /// </summary>
        public static long CountRows(string mdb, string table)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + mdb))
            {
                connection.Open();
                return Convert.ToInt64(new SqliteCommand("SELECT COUNT(*) FROM " + table, connection).ExecuteScalar());
            }
        }

        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "lorberex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
