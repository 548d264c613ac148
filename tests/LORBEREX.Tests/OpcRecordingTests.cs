/*
 * Records from a simulated OPC server whose tag values come from a text file named by the
 * LORBEREX_OPC_TAGS environment variable. WriteProject builds a project with two groups and an
 * alarm group that logs to an Access database in the same folder, and WriteTags rewrites the value
 * file. The tests open that project in a main window, start recording and poll both the tree nodes
 * and the database rows.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using LORBEREX.Actions;
using ProjectManager.Controls;
using ProjectManager.Projects.JS;
using Xunit;

namespace LORBEREX.Tests
{
    public class OpcRecordingTests
    {
        /// <summary>
        /// Writes a project with two groups and an alarm condition, and points the simulated OPC
        /// server at a tags file beside it.
        /// </summary>
        internal static string WriteProject(string dir)
        {
            string tags = Path.Combine(dir, "tags.txt");
            WriteTags(tags, 50);
            // The variable is process-wide, so every later OPC client in the process reads this
            // file.
            Environment.SetEnvironmentVariable("LORBEREX_OPC_TAGS", tags);
            string path = Path.Combine(dir, "opc.cnf");
            DatabaseProject project = new DatabaseProject(path);
            GroupView level = new GroupView { name = "Group01", updateRate = "1" };
            level.channelList.Add(new ChannelData { nickname = "Level", topic = "Plant.Tank.Level", ioType = "VT_R4" });
            GroupView temperature = new GroupView { name = "Group02", updateRate = "1" };
            temperature.channelList.Add(new ChannelData { nickname = "Temp", topic = "Plant.Boiler.Temperature", ioType = "VT_R4" });
            temperature.channelList.Add(new ChannelData { nickname = "Running", topic = "Plant.Pump.Running", ioType = "VT_BOOL" });
            project.groupLists.Add(level);
            project.groupLists.Add(temperature);
            GroupView alarms = new GroupView { name = "Alarm01", updateRate = "1" };
            // description2 holds each alarm condition: a threshold, a transition or a threshold
            // with no space; at the first values, 50 is not above 80 but 63.5 is below 70.
            alarms.channelList.Add(new ChannelData { nickname = "Hot", topic = "Plant.Boiler.Temperature", ioType = "VT_R4", description2 = "> 80" });
            alarms.channelList.Add(new ChannelData { nickname = "Started", topic = "Plant.Pump.Running", ioType = "VT_BOOL", description2 = "[Off -> On]" });
            alarms.channelList.Add(new ChannelData { nickname = "Low", topic = "Plant.Tank.Level", ioType = "VT_R4", description2 = "<70" });
            project.alarmLists.Add(alarms);
            // Database files are named with the prefix opclog and placed in the project folder.
            project.PrimaryDbConnSetting = new MsAccessDbConnSetting("opclog") { Location = dir, MaxMBFileSize = 100, MinMBDiskFreeSpace = 1 };
            new DatabaseProjectWriter(project, path).WriteProject();
            return path;
        }

        static void WriteTags(string file, float temperature)
        {
            // Each line holds a topic, a type and a value; a true boolean is written as 1.
            File.WriteAllText(file, "Plant.Tank.Level VT_R4 63.5\nPlant.Pump.Running VT_BOOL 1\nPlant.Boiler.Temperature VT_R4 " + temperature + "\n");
            // The write time is now plus the temperature in seconds, so a rewrite with 90 stamps
            // the file 40 seconds later than one with 50.
            File.SetLastWriteTime(file, DateTime.Now.AddSeconds(temperature));
        }


        [Fact]
        public void RecordsValuesAndAlarmsFromTheSimulatedServer()
        {
            string dir = Ui.TempDir();
            string path = WriteProject(dir);
            string tags = Path.Combine(dir, "tags.txt");
            MainForm form = Ui.StartMainForm(SrcOpType.OPC);
            try
            {
                Ui.Run(() => form.OpenProject(path));
                Ui.Run(() => form.TSMenuItem_OpenView.PerformClick());
                Ui.Run(() => form.TSMenuItemStartRecord.PerformClick());
                Assert.Equal(ExecState.START, form.RTExecState);

                Assert.True(Ui.WaitFor(() => (form.DatabaseTree.GetNode("Group01", "Plant.Tank.Level") as DBProjectTreeControl.DB_ChannelNode).Value == "63.5"));
                DBProjectTreeControl.DB_AlarmChannelNode alarm = Ui.Run(() => form.DatabaseTree.GetNode("Alarm01", "Plant.Boiler.Temperature") as DBProjectTreeControl.DB_AlarmChannelNode);
                // The temperature alarm shows the value 50 but stays off, since 50 is not above
                // 80.
                Assert.True(Ui.WaitFor(() => alarm.Value == "50"));
                Assert.False(alarm.AlarmState);
                // The level alarm turns on, since 63.5 is below 70.
                Assert.True(Ui.WaitFor(() => (form.DatabaseTree.GetNode("Alarm01", "Plant.Tank.Level") as DBProjectTreeControl.DB_AlarmChannelNode).AlarmState));
                WriteTags(tags, 90);
                // Rewriting the temperature as 90 meets the "> 80" condition and turns the alarm
                // on.
                Assert.True(Ui.WaitFor(() => alarm.AlarmState));

                // Single asserts that exactly one database without _Tmp in its name exists.
                string mdb = Directory.GetFiles(dir, "opclog*.mdb").Single(f => !f.Contains("_Tmp"));
                Assert.True(Ui.WaitFor(() => Ui.CountRows(mdb, "alarm_data") > 0));

                Ui.Run(() => form.TSMenuItemPauseRecord.PerformClick());
                Assert.Equal(ExecState.PAUSE, form.RTExecState);
                // The first wait lets writes already under way finish before the count, and the
                // second shows no new rows arrive while paused.
                Thread.Sleep(1500);
                long paused = Ui.CountRows(mdb, "tag_data");
                Thread.Sleep(2500);
                Assert.Equal(paused, Ui.CountRows(mdb, "tag_data"));
                // A second click on Pause resumes recording and sets the state to CONTINUE.
                Ui.Run(() => form.TSMenuItemPauseRecord.PerformClick());
                Assert.Equal(ExecState.CONTINUE, form.RTExecState);
                Assert.True(Ui.WaitFor(() => Ui.CountRows(mdb, "tag_data") > paused));

                Ui.Run(() => form.TSMenuItemStopRecord.PerformClick());
                Assert.True(Ui.WaitFor(() => form.CurrentDBState == DatabaseState.DISCONNECT && form.CurrentSrcOpState == SrcOpState.DISCONNECT));
                // Three definitions: Group01, Group02 and Alarm01.
                Assert.Equal(3, Ui.CountRows(mdb, "group_definition"));
                // A true boolean (read as -1) is written as 1; an analog value as it was read.
                DataTable tagRows = DatabaseTests.AccessRows(mdb, "tag_data"), alarmRows = DatabaseTests.AccessRows(mdb, "alarm_data");
                Assert.Equal(new object[] { "1" }, tagRows.Select("MachineID = 'Plant.Pump.Running'").Select(r => r["COUNTER"]).Distinct());
                Assert.Equal(new object[] { "63.5" }, tagRows.Select("MachineID = 'Plant.Tank.Level'").Select(r => r["COUNTER"]).Distinct());
                // The Started alarm records its message as 1 for the pump turning on.
                Assert.Equal(new object[] { "1" }, alarmRows.Select("MachineID = 'Plant.Pump.Running'").Select(r => r["Message"]).Distinct());
                Assert.True(Ui.Run(() => form.TSMenuItemStartRecord.Enabled));
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void WrongProgIdShowsTheErrorState()
        {
            string dir = Ui.TempDir();
            string path = WriteProject(dir);
            MainForm form = Ui.StartMainForm(SrcOpType.OPC);
            try
            {
                Ui.Run(() => form.OpenProject(path));
                OPCClient client = new OPCClient();
                // Reflection sets the private serverName to another ProgID, so the client connects
                // to a server other than the simulated one.
                typeof(OPCClient).GetField("serverName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(client, "Other.Svr.1");
                // The actions are started directly, not through the menu, and the form is expected
                // to show the ERROR source state.
                new OPCActions(client).Start();
                Assert.True(Ui.WaitFor(() => form.CurrentSrcOpState == SrcOpState.ERROR));
            }
            finally
            {
                Ui.Close(form);
            }
        }
    }
}
