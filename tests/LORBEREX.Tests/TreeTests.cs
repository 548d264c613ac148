/*
 * Drives the program's project tree and SMS trees on the shared UI thread and checks what their
 * rows show. Each test starts a main form through Ui.StartMainForm and does its tree work inside
 * Ui.Run, so controls are only touched on their own thread. Each test closes the form in a finally
 * block. Cell reads a shown value through the column's text control and the node property it binds
 * to. DoubleClick replays raw mouse messages through the tree's window procedure, and the last
 * test raises the report panel's timer tick by reflection.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using LORBEREX.Dialogs;
using ProjectManager.Controls;
using Xunit;

namespace LORBEREX.Tests
{
    public class TreeTests
    {
        /// <summary>
        /// These are the Win32 left-button messages. DoubleClick sends down, up, double-click, up,
        /// the order Windows itself delivers for a double-click, so the tree first sees an ordinary
        /// click.
        /// </summary>
        const int WM_LBUTTONDOWN = 0x201, WM_LBUTTONUP = 0x202, WM_LBUTTONDBLCLK = 0x203;

        static TreeViewAdv SmsTree(MainForm form, string name)
        {
            // Searches the SMS tree control's children recursively by control name. Single throws
            // if the name is missing or matches twice, so a renamed designer field fails here.
            return (TreeViewAdv)form.SMSTree.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// The value the text control in the tree's column with this header shows for the node:
        /// the node's property named by the control's DataPropertyName.
        /// </summary>
        static object Cell(TreeViewAdv tree, Node node, string header)
        {
            // Only text controls count, and the column must belong to this tree, since a header
            // name alone could also match a column of another tree.
            BaseTextControl control = tree.NodeControls.OfType<BaseTextControl>()
                .Single(c => tree.Columns.Contains(c.ParentColumn) && c.ParentColumn.Header == header);
            // The bound property is read by reflection, so the test sees what the node property
            // returns. For example, the door node's Value yields ON after it was set to 1.
            return node.GetType().GetProperty(control.DataPropertyName).GetValue(node, null);
        }

        /// <summary>
        /// Sends the mouse messages of a left double-click at the middle of the node's row through
        /// the tree's own message handling. Posted: a dialog it opens is modal.
        /// </summary>
        static void DoubleClick(TreeViewAdv tree, Node node)
        {
            // Probes each pixel row at x=60 from the top. The first y whose row carries the node
            // is the row's top edge, so adding half of RowHeight lands in its middle. Throws if
            // the node is folded away or scrolled out of view.
            Point p = Ui.Run(() =>
            {
                for (int y = 0; y < tree.Height; y++)
                {
                    TreeNodeAdv row = tree.GetNodeAt(new Point(60, y));
                    if (row != null && row.Tag == node) return new Point(60, y + tree.RowHeight / 2);
                }
                throw new InvalidOperationException("row not shown: " + node.Text);
            });
            // Control.WndProc is protected, so it is fetched by reflection to feed messages
            // straight to the tree with no real mouse or focus.
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            // BeginInvoke queues the messages and returns at once, so the caller polls with
            // Ui.WaitFor rather than blocking inside the dialog's own message loop.
            tree.BeginInvoke(new MethodInvoker(() =>
            {
                foreach (int msg in new[] { WM_LBUTTONDOWN, WM_LBUTTONUP, WM_LBUTTONDBLCLK, WM_LBUTTONUP })
                {
                    // wParam carries the button state: MK_LBUTTON (1) while down or
                    // double-clicked, and none on release.
                    IntPtr buttons = (IntPtr)(msg == WM_LBUTTONUP ? 0 : 1);
                    // lParam packs y in the high word and x in the low word. For example, x=60 and
                    // y=37 give 37<<16|60 = 0x25003C.
                    wndProc.Invoke(tree, new object[] { Message.Create(tree.Handle, msg, buttons, (IntPtr)(p.Y << 16 | p.X)) });
                }
            }));
        }

        [Fact]
        public void TreesShowTheNodesTheirControlsAdd()
        {
            // Passing false skips enabling the project and database commands. This test adds nodes
            // by calling the tree methods directly.
            MainForm form = Ui.StartMainForm(SrcOpType.SMS, false);
            try
            {
                Ui.Run(() =>
                {
                    DBProjectTreeControl db = form.DatabaseTree;
                    db.AddProjectNode("Plant");
                    GroupNode group = db.AddGroupNode("Line1", "1");
                    DBProjectTreeControl.DB_ChannelNode temp = (DBProjectTreeControl.DB_ChannelNode)group.AddChildNode("Temp", "Plant.Temp", "Oven", "VT_R4");
                    DBProjectTreeControl.DB_ChannelNode door = (DBProjectTreeControl.DB_ChannelNode)group.AddChildNode("Door", "Plant.Door", "Door switch", "VT_BOOL");
                    // Value is set twice so that the second write moves the first into Last Value.
                    // The row then shows 22.0 as Value and 21.5 as Last Value.
                    temp.Value = "21.5";
                    temp.Value = "22.0";
                    door.Value = "1";
                    // GetNode finds a channel by its group name and its tag path, not by its
                    // display name.
                    Assert.Same(door, db.GetNode("Line1", "Plant.Door"));
                    // Each level sits one below its parent: project 1, group 2, channels 3.
                    Assert.Equal(1, db.Tree.FindNodeByTag(db.DBProjectNode).Level);
                    Assert.Equal(2, db.Tree.FindNodeByTag(group).Level);
                    Assert.Equal(3, db.Tree.FindNodeByTag(temp).Level);
                    Assert.Equal(3, db.Tree.FindNodeByTag(door).Level);
                    Assert.Equal("Temp", Cell(db.Tree, temp, "Name"));
                    Assert.Equal("22.0", Cell(db.Tree, temp, "Value"));
                    Assert.Equal("21.5", Cell(db.Tree, temp, "Last Value"));
                    Assert.Equal("ON", Cell(db.Tree, door, "Value"));

                    form.SMSTree.Tree.RebuildTree();
                    DateTime time = new DateTime(2026, 12, 14, 10, 15, 0);
                    // The report is sections separated by ';', each a name and a value after a
                    // comma. Other is the group key used in the maps below.
                    Node crpt = form.SMSTree.Tree.AddNode_CRPT("Other", "S1", "DI,0000000000000001;DO,0000000000000010;AI,+00100.12;AO,-00500.25;CT,00000001", time, "+886912345678");
                    Node alarm = form.SMSTree.Tree.AddNode_Alarm("Other", "S2", "Door open", time, "+886912345678");
                    TreeViewAdv crptTree = SmsTree(form, "crptTreeViewAdv"), alarmTree = SmsTree(form, "alarmTreeViewAdv");
                    // MIDMap keys join a type prefix and the group name with ';'. CRPT;Other gives
                    // this report node, and ALARM;Other is used below for the alarm node.
                    Assert.Same(crpt, form.SMSTree.MIDMap["CRPT;Other"]);
                    Assert.Equal(1, crptTree.FindNodeByTag(form.SMSTree.Tree.CRPT_Group).Level);
                    Assert.Equal(2, crptTree.FindNodeByTag(form.SMSTree.Tree.CRPT_Device_ID).Level);
                    Assert.Equal(3, crptTree.FindNodeByTag(crpt).Level);
                    Assert.Equal(3, alarmTree.FindNodeByTag(alarm).Level);
                    // The report lives only in the report tree, so the alarm tree has no row
                    // tagged with it.
                    Assert.Null(alarmTree.FindNodeByTag(crpt));
                    Assert.Equal("S1", Cell(crptTree, crpt, "Machine ID"));
                    // The time shows as year/month/day, then two spaces, then 24-hour time.
                    Assert.Equal("2026/12/14  10:15:00", Cell(crptTree, crpt, "Report Date Time"));
                    Assert.Equal("Door open", Cell(alarmTree, alarm, "Alarm Message"));

                    // A report and an alarm from another station, passed on as SMSActions does: the
                    // earlier station's rows keep their own values and sender.
                    ((Model.SMS_CRPTNode)form.SMSTree.MIDMap["CRPT;Other"]).Set1st_CRPTMsg("Other", "S9", "DI,1;DO,1;AI,+1;AO,+1;CT,1", time.AddMinutes(1), "0987000111");
                    ((Model.SMS_AlarmNode)form.SMSTree.MIDMap["ALARM;Other"]).Insert_AlarmMsg("Other", "S9", "Fire", time.AddMinutes(1), "0987000111");
                    // The earlier rows are found by their station text under the group's entry,
                    // not through MIDMap.
                    Model.SMS_CRPTNode oldCrpt = form.SMSTree.Tree.CRPT_DIDMap["Other"].Nodes.OfType<Model.SMS_CRPTNode>().Single(n => n.Text == "S1");
                    Model.SMS_AlarmNode oldAlarm = form.SMSTree.Tree.ALARM_DIDMap["Other"].Nodes.OfType<Model.SMS_AlarmNode>().Single(n => n.Text == "S2");
                    // DI3 is the fourth section of S1's own message (DI, DO, AI, AO), so the S9
                    // message did not overwrite it.
                    Assert.Equal("AO,-00500.25", oldCrpt.DI3); // what CrptDialog shows for the row
                    Assert.Equal("+886912345678", oldCrpt.PhoneNo);
                    Assert.Equal("Door open", Cell(alarmTree, oldAlarm, "Alarm Message"));
                    Assert.Equal("+886912345678", oldAlarm.PhoneNo);

                    // Rows made without a report time keep it empty when another station reports.
                    Model.SMS_CRPTNode untimedCrpt = (Model.SMS_CRPTNode)form.SMSTree.Tree.AddNode_CRPT("Pump", "S3", "DI,1;DO,1;AI,+1;AO,+1;CT,1", DateTime.MinValue, "0987000111");
                    Model.SMS_AlarmNode untimedAlarm = (Model.SMS_AlarmNode)form.SMSTree.Tree.AddNode_Alarm("Pump", "S3", "Door open", DateTime.MinValue, "0987000111");
                    untimedCrpt.Set1st_CRPTMsg("Pump", "S4", "DI,0;DO,0;AI,+2;AO,+2;CT,2", time, "0987000111");
                    untimedAlarm.Insert_AlarmMsg("Pump", "S4", "Fire", time, "0987000111");
                    Assert.Equal("", form.SMSTree.Tree.CRPT_DIDMap["Pump"].Nodes.OfType<Model.SMS_CRPTNode>().Single(n => n.Text == "S3").ReportDateTime);
                    Assert.Equal("", form.SMSTree.Tree.ALARM_DIDMap["Pump"].Nodes.OfType<Model.SMS_AlarmNode>().Single(n => n.Text == "S3").ReportDateTime);
                    // The first row under Pump shows the S4 call's time, so the message was
                    // recorded while the S3 rows kept their time empty.
                    Assert.Equal("2026/12/14  10:15:00", Cell(crptTree, form.SMSTree.Tree.CRPT_DIDMap["Pump"].Nodes[0], "Report Date Time"));
                });
            }
            finally
            {
                // Closing in finally keeps a failed assert from leaving this form open on the
                // shared UI thread for the next test.
                Ui.Close(form);
            }
        }

        [Fact]
        public void DoubleClickOnAReportRowOpensItsDetail()
        {
            MainForm form = Ui.StartMainForm(SrcOpType.SMS);
            try
            {
                TreeViewAdv tree = SmsTree(form, "crptTreeViewAdv");
                Node crpt = Ui.Run(() =>
                {
                    form.SMSTree.Tree.RebuildTree();
                    // The view is opened before the report is added, because DoubleClick throws
                    // unless the row is shown.
                    form.TSMenuItem_OpenView.PerformClick();
                    return form.SMSTree.Tree.AddNode_CRPT("Other", "S1", "DI,0000000000000001;DO,0000000000000010;AI,+00100.12;AO,-00500.25;CT,00000001",
                        new DateTime(2026, 12, 14, 10, 15, 0), "+886912345678");
                });

                // The station row above it only folds and unfolds.
                DoubleClick(tree, form.SMSTree.Tree.CRPT_Device_ID);
                // OpenForm goes through Invoke, which is queued after the posted clicks, so they
                // have been handled by the time it looks. No dialog here means the station row
                // opened none.
                Assert.Null(Ui.OpenForm<CrptDialog>());

                DoubleClick(tree, crpt);
                // WaitFor polls because the dialog opens from the posted handler. Checking Visible
                // avoids catching the dialog before it is shown.
                Assert.True(Ui.WaitFor(() => Ui.OpenForm<CrptDialog>() != null && Ui.OpenForm<CrptDialog>().Visible));
                CrptDialog dialog = Ui.OpenForm<CrptDialog>();
                Ui.Run(() =>
                {
                    Assert.Contains(dialog.Controls.OfType<Label>(), l => l.Text == "Machine ID: S1");
                    ListView values = dialog.Controls.OfType<ListView>().Single();
                    // SubItems[2] is the third column, the section's value: here AO's -00500.25
                    // from the report.
                    Assert.Contains(values.Items.Cast<ListViewItem>(), i => i.Text == "AO" && i.SubItems[2].Text == "-00500.25");
                    dialog.Close();
                });
                // Waits until the dialog leaves Application.OpenForms, so the cleanup below finds
                // nothing left.
                Assert.True(Ui.WaitFor(() => Ui.OpenForm<CrptDialog>() == null));
            }
            finally
            {
                // Closes any dialog a failed assert left open, on the UI thread and before the
                // main form.
                Ui.Run(() => Application.OpenForms.OfType<CrptDialog>().ToList().ForEach(d => d.Close()));
                Ui.Close(form);
            }
        }

        /// <summary>
        /// The report panel beside the monitor shows the latest report as SMSActions hands it on:
        /// station, time, then the DI, DO, AI, AO and counter sections. Its timer's tick is raised
        /// here once, as the open monitor's timer does each second.
        /// </summary>
        [Fact]
        public void ReportPanelShowsTheLatestReport()
        {
            MainForm form = Ui.StartMainForm(SrcOpType.SMS, false);
            try
            {
                Ui.Run(() =>
                {
                    Controls.ReportIOControl panel = (Controls.ReportIOControl)form.SMSTree.Controls.Find("reportIOControl1", true).Single();
                    // cells lists the texts of a table layout panel's child controls in their
                    // control order.
                    Func<string, string[]> cells = name => panel.Controls.Find(name, true).Single().Controls.Cast<Control>().Select(c => c.Text).ToArray();
                    // Timer.OnTick is protected. Invoking it raises Tick once without waiting for
                    // the interval.
                    MethodInfo tick = typeof(Timer).GetMethod("OnTick", BindingFlags.NonPublic | BindingFlags.Instance);
                    // The message holds the station, then the time, then the sections, all
                    // separated by ';'.
                    panel.Show_RecvSMS("S1;2026/12/14 10:15:00;DI,1,0;DO,0,1;AI,+00100.12;AO,-00500.25;CT,00000007");
                    tick.Invoke(panel.ReportIO_timer, new object[] { EventArgs.Empty });
                    Assert.Contains("00000007", cells("COUNTER_tableLayoutPanel"));
                    Assert.Contains("-00500.25", cells("AO_tableLayoutPanel"));

                    // Station CT1 sends no counter section: its fields are listed as they come.
                    panel.Show_RecvSMS("CT1;2026/12/14 10:16:00;DI,1,0;DO,0,1;AI,+00100.12;AO,-00500.25");
                    tick.Invoke(panel.ReportIO_timer, new object[] { EventArgs.Empty });
                    // With no CT section, the counter table gets the raw sections, so AO,-00500.25
                    // appears as one whole field.
                    Assert.Contains("AO,-00500.25", cells("COUNTER_tableLayoutPanel"));
                });
            }
            finally
            {
                // MSG is a static field, so it outlives the form. Clearing it keeps this report
                // away from a later test's panel.
                Controls.ReportIOControl.MSG = null;
                Ui.Close(form);
            }
        }
    }
}
