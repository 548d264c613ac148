/*
 * Drives the database properties dialog and the SIM number dialog of the main window from start to
 * finish. Each test writes a project file and starts the main form. It opens a dialog through its
 * menu item, works its controls, then checks the form's tree, the in-memory project or the saved
 * file. Mouse and key input reaches controls by invoking their protected On* handlers through
 * reflection, and tree cells are found by scanning pixel positions with TreeViewAdv hit tests.
 * Control work goes through Ui.Run, waits go through Ui.WaitFor, and each test closes its dialog
 * and form in a finally block.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using LORBEREX.Dialogs;
using ProjectManager.Controls;
using ProjectManager.Projects.JS;
using Xunit;

namespace LORBEREX.Tests
{
    public class ProjectDialogTests
    {
        static T Find<T>(Control parent, string name) where T : Control
        {
            // Controls.Find with true searches all descendants, and Single throws on zero or
            // several matches, so a renamed or duplicated control name fails the test at once.
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Opens a modal dialog from its menu item, as a click does, and waits until it shows.
        /// </summary>
        static T OpenFromMenu<T>(MainForm form, ToolStripMenuItem item) where T : Form
        {
            // The click is queued with BeginInvoke rather than called directly, because the click
            // opens a modal dialog and a direct call would not return until that dialog closed.
            Ui.Run(() => form.BeginInvoke(new MethodInvoker(item.PerformClick)));
            // The form can be found before it is visible, so the wait requires both conditions.
            Assert.True(Ui.WaitFor(() => Ui.OpenForm<T>() != null && Ui.OpenForm<T>().Visible));
            return Ui.OpenForm<T>();
        }

        /// <summary>
        /// Mouse and key events reach a control only through its protected On* methods.
        /// </summary>
        static void Raise(Control control, string method, EventArgs e)
        {
            // NonPublic with Instance also returns protected handlers inherited from Control. The
            // one-parameter filter picks the overload taking the event args, and First throws if
            // the control has no such method.
            control.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance)
                .First(m => m.Name == method && m.GetParameters().Length == 1).Invoke(control, new object[] { e });
        }

        /// <summary>
        /// A left click, or a double-click, in the order the mouse messages raise the events.
        /// </summary>
        static void Click(Control control, Point p, bool twice = false)
        {
            // The first sequence reports one click and the second reports two, so handlers that
            // read e.Clicks see the double-click as real input produces it.
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0);
            Raise(control, "OnMouseDown", e);
            Raise(control, "OnClick", e);
            Raise(control, "OnMouseClick", e);
            Raise(control, "OnMouseUp", e);
            if (twice)
            {
                e = new MouseEventArgs(MouseButtons.Left, 2, p.X, p.Y, 0);
                Raise(control, "OnMouseDown", e);
                Raise(control, "OnDoubleClick", e);
                Raise(control, "OnMouseDoubleClick", e);
                Raise(control, "OnMouseUp", e);
            }
        }

        static void Click(TreeViewAdv tree, TreeNodeAdv row, NodeControl control, bool twice = false)
        {
            // The row is scrolled into view first, because the hit tests below only find nodes
            // inside the client area.
            tree.EnsureVisible(row);
            // Scans downward at x = 5 for the first pixel row that hits this node, and First
            // throws if none does, for example when the row is collapsed away.
            int y = Enumerable.Range(0, tree.Height).First(i => tree.GetNodeAt(new Point(5, i)) == row);
            // Along that pixel row, scans from the left for the first x that falls in the
            // requested node control's column.
            int x = Enumerable.Range(0, tree.Width).First(i => tree.GetNodeControlInfoAt(new Point(i, y)).Control == control);
            // Adding one moves the point off the cell's edge and into it. If the row starts at y =
            // 40 and the checkbox at x = 18, the click lands at (19, 41).
            Click(tree, new Point(x + 1, y + 1), twice);
        }

        static TreeNodeAdv Row<T>(TreeViewAdv tree, Func<T, bool> match) where T : Node
        {
            // Takes the first model node of type T that matches, then maps it to its displayed row
            // through its tag. First throws if no node matches.
            return tree.FindNodeByTag(tree.Model.Nodes.OfType<T>().First(match));
        }

        /// <summary>
        /// Clicks a text cell of the row and waits for its in-place editor.
        /// </summary>
        static T Edit<T>(TreeViewAdv tree, TreeNodeAdv row, NodeControl control) where T : Control
        {
            // The click starts in-place editing, and the editor appears later as a child control
            // of the tree, so the test polls for it.
            Ui.Run(() => Click(tree, row, control));
            Assert.True(Ui.WaitFor(() => tree.Controls.OfType<T>().Any()));
            return Ui.Run(() => tree.Controls.OfType<T>().Single());
        }

        /// <summary>
        /// The main window in OPC mode with the project open; the simulated server has three tags.
        /// </summary>
        static MainForm OpenInOpcMode(string path)
        {
            // The tag list is written next to the project as one tag per line: topic, VT type and
            // value.
            string tags = Path.Combine(Path.GetDirectoryName(path), "tags.txt");
            File.WriteAllText(tags, "Plant.Tank.Level VT_R4 63.5\nPlant.Tank.Flow VT_R8 12.75\nPlant.Pump.Starts VT_I4 42\n");
            // The variable is set before the main form starts, and CloseAll clears it again after
            // the test.
            Environment.SetEnvironmentVariable("LORBEREX_OPC_TAGS", tags);
            MainForm form = Ui.StartMainForm(SrcOpType.OPC);
            Ui.Run(() => form.OpenProject(path));
            return form;
        }

        static void CloseAll(MainForm form)
        {
            // The null-conditional call covers tests in which the dialog has already closed
            // through OK.
            Ui.Run(() => Ui.OpenForm<DatabasePropertiesDialog>()?.Close());
            Ui.Close(form);
            Environment.SetEnvironmentVariable("LORBEREX_OPC_TAGS", null);
        }

        [Fact]
        public void PropertiesDialogAddsGroupAndAlarmToTheOpenProject()
        {
            string path = Path.Combine(Ui.TempDir(), "demo.cnf");
            // FullProject writes Group01 with the Temp and Level channels, plus one alarm group.
            ProjectTests.FullProject(path);
            MainForm form = OpenInOpcMode(path);
            try
            {
                DatabasePropertiesDialog dialog = OpenFromMenu<DatabasePropertiesDialog>(form, form.TSMenuItemProperties);
                TabControl tabs = Ui.Run(() => Find<TabControl>(dialog, "WinProTab"));

                // A group of one tag.
                TreeViewAdv topics = Ui.Run(() => Find<TreeViewAdv>(dialog, "topicTreeViewAdv"));
                Ui.Run(() =>
                {
                    // Tab 0 holds the data groups and tab 1 holds the alarm conditions, as the
                    // control names used on each tab show.
                    tabs.SelectedIndex = 0;
                    // Checking the single topic marks it for the group that addButton then builds
                    // from the name, rate and description boxes.
                    Click(topics, Row<TopicNode>(topics, n => n.Topic == "Plant.Pump.Starts"), topics.NodeControls.OfType<NodeCheckBox>().Single());
                    Find<TextBox>(dialog, "groupNameTextBox").Text = "Pumps";
                    Find<TextBox>(dialog, "grpUpdateRateTextBox").Text = "5";
                    Find<TextBox>(dialog, "grpDescriptionTextBox").Text = "pump data";
                    Find<Button>(dialog, "addButton").PerformClick();
                });

                // An alarm group of one condition, edited in place to "> 80".
                TreeViewAdv conditions = Ui.Run(() => Find<TreeViewAdv>(dialog, "conditionTreeViewAdv"));
                TreeNodeAdv level = Ui.Run(() =>
                {
                    tabs.SelectedIndex = 1;
                    TreeNodeAdv row = Row<ConditionNode>(conditions, n => n.Topic == "Plant.Tank.Level");
                    Click(conditions, row, conditions.NodeControls.OfType<NodeCheckBox>().Single());
                    return row;
                });
                // The operator cell opens a ComboBox editor.
                ComboBox op = Edit<ComboBox>(conditions, level, conditions.NodeControls.OfType<NodeComboBox>().Single());
                Ui.Run(() =>
                {
                    op.SelectedItem = ">";
                    // Setting SelectedItem in code does not raise SelectionChangeCommitted, so the
                    // event is raised by hand to commit the choice.
                    Raise(op, "OnSelectionChangeCommitted", EventArgs.Empty);
                });
                // Waits until the combo editor is gone, so the next click does not land while the
                // first edit is still open.
                Assert.True(Ui.WaitFor(() => !conditions.Controls.OfType<ComboBox>().Any()));
                // Of the text cells, only the one bound to Value is edited.
                TextBox value = Edit<TextBox>(conditions, level, conditions.NodeControls.OfType<NodeTextBox>().Single(c => c.DataPropertyName == "Value"));
                Ui.Run(() =>
                {
                    value.Text = "80";
                    // Enter on the editor commits the typed value.
                    Raise(value, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                    Find<TextBox>(dialog, "alarmGroupTextBox").Text = "Tank";
                    Find<Button>(dialog, "almAddModifyButton").PerformClick();
                    Find<Button>(dialog, "btnOK").PerformClick();
                });
                // The form saves, then rebuilds its tree.
                Assert.True(Ui.WaitFor(() => form.DatabaseTree.GetNode("Pumps", "Plant.Pump.Starts") != null));
                Assert.NotNull(Ui.Run(() => form.DatabaseTree.GetNode("Tank", "Plant.Tank.Level")));

                DatabaseProject saved = DatabaseProject.Load(path);
                // The group that was already there keeps both channels, in their original order.
                Assert.Equal(new[] { "Temp", "Level" }, saved.groupLists.Single(g => g.name == "Group01").channelList.Select(c => c.nickname));
                GroupView pumps = saved.groupLists.Single(g => g.name == "Pumps");
                Assert.Equal("5", pumps.updateRate);
                Assert.Equal("pump data", pumps.description);
                ChannelData starts = pumps.channelList.Single();
                Assert.Equal("Plant.Pump.Starts", starts.topic);
                // The IO type comes from the tag list written in OpenInOpcMode, where this topic
                // is declared as VT_I4.
                Assert.Equal("VT_I4", starts.ioType);
                ChannelData high = saved.alarmLists.Single(g => g.name == "Tank").channelList.Single();
                Assert.Equal("Plant.Tank.Level", high.topic);
                // The operator and the value edited in place are stored together as "> 80".
                Assert.Equal("> 80", high.description2);
            }
            finally
            {
                CloseAll(form);
            }
        }

        [Fact]
        public void ModifyingAGroupKeepsTheItemNumbersOfItsTags()
        {
            string path = Path.Combine(Ui.TempDir(), "modify.cnf");
            // Written directly, with explicit item numbers, instead of through FullProject.
            DatabaseProject project = new DatabaseProject(path) { topicsFile = "topics.xml" };
            GroupView group = new GroupView { name = "Group01", updateRate = "2", description = "tank" };
            group.channelList.Add(new ChannelData { nickname = "Level", topic = "Plant.Tank.Level", ioType = "VT_R4", itemNo = "Item001" });
            group.channelList.Add(new ChannelData { nickname = "Starts", topic = "Plant.Pump.Starts", ioType = "VT_I4", itemNo = "Item002" });
            project.groupLists.Add(group);
            new DatabaseProjectWriter(project, path).WriteProject();
            MainForm form = OpenInOpcMode(path);
            try
            {
                DatabasePropertiesDialog dialog = OpenFromMenu<DatabasePropertiesDialog>(form, form.TSMenuItemProperties);
                Ui.Run(() =>
                {
                    Find<TabControl>(dialog, "WinProTab").SelectedIndex = 0;
                    // A double-click on the group loads it, with its tags checked.
                    TreeViewAdv groups = Find<TreeViewAdv>(dialog, "groupTreeViewAdv");
                    // The final true makes this a double-click, which loads the group into the
                    // edit fields.
                    Click(groups, Row<GroupNode>(groups, n => n.Text == "Group01"), groups.NodeControls.OfType<NodeTextBox>().First(), true);
                    Assert.Equal("Group01", Find<TextBox>(dialog, "groupNameTextBox").Text);
                    Assert.Equal("2", Find<TextBox>(dialog, "grpUpdateRateTextBox").Text);
                    TreeViewAdv topics = Find<TreeViewAdv>(dialog, "topicTreeViewAdv");
                    NodeCheckBox check = topics.NodeControls.OfType<NodeCheckBox>().Single();
                    // Starts is checked because it is already in the group, so this click unchecks
                    // it, and the next click checks Flow.
                    Click(topics, Row<TopicNode>(topics, n => n.Topic == "Plant.Pump.Starts"), check);
                    Click(topics, Row<TopicNode>(topics, n => n.Topic == "Plant.Tank.Flow"), check);
                    // The group name is unchanged, so the add modifies Group01 rather than
                    // creating a second group.
                    Find<Button>(dialog, "addButton").PerformClick();
                    Find<Button>(dialog, "btnOK").PerformClick();
                });
                Assert.True(Ui.WaitFor(() => form.DatabaseTree.GetNode("Group01", "Plant.Tank.Flow") != null));

                GroupView saved = DatabaseProject.Load(path).groupLists.Single();
                // Level keeps Item001 and Starts is dropped. Flow gets Item003, not the freed
                // Item002, so existing and removed numbers are not reused.
                Assert.Equal(new[] { "Plant.Tank.Level Item001", "Plant.Tank.Flow Item003" }, saved.channelList.Select(c => c.topic + " " + c.itemNo));
                Assert.Equal("2", saved.updateRate);
                Assert.Equal("tank", saved.description);
            }
            finally
            {
                CloseAll(form);
            }
        }

        [Fact]
        public void RenamedColumnHeaderIsSavedAndShownAgain()
        {
            string path = Path.Combine(Ui.TempDir(), "header.cnf");
            ProjectTests.FullProject(path);
            MainForm form = OpenInOpcMode(path);
            try
            {
                DatabasePropertiesDialog dialog = OpenFromMenu<DatabasePropertiesDialog>(form, form.TSMenuItemProperties);
                Ui.Run(() =>
                {
                    Find<TabControl>(dialog, "WinProTab").SelectedIndex = 0;
                    // A double-click on the header of the first column opens its caption box;
                    // Enter takes the new caption.
                    TreeViewAdv groups = Find<TreeViewAdv>(dialog, "groupTreeViewAdv");
                    // The point (20, 5) is near the top left of the tree, inside the first
                    // column's header.
                    Click(groups, new Point(20, 5), true);
                    TextBox header = Find<TextBox>(dialog, "modHeaderTextBox");
                    Assert.True(header.Visible);
                    Assert.Equal("Name", header.Text);
                    header.Text = "Machine";
                    // The character '\r' is what Enter produces in KeyPress.
                    Raise(header, "OnKeyPress", new KeyPressEventArgs('\r'));
                    Find<Button>(dialog, "btnOK").PerformClick();
                });
                // The header is checked in the file rather than in memory, and polled because the
                // save follows the dialog's close.
                Assert.True(Ui.WaitFor(() => DatabaseProject.Load(path).grpCustomColumnHeader.nickname == "Machine"));

                // Reopening the dialog shows that the saved caption is read back into the column
                // header.
                dialog = OpenFromMenu<DatabasePropertiesDialog>(form, form.TSMenuItemProperties);
                Assert.Equal("Machine", Ui.Run(() => Find<TreeViewAdv>(dialog, "groupTreeViewAdv").Columns[0].Header));
            }
            finally
            {
                CloseAll(form);
            }
        }

        [Fact]
        public void WithoutATopicsFileTheDialogKeepsTheGroups()
        {
            string path = Path.Combine(Ui.TempDir(), "notopics.cnf");
            ProjectTests.FullProject(path);
            // SMS mode, and topics.xml is named by the project but never written, so the dialog
            // opens without any topic list.
            MainForm form = Ui.StartMainForm(SrcOpType.SMS);
            try
            {
                Ui.Run(() => form.OpenProject(path));
                DatabasePropertiesDialog dialog = OpenFromMenu<DatabasePropertiesDialog>(form, form.TSMenuItemProperties);
                Ui.Run(() =>
                {
                    Assert.Equal(new[] { "Group01" }, Find<TreeViewAdv>(dialog, "groupTreeViewAdv").Model.Nodes.Select(n => n.Text));
                    Find<Button>(dialog, "btnOK").PerformClick();
                });
                // Waits until the dialog has closed before inspecting the project it may have
                // rewritten.
                Assert.True(Ui.WaitFor(() => Ui.OpenForm<DatabasePropertiesDialog>() == null));
                DatabaseProject project = (DatabaseProject)form.CurrentProject;
                // Group01 still has its two channels and the single alarm group survives.
                Assert.Equal(2, project.groupLists.Single().channelList.Count);
                Assert.Single(project.alarmLists);
            }
            finally
            {
                CloseAll(form);
            }
        }

        [Fact]
        public void SimNumberDialogEnablesTheFilterAndAddsANumber()
        {
            string dir = Ui.TempDir();
            MainForm form = Ui.StartMainForm(SrcOpType.SMS);
            try
            {
                // The saved path is read back from CurrentProject, because CreateProject places
                // the file in a folder named after it.
                Ui.Run(() => form.CreateProject(Path.Combine(dir, "sim.cnf")));
                string path = form.CurrentProject.ProjectPath;
                SimNoSettingDialog dialog = OpenFromMenu<SimNoSettingDialog>(form, form.TSMenuItemSimNo);
                Ui.Run(() =>
                {
                    Find<CheckBox>(dialog, "enableFilterCheckBox").Checked = true;
                    TextBox number = Find<TextBox>(dialog, "phoneNoTextBox");
                    Button add = Find<Button>(dialog, "btnAdd");
                    number.Text = "0912345678";
                    add.PerformClick();
                    // The same number again, with blanks around it, is not listed twice.
                    number.Text = " 0912345678 ";
                    add.PerformClick();
                    Find<Button>(dialog, "btnOK").PerformClick();
                });
                // The form saves after the dialog has closed.
                Assert.True(Ui.WaitFor(() => DatabaseProject.Load(path).simFilter.enable));
                DatabaseProject saved = DatabaseProject.Load(path);
                // The second add is trimmed to the same number, so the list holds it only once.
                Assert.Equal(new[] { "0912345678" }, saved.simFilter.simNoList);
            }
            finally
            {
                // This test never sets the OPC tag variable, so it closes the dialog and form
                // itself instead of calling CloseAll.
                Ui.Run(() => Ui.OpenForm<SimNoSettingDialog>()?.Close());
                Ui.Close(form);
            }
        }
    }
}
