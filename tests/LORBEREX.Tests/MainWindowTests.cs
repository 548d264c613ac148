/*
 * Tests the main window through the Ui helper. Each test starts a form for one source type, runs
 * every control access on the UI thread with Ui.Run, polls for asynchronous effects with
 * Ui.WaitFor and closes the form in a finally block. The tests share the static
 * MainForm.AppSettings and the file at MainForm.SettingsPath, so a test that changes settings
 * writes or deletes that file itself.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LORBEREX.Dialogs;
using PluginCore.Localization;
using Xunit;

namespace LORBEREX.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void MainWindowOpensAndShowsMessages()
        {
            MainForm form = Ui.StartMainForm(SrcOpType.SMS, false);
            try
            {
                Assert.Same(form, MainForm.Instance);
                // The list is a WinForms control, so the error is added on the UI thread; the next
                // line reads column 1 of every row, the message text.
                Ui.Run(() => form.OutputMsgList.AddError("test message"));
                Assert.Contains("test message", Ui.Run(() => Ui.MessageList(form).Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToList()));
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void LicenceCheckDisablesCommandsAndOpensRegister()
        {
            // With false as the second argument, the test expects no SMS client, most commands
            // disabled, Register still enabled and auto execution cleared.
            MainForm form = Ui.StartMainForm(SrcOpType.SMS, false);
            try
            {
                Ui.Run(() =>
                {
                    Assert.Null(form.SmsClient);
                    Assert.False(form.TSMenuItemOpenProject.Enabled);
                    Assert.False(form.TSMenuItemDatabaseSetting.Enabled);
                    Assert.False(form.TSMenuItemStartRecord.Enabled);
                    Assert.True(form.TSMenuItemRegister.Enabled);
                    Assert.False(MainForm.AppSettings.AutoExecuteProject);
                    // A recording state never turns on what the licence state turned off.
                    form.UpdateMenuState(ExecState.STOP);
                    // NewProject stays disabled after the STOP update, like the other commands the
                    // licence state turned off.
                    Assert.False(form.TSMenuItemNewProject.Enabled);
                });
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void RegisterDialogShowsSerialOrItsFailureMessage()
        {
            MainForm form = Ui.StartMainForm(SrcOpType.SMS);
            try
            {
                string text = Ui.Run(() =>
                {
                    using (RegisterDialog dialog = new RegisterDialog())
                    {
                        // SetDisplay fills snTextBox; Find searches nested controls because of
                        // true, and First throws if no such box exists.
                        dialog.SetDisplay();
                        return dialog.Controls.Find("snTextBox", true).First().Text;
                    }
                });
                // Only non-empty text is checked, since either a serial or a failure message
                // counts as a pass.
                Assert.False(string.IsNullOrEmpty(text));
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void MonitorStatusBarAndWorkerCalls()
        {
            MainForm form = Ui.StartMainForm(SrcOpType.OPC);
            try
            {
                Ui.Run(() => form.TSMenuItem_OpenView.PerformClick());
                Assert.Equal(ViewState.OPEN, form.RTMonitorState);
                Ui.Run(() => form.TSMenuItem_CloseView.PerformClick());
                Assert.Equal(ViewState.CLOSE, form.RTMonitorState);

                // The worker calls the UI_ methods off the UI thread so their cross-thread path is
                // exercised; Join with 5000 ms keeps a hang from blocking the run.
                Thread worker = new Thread(() =>
                {
                    form.UI_SetDatabaseState(DatabaseState.WRITE);
                    form.UI_qTagCount(7);
                    form.UpdateActiveDBStatusLabel("active: primary");
                });
                worker.Start();
                Assert.True(worker.Join(5000));
                // CurrentDBState is read right after Join, so the test expects it set before
                // UI_SetDatabaseState returns.
                Assert.Equal(DatabaseState.WRITE, form.CurrentDBState);
                // The label texts are polled because they may change only after the call returns.
                Assert.True(Ui.WaitFor(() => StatusTexts(form).Contains("Tags: 7") && StatusTexts(form).Contains("active: primary")));
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void SettingsAreSavedAtExitAndLocaleSwitchesTexts()
        {
            MainForm form = Ui.StartMainForm(SrcOpType.SMS);
            // Setting the locale changes what TextHelper returns at once, so the two lookups of
            // Label.Cancel must differ.
            MainForm.AppSettings.LocaleVersion = LocaleVersion.en_US;
            string english = TextHelper.GetString("Label.Cancel");
            MainForm.AppSettings.LocaleVersion = LocaleVersion.zh_CN;
            string chinese = TextHelper.GetString("Label.Cancel");
            Assert.NotEqual(english, chinese);
            // Closing saves the settings while the locale is still zh_CN.
            Ui.Close(form);

            MainForm.AppSettings.LocaleVersion = LocaleVersion.en_US;
            // A new form reloads the file and overwrites the en_US set in memory, which proves the
            // save at exit.
            MainForm second = Ui.Run(() => new MainForm());
            Assert.Equal(LocaleVersion.zh_CN, MainForm.AppSettings.LocaleVersion);
            Ui.Run(() => second.Dispose());
            // Deleting the file lets later tests start from default settings.
            File.Delete(MainForm.SettingsPath);
        }

        [Fact]
        public void LastProjectReopensAndTheLicenceCheckCancelsAutoExecute()
        {
            string path = ProjectTests.FullProject(Path.Combine(Ui.TempDir(), "last.cnf")).ProjectPath;
            File.Delete(MainForm.SettingsPath);
            // Creating and disposing a form loads fresh settings from scratch before the last
            // project and auto execution are stored.
            Ui.Run(() => new MainForm().Dispose());
            MainForm.AppSettings.LastProjectPath = path;
            MainForm.AppSettings.AutoExecuteProject = true;
            MainForm.SaveSettings();

            MainForm form = Ui.Run(() =>
            {
                MainForm f = new MainForm();
                // The source type is set before Show, and the project path is checked right after
                // this call without polling.
                f.RTSrcOpType = SrcOpType.OPC;
                f.Show();
                return f;
            });
            try
            {
                Assert.Equal(path, form.CurrentProject.ProjectPath);
                // The register dialog appears later, so the test polls for it before closing it.
                Assert.True(Ui.WaitFor(() => Ui.OpenForm<RegisterDialog>() != null));
                Ui.Run(() => Ui.OpenForm<RegisterDialog>().Close());
                // After the licence check the project stays in INIT and auto execution is switched
                // off in the settings.
                Assert.Equal(ExecState.INIT, form.RTExecState);
                Assert.False(MainForm.AppSettings.AutoExecuteProject);
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void SettingsDialogEditsTheSettings()
        {
            MainForm form = Ui.StartMainForm(SrcOpType.SMS);
            try
            {
                // BeginInvoke queues the click so the dialog it opens cannot hold up the Ui.Run
                // call.
                Ui.Run(() => form.BeginInvoke(new MethodInvoker(form.TSMenuItemSettings.PerformClick)));
                // The settings dialog is found as any open form holding a PropertyGrid.
                Assert.True(Ui.WaitFor(() => Application.OpenForms.Cast<Form>().Any(f => f.Controls.OfType<PropertyGrid>().Any())));
                Ui.Run(() =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().First(f => f.Controls.OfType<PropertyGrid>().Any());
                    Assert.Same(MainForm.AppSettings, dialog.Controls.OfType<PropertyGrid>().First().SelectedObject);
                    MainForm.AppSettings.LocaleVersion = LocaleVersion.en_US;
                    dialog.Close();
                });
                // After the dialog closes, the output context menu shows the English text chosen
                // in it.
                Assert.True(Ui.WaitFor(() => Ui.MessageList(form).ContextMenuStrip.Items[0].Text == "Copy Output"));
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void ExitWhileRecordingDrainsTheThreads()
        {
            string dir = Ui.TempDir();
            MainForm form = Ui.StartMainForm(SrcOpType.OPC);
            Ui.Run(() => form.OpenProject(OpcRecordingTests.WriteProject(dir)));
            Ui.Run(() => form.TSMenuItemStartRecord.PerformClick());
            // Only a database without _Tmp in its name that already holds tag rows shows that
            // recording runs.
            Assert.True(Ui.WaitFor(() => Directory.GetFiles(dir, "opclog*.mdb").Any(mdb => !mdb.Contains("_Tmp") && Ui.CountRows(mdb, "tag_data") > 0)));
            // Closing during recording must still bring the database to DISCONNECT and write the
            // settings file.
            Ui.Close(form);
            Assert.True(Ui.WaitFor(() => form.CurrentDBState == DatabaseState.DISCONNECT));
            Assert.True(File.Exists(MainForm.SettingsPath));
        }

        static string StatusTexts(MainForm form)
        {
            // All status strip item texts are joined with "|" so one Contains check can look for
            // each label.
            return string.Join("|", form.Controls.OfType<StatusStrip>().First().Items.Cast<ToolStripItem>().Select(i => i.Text));
        }
    }
}
