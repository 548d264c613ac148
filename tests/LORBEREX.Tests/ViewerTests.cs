/*
 * Records counter reports into an Access-format project database through the program's own
 * DataCollector, then drives the data viewer on the file it leaves. The test picks a group,
 * unchecks one machine and narrows the time slider, then checks which rows the grid shows. It then
 * exports the grid and reads the export back through a SQLite connection to compare it cell by
 * cell. Sql builds model value strings by reflection, Report varies only the counter, and Record
 * writes and opens a project before collecting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LORBEREX.Actions;
using LORBEREX.Dialogs;
using Mono.Data.Sqlite;
using PluginCore.Localization;
using ProjectManager.Projects.JS;
using Xunit;

namespace LORBEREX.Tests
{
    public class ViewerTests
    {
        /// <summary>
        /// This is the base day for every report time. Reports fall between 10:00 and 10:10 on it.
        /// </summary>
        static readonly DateTime Day = new DateTime(2026, 12, 14);

        /// <summary>
        /// The SQL value list of one of the program's (internal) models.
        /// </summary>
        static string Sql(string model, params object[] args)
        {
            // Model types are looked up by name in the program's assembly. A wrong name gives
            // null, and CreateInstance then throws.
            Type type = typeof(MainForm).Assembly.GetType("LORBEREX.Model." + model);
            object instance = Activator.CreateInstance(type, args);
            return (string)type.GetMethod("ToSQLString").Invoke(instance, null);
        }

        /// <summary>
        /// A counter report of one machine, as the SMS path builds it.
        /// </summary>
        static string Report(string group, string machineId, string phone, int minute, int counter)
        {
            // The counter is formatted with D8, for example 6 becomes 00000006. It is the only
            // section that differs between reports, so it tells the grid rows apart.
            string msg = "DI,0001;DO,0010;AI,+00001.50;AO,-00002.00;CT," + counter.ToString("D8");
            // The report time is Day plus 10 hours plus minute, and Day is passed again as a
            // second date.
            return Sql("TagValueModel", group, "dev", machineId, msg, Day.AddHours(10).AddMinutes(minute), Day, phone);
        }

        /// <summary>
        /// Records through the program's DataCollector into the project's Access primary and
        /// returns the file it leaves.
        /// </summary>
        static string Record(MainForm form, string dir)
        {
            string path = Path.Combine(dir, "view.cnf");
            DatabaseProject project = new DatabaseProject(path);
            project.smsComSetting = new ComSetting { comNo = "3" };
            // The Access primary is placed in dir under the name viewlog, which is the file Record
            // looks for at the end.
            project.PrimaryDbConnSetting = new MsAccessDbConnSetting("viewlog") { Location = dir, MaxMBFileSize = 100, MinMBDiskFreeSpace = 1 };
            new DatabaseProjectWriter(project, path).WriteProject();
            Ui.Run(() =>
            {
                form.OpenProject(path);
                DataCollector collector = new DataCollector();
                collector.RegisterGroup(Sql("GroupModel", "Line1", 0, 0, "First line", Day));
                collector.RegisterGroup(Sql("GroupModel", "Line2", 0, 0, "Second line", Day));
                // Line1 gets S1 at 10:00 and 10:03, S2 at 10:03 and 10:10, and S3 at 10:03. Line2
                // gets S1 at 10:04.
                collector.TypeTagData(Report("Line1", "S1", "0911111111", 0, 1));
                collector.TypeTagData(Report("Line1", "S1", "0911111111", 3, 2));
                collector.TypeTagData(Report("Line1", "S2", "0922222222", 3, 3));
                collector.TypeTagData(Report("Line1", "S3", "0933333333", 3, 4));
                collector.TypeTagData(Report("Line2", "S1", "0911111111", 4, 5));
                collector.TypeTagData(Report("Line1", "S2", "0922222222", 10, 6));
                collector.StopCollection();
            });
            // Single requires exactly one viewlog*.mdb file in dir.
            return Directory.GetFiles(dir, "viewlog*.mdb").Single();
        }

        static List<string[]> GridRows(DataGridView grid)
        {
            return grid.Rows.Cast<DataGridViewRow>()
                .Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)).ToArray()).ToList();
        }

        [Fact]
        public void ShowsTheRowsOfAGroupMachinesAndTimeRangeAndExportsThem()
        {
            string dir = Ui.TempDir();
            MainForm form = Ui.StartMainForm(SrcOpType.SMS);
            DataViewerForm viewer = null;
            try
            {
                string mdb = Record(form, dir);
                Ui.Run(() => form.TSMenuItemDataView.PerformClick());
                viewer = Ui.OpenForm<DataViewerForm>();
                Assert.NotNull(viewer);
                Func<string, Control> find = name => viewer.Controls.Find(name, true).Single();
                ComboBox groups = (ComboBox)find("groupComboBox");
                CheckedListBox ids = (CheckedListBox)find("machineIdListBox");
                DataGridView grid = (DataGridView)find("recordsGridView");
                LORBEREX.RangeBar.RangeBar slider = (LORBEREX.RangeBar.RangeBar)find("timeRangeBar").Controls.Find("numRangeBar", true).Single();

                int shown = Ui.Run(() =>
                {
                    viewer.OpenDatabase(mdb);
                    Assert.Equal(new object[] { "Line1", "Line2" }, groups.Items.Cast<object>());
                    groups.SelectedItem = "Line1";
                    // Only Line1's machines are listed. S1's Line2 report adds no fourth entry.
                    Assert.Equal(new[] { "S1", "S2", "S3" }, ids.Items.Cast<IdPhoneElement>().Select(i => i.Id).OrderBy(s => s));
                    ids.SetItemChecked(ids.Items.Cast<IdPhoneElement>().ToList().FindIndex(i => i.Id == "S3"), false);
                    // The data span 10:00-10:10 in 100 steps: 20..80 selects 10:02-10:08.
                    slider.SelectRange(20, 80);
                    return viewer.Query();
                });
                // Trace: Line1 with S1 and S2 checked, between 10:02 and 10:08, keeps S1 at 10:03
                // (counter 2) and S2 at 10:03 (counter 3). S1 at 10:00 and S2 at 10:10 fall
                // outside, S3 is unchecked and Line2 is not selected.
                Assert.Equal(2, shown);
                List<string[]> rows = Ui.Run(() => GridRows(grid));
                // Columns 2, 1 and 8 hold the machine ID, the time as HHmmss and the counter.
                Assert.Equal(new[] { "S1 100300 00000002", "S2 100300 00000003" },
                             rows.Select(r => r[2] + " " + r[1] + " " + r[8]));

                string xls = Path.Combine(dir, "export.xls");
                Assert.True(Ui.Run(() => viewer.Export(xls)));
                // The sheet is named after the localized table label, with spaces replaced by
                // underscores.
                string sheet = TextHelper.GetString("Label.DataTable").Replace(' ', '_');
                List<string[]> exported = new List<string[]>();
                using (SqliteConnection connection = new SqliteConnection("Data Source=" + xls))
                {
                    connection.Open();
                    using (SqliteDataReader reader = new SqliteCommand("SELECT * FROM \"" + sheet + "\"", connection).ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            exported.Add(Enumerable.Range(0, reader.FieldCount).Select(i => Convert.ToString(reader.GetValue(i))).ToArray());
                        }
                    }
                }
                // The exported sheet must repeat the grid's rows cell for cell, as strings.
                Assert.Equal(rows, exported);

                // 10:08:30-10:09:30 holds no report.
                Assert.Equal(0, Ui.Run(() =>
                {
                    slider.SelectRange(85, 95);
                    return viewer.Query();
                }));
                Assert.Equal(0, Ui.Run(() => grid.Rows.Count));
            }
            finally
            {
                // viewer stays null if the test failed before the viewer opened.
                if (viewer != null)
                {
                    Ui.Run(() => viewer.Close());
                }
                Ui.Close(form);
            }
        }
    }
}
