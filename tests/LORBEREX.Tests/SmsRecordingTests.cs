/*
 * Runs SMS recording from start to finish. A temporary directory stands in as the modem inbox
 * through an environment variable, and Receive drops message files into it. The main form opens an
 * SMS project that logs to an Access database, then starts recording through its menu items, with
 * the dongle check result set beforehand. The first test feeds reports and alarms from a listed
 * and an unlisted sender and checks the tree nodes and the database rows. The second test checks
 * that recording stops when the dongle check fails.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using LORBEREX.Actions;
using PluginCore.Localization;
using PluginCore.Utilities;
using ProjectManager.Projects.JS;
using Xunit;

namespace LORBEREX.Tests
{
    public class SmsRecordingTests
    {
        /// <summary>
        /// The check code a reporting device appends: the byte sum of the UTF-16 text, through the
        /// CRC16 table, low and high byte added.
        /// </summary>
        static string WithCheckCode(string text)
        {
            // The sum is taken over the UTF-16 little-endian bytes and rendered as eight hex
            // digits, so a sum of 0x1234 becomes the bytes 00 00 12 34 for the table lookup.
            uint sum = 0;
            foreach (byte b in Encoding.Unicode.GetBytes(text)) sum += b;
            CRCTool crc = new CRCTool();
            crc.Init(CRCTool.CRCCode.CRC16);
            uint value = crc.crctablefast(CodecMethods.HexStringToBytes(sum.ToString("X8")));
            // The two low bytes of the result are added and cast to a byte, wrapping modulo 256. A
            // value of 0x12F0 gives 0xF0 + 0x12 = 0x102, which is written as the byte 02 in
            // parentheses.
            return text + "(" + CodecMethods.BytesToHexString(new[] { (byte)((value & 0xFF) + (value >> 8 & 0xFF)) }) + ")";
        }

        /// <summary>
        /// A counter shared by every Receive call, so file names stay unique and ascending.
        /// </summary>
        static int sequence;

        static void Receive(string inbox, string sender, string text)
        {
            // Written under a hidden name first, so the modem never fetches half a message.
            string name = "sms" + Interlocked.Increment(ref sequence).ToString("D4") + ".txt";
            File.WriteAllText(Path.Combine(inbox, "." + name), sender + "\n" + text);
            // Each file's write time is set sequence seconds ahead, so a later message always has
            // a later time stamp.
            File.SetLastWriteTime(Path.Combine(inbox, "." + name), DateTime.Now.AddSeconds(sequence));
            File.Move(Path.Combine(inbox, "." + name), Path.Combine(inbox, name));
        }

        /// <summary>
        /// Closes the error boxes SMSClient shows itself when it finds no serial port, once each is
        /// on screen (a box closed before it shows would be shown anyway).
        /// </summary>
        static void CloseMessageBoxes()
        {
            // Only visible boxes are taken, and each is closed through its own BeginInvoke so the
            // call does not wait for the box.
            foreach (Form box in Ui.Run(() => Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToList()))
                box.BeginInvoke(new MethodInvoker(box.Close));
        }

        static string WriteProject(string dir)
        {
            string path = Path.Combine(dir, "sms.cnf");
            DatabaseProject project = new DatabaseProject(path);
            project.smsComSetting = new ComSetting { comNo = "3" };
            project.simFilter.enable = true;
            project.simFilter.simNoList.Add("0912345678");
            // The Access database lives in dir under the name smslog, which the first test later
            // finds as smslog*.mdb.
            project.PrimaryDbConnSetting = new MsAccessDbConnSetting("smslog") { Location = dir, MaxMBFileSize = 100, MinMBDiskFreeSpace = 1 };
            new DatabaseProjectWriter(project, path).WriteProject();
            return path;
        }

        static MainForm StartRecording(string dir, string inbox, bool dongle)
        {
            // Set before the form starts, so the inbox path is in place when recording begins.
            Environment.SetEnvironmentVariable("LORBEREX_GSM_INBOX", inbox);
            MainForm form = Ui.StartMainForm(SrcOpType.SMS);
            Ui.Run(() =>
            {
                form.OpenProject(WriteProject(dir));
                form.SmsClient = new SMSClient();
                // The dongle outcome is fixed before recording starts. The menu clicks then open
                // the view first and start recording second.
                KeyProtector.CheckResult = dongle;
                form.TSMenuItem_OpenView.PerformClick();
                form.TSMenuItemStartRecord.PerformClick();
            });
            return form;
        }

        [Fact]
        public void ReportsAndAlarmsFromTheModemAreShownAndWritten()
        {
            string dir = Ui.TempDir();
            string inbox = Path.Combine(dir, "inbox");
            Directory.CreateDirectory(inbox);
            MainForm form = StartRecording(dir, inbox, true);
            try
            {
                // Polls for up to 30000 ms, closing any error boxes on each pass, until the source
                // state is READ or NOP.
                Assert.True(Ui.WaitFor(() => { CloseMessageBoxes(); return form.CurrentSrcOpState == SrcOpState.READ || form.CurrentSrcOpState == SrcOpState.NOP; }, 30000));
                Receive(inbox, "+886912345678", WithCheckCode("CRPT;1;S1;20261214;101500;DI,0000000000000001;DO,0000000000000010;AI,+00100.12;AO,-00500.25;CT,00000001"));
                Receive(inbox, "+886912345678", WithCheckCode("ALARM;1;S2;20261214;101600;Door open"));
                // This message carries a fixed check code instead of a computed one, and the test
                // expects S3 to be absent.
                Receive(inbox, "+886912345678", "CRPT;1;S3;20261214;101700;DI,1;DO,1;AI,1;AO,1;CT,1(00)");
                // The sender is not on the project's SIM filter list, so S4 must not appear.
                Receive(inbox, "+886900000000", WithCheckCode("ALARM;1;S4;20261214;101800;Other sender"));
                // A two-character type, an empty station and a message without the "ALARM;" prefix.
                Receive(inbox, "+886912345678", WithCheckCode("CRPT;DI;S5;20261214;101900;DI,0000000000000011;DO,0000000000000010;AI,+00100.12;AO,-00500.25;CT,00000002"));
                Receive(inbox, "+886912345678", WithCheckCode("ALARM;AB;S6;20261214;101900;Pump stop"));
                Receive(inbox, "+886912345678", WithCheckCode("ALARM;1;;20261214;102000;Valve shut"));
                Receive(inbox, "+886912345678", WithCheckCode("ALARM;;20261214;102100;Fire"));
                Receive(inbox, "+886912345678", WithCheckCode(";20261214;102200;Smoke"));

                // Waits until at least one report and one alarm have reached the tree.
                Assert.True(Ui.WaitFor(() => form.SMSTree.MIDMap.Keys.Any(k => k.StartsWith("CRPT;")) && form.SMSTree.MIDMap.Keys.Any(k => k.StartsWith("ALARM;"))));
                // An empty inbox shows that every file has been fetched.
                Assert.True(Ui.WaitFor(() => Directory.GetFiles(inbox).Length == 0));
                Thread.Sleep(1000);
                string[] nodes = Ui.Run(() => form.SMSTree.MIDMap.Values.Select(n => n.Text).ToArray());
                Assert.Contains("S1", nodes);
                Assert.Contains("S2", nodes);
                Assert.DoesNotContain("S3", nodes);
                Assert.DoesNotContain("S4", nodes);

                Assert.True(Ui.WaitFor(() => form.label11.Text == "Registered" && form.label6.Text == "Initializing success..."));
                // Files with "_Tmp" in the name are skipped, and Single requires exactly one main
                // database file.
                string mdb = Directory.GetFiles(dir, "smslog*.mdb").Single(f => !f.Contains("_Tmp"));
                // Two tag rows are expected, S1 and S5, and five alarm rows: S2, the two-character
                // type, the empty station, the missing station and the missing prefix.
                Assert.True(Ui.WaitFor(() => Ui.CountRows(mdb, "tag_data") == 2 && Ui.CountRows(mdb, "alarm_data") == 5));
                // S5's DI field is stored as sent.
                Assert.Equal("0000000000000011", DatabaseTests.AccessRows(mdb, "tag_data").Select("MachineID = 'S5'").Single()["DI"]);
                Assert.Equal(new[] { "Door open", "Fire", "Pump stop", "Smoke", "Valve shut" },
                    DatabaseTests.AccessRows(mdb, "alarm_data").Rows.Cast<DataRow>().Select(r => (string)r["Message"]).OrderBy(m => m));
                Ui.Run(() => form.TSMenuItemStopRecord.PerformClick());
                // Stopping recording ends with the database disconnected.
                Assert.True(Ui.WaitFor(() => form.CurrentDBState == DatabaseState.DISCONNECT));
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void WithoutTheDongleRecordingRefusesToStart()
        {
            string dir = Ui.TempDir();
            MainForm form = StartRecording(dir, dir, false);
            try
            {
                // The localized refusal text, matched exactly in the second column of the message
                // list.
                string refused = TextHelper.GetString("Info.KeyproNotExist");
                Assert.True(Ui.WaitFor(() => Ui.MessageList(form).Items.Cast<ListViewItem>().Any(i => i.SubItems[1].Text == refused)));
                Assert.True(Ui.WaitFor(() => form.RTExecState == ExecState.STOP));
            }
            finally
            {
                Ui.Close(form);
            }
        }

    }
}
