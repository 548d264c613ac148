/*
 * Checks that projects survive saving and loading. FullProject builds a project with every section
 * filled and writes it with DatabaseProjectWriter, and the dialog tests reuse it too. The round
 * trip reads the file back with DatabaseProject.Load. EncXmlWriter and DecXmlReader are exercised
 * with and without encoding and with varying flushes. Further tests drive the main window through
 * open, close and create, and through refusing a file with an unknown extension.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using PluginCore.Localization;
using PluginCore.Utilities;
using ProjectManager.Projects.JS;
using Xunit;

namespace LORBEREX.Tests
{
    public class ProjectTests
    {
        /// <summary>
        /// A project with every part filled, saved as the main window saves it.
        /// </summary>
        public static DatabaseProject FullProject(string path)
        {
            DatabaseProject project = new DatabaseProject(path);
            project.topicsFile = "topics.xml";
            // The memo holds XML special characters so the round trip checks that they are
            // escaped.
            project.memo = "memo <&>";
            project.recordTime = "2";
            GroupView group = new GroupView { name = "Group01", updateRate = "1", description = "first" };
            group.channelList.Add(new ChannelData { nickname = "Temp", topic = "Plant.Boiler.Temperature", ioType = "VT_R4", plantNo = "P1", itemNo = "1" });
            // Level leaves plantNo and itemNo unset, so the file also covers channels with
            // optional fields missing.
            group.channelList.Add(new ChannelData { nickname = "Level", topic = "Plant.Tank.Level", ioType = "VT_R4" });
            project.groupLists.Add(group);
            GroupView alarms = new GroupView { name = "Alarm01", updateRate = "1" };
            alarms.channelList.Add(new ChannelData { nickname = "Hot", topic = "Plant.Boiler.Temperature", ioType = "VT_R4", description2 = "> 80" });
            project.alarmLists.Add(alarms);
            project.grpCustomColumnHeader.nickname = "Name";
            // A SQL Server primary and an Access secondary are used so that both
            // connection-setting types must be restored as their own classes.
            project.PrimaryDbConnSetting = new MsSqlDbConnSetting("logdb") { Ip = "localhost", Port = "1433", Usrname = "sa", Pwd = "secret" };
            project.SecondaryDbConnSetting = new MsAccessDbConnSetting("backup") { Location = Path.GetDirectoryName(path), MaxMBFileSize = 10, FileFullDelRecordsEnabled = true };
            project.smsComSetting = new ComSetting { comNo = "3" };
            project.simFilter.enable = true;
            project.simFilter.simNoList.Add("0912345678");
            // Returns the in-memory object, so callers that need the stored state load the file
            // again.
            new DatabaseProjectWriter(project, path).WriteProject();
            return project;
        }

        [Fact]
        public void SaveAndLoadRoundTrip()
        {
            string path = Path.Combine(Ui.TempDir(), "demo.cnf");
            FullProject(path);
            DatabaseProject loaded = DatabaseProject.Load(path);

            Assert.Equal("memo <&>", loaded.memo);
            Assert.Equal(new[] { "Temp", "Level" }, loaded.groupLists.Single().channelList.Select(c => c.nickname));
            Assert.Equal("P1", loaded.groupLists[0].channelList[0].plantNo);
            Assert.Equal("> 80", loaded.alarmLists.Single().channelList.Single().description2);
            Assert.Equal("Name", loaded.grpCustomColumnHeader.nickname);
            MsSqlDbConnSetting sql = Assert.IsType<MsSqlDbConnSetting>(loaded.PrimaryDbConnSetting);
            Assert.Equal("secret", sql.Pwd);
            // The password comes back on load but does not appear in the file's plain text.
            Assert.DoesNotContain("secret", File.ReadAllText(path));
            MsAccessDbConnSetting access = Assert.IsType<MsAccessDbConnSetting>(loaded.SecondaryDbConnSetting);
            Assert.Equal(10, access.MaxMBFileSize);
            Assert.True(access.FileFullDelRecordsEnabled);
            Assert.Equal("3", loaded.smsComSetting.comNo);
            Assert.Equal(new[] { "0912345678" }, loaded.simFilter.simNoList);

            // A login with non-ASCII characters comes back as typed.
            sql.Pwd = "pässwort密碼";
            new DatabaseProjectWriter(loaded, path).WriteProject();
            Assert.Equal("pässwort密碼", ((MsSqlDbConnSetting)DatabaseProject.Load(path).PrimaryDbConnSetting).Pwd);
        }

        [Fact]
        public void EncXmlWriterWritesTheWholeFilePlainOrEncodedFlushedOrNot()
        {
            string dir = Ui.TempDir();
            // Six combinations: two encoding settings times zero, one or two flushes, each in its
            // own file such as "True-2.cnf".
            foreach (bool encrypt in new[] { false, true })
                foreach (int flushes in new[] { 0, 1, 2 })
                {
                    string path = Path.Combine(dir, encrypt + "-" + flushes + ".cnf");
                    EncXmlWriter writer = new EncXmlWriter(path, Encoding.UTF8, encrypt);
                    writer.WriteStartElement("project");
                    writer.WriteAttributeString("name", "demo");
                    writer.WriteEndElement();
                    // Flushing before Close, once or twice, must not truncate or corrupt the
                    // written document.
                    for (int i = 0; i < flushes; i++) writer.Flush();
                    writer.Close();

                    XmlDocument doc = new XmlDocument();
                    // The reader is given the same encoding flag the writer used.
                    using (DecXmlReader reader = new DecXmlReader(path, encrypt)) doc.Load(reader);
                    Assert.Equal("demo", doc.DocumentElement.GetAttribute("name"));
                }
        }

        [Fact]
        public void OpenSaveAndCloseFromTheMainWindow()
        {
            string dir = Ui.TempDir();
            string path = Path.Combine(dir, "demo.cnf");
            FullProject(path);
            // One topic is written beside the project, and opening the project fills
            // SrcTopicInfoList from it.
            File.WriteAllText(Path.Combine(dir, "topics.xml"),
                "<DataLogger><ActiveTopics count=\"1\"><property topic=\"Plant.Tank.Level\" type=\"VT_R4\" description=\"level\"/></ActiveTopics></DataLogger>");
            MainForm form = Ui.StartMainForm(SrcOpType.OPC);
            try
            {
                Ui.Run(() => form.OpenProject(path));
                // Opening a project records its path in the application settings.
                Assert.Equal(path, MainForm.AppSettings.LastProjectPath);
                Assert.Equal("Plant.Tank.Level", form.SrcTopicInfoList.Single().topic);
                Assert.NotNull(Ui.Run(() => form.DatabaseTree.GetNode("Group01", "Plant.Tank.Level")));
                Assert.True(Ui.Run(() => form.TSMenuItemSaveProject.Enabled));

                Ui.Run(() => form.CloseProject());
                Assert.Null(form.CurrentProject);
                // After closing, the tree no longer has the group.
                Assert.Null(Ui.Run(() => form.DatabaseTree.GetNode("Group01", null)));

                string created = Path.Combine(dir, "fresh.cnf");
                Ui.Run(() => form.CreateProject(created));
                // CreateProject puts the file in a folder named after it, so "fresh.cnf" ends up
                // at "fresh/fresh.cnf" under dir.
                Assert.True(File.Exists(Path.Combine(Path.Combine(dir, "fresh"), "fresh.cnf")));
                Assert.Equal("fresh", form.CurrentProject.Name);
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void UnknownFileIsRefusedWithItsMessage()
        {
            string path = Path.Combine(Ui.TempDir(), "notes.txt");
            File.WriteAllText(path, "x");
            MainForm form = Ui.StartMainForm(SrcOpType.OPC);
            try
            {
                // Opening does not throw. The refusal shows up only as a message-list entry and a
                // null CurrentProject.
                Ui.Run(() => form.OpenProject(path));
                Assert.Null(form.CurrentProject);
                // The expected text is the localized message, a colon and space, then the file
                // name without its folder.
                string expected = TextHelper.GetString("Info.UnknowProjExt") + ": notes.txt";
                Assert.Contains(expected, Ui.Run(() => Ui.MessageList(form).Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToList()));
            }
            finally
            {
                Ui.Close(form);
            }
        }
    }
}
