/*
 * Covers the branches that the jobs rely on. It checks cancelled and failing dialogs, which menu
 * items each kind of node enables, switching regions while reusing table views, NodeSorter and the
 * SetProgressInfo keys. It also checks where CreateLine anchors a line, the relation-mode guards,
 * finding the database id from a node, the cases where delete and drop refuse, and a line's
 * reaction to clicks that miss it. Most tests read their result from the Recorder's call log,
 * often by the absence of a call.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LineControl;
using ModelView;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests : Harness
    {
        [Fact]
        public void OpenDoesNothingOnCancelAndShowsTheHostsErrorThenHidesThePanel()
        {
            Answer(DialogResult.Cancel);
            Click("toolStripButton10");
            Assert.DoesNotContain(calls, c => c.StartsWith("SetPropertyValue"));
            // Throws makes GetDataObjectsModel fail. The first Answer confirms the open dialog and
            // the second answers the message box, whose captured texts must include the error's
            // message.
            control.Throws = "GetDataObjectsModel";
            Answer(DialogResult.OK);
            System.Collections.Generic.List<string> box = Answer(DialogResult.OK);
            Click("toolStripButton10");
            Assert.Contains("GetDataObjectsModel()", calls);
            Assert.Contains("服务器无法连接", box);
            Assert.False(Get<Control>(view, "panelControl1").Visible);
        }

        [Fact]
        public void MenuItemsAreEnabledByTheKindOfNodeSelected()
        {
            Load();
            // Each digit of a row is one item, in the order of items, with 1 meaning enabled. For
            // example, Region_rg2 "11000111" enables 表, 视图, 删除, 属性 and eR图.
            string[] items = { "表ToolStripMenuItem1", "视图ToolStripMenuItem2", "sQLToolStripMenuItem3", "存储过程ToolStripMenuItem2", "区域ToolStripMenuItem2", "删除ToolStripMenuItem", "属性ToolStripMenuItem", "eR图ToolStripMenuItem" };
            string[][] expected =
            {
                new[] { "Relation_rl6", "00000110" },
                new[] { "DataSource_ds8", "00100110" },
                new[] { "DataBase_db1", "11111110" },
                new[] { "Region_rg2", "11000111" },
                new[] { "DataModel", "00000000" },
                new[] { "SPs", "00010000" },
            };
            foreach (string[] row in expected)
            {
                Select(row[0]);
                OpenMenu();
                Assert.Equal(row[0] + " " + row[1], row[0] + " " + string.Concat(items.Select(i => Item(i).Enabled ? "1" : "0")));
            }
            // With no node selected the whole menu is disabled, and selecting a node enables it
            // again.
            Tree.SelectedNode = null;
            OpenMenu();
            Assert.False(Get<ContextMenuStrip>(view, "contextMenuStrip1").Enabled);
            Select("Region_rg2");
            OpenMenu();
            Assert.True(Get<ContextMenuStrip>(view, "contextMenuStrip1").Enabled);
        }

        [Fact]
        public void ShowingAnotherRegionDropsWhatItLacksAndTheRegionShownIsNotRedrawn()
        {
            Load();
            host.CreateRegion("db1");
            // rg10 holds only ds3, at (5, 5), so switching to it must move the existing ds3 view
            // and drop ds4 and rl6.
            host.AddTableToRegion("db1", "rg10", "ds3", 5, 5);
            ShowRegion();
            TableView dept = view.GetTableView("ds3");
            ShowRegion("Region_rg10");
            Assert.Same(dept, view.GetTableView("ds3"));
            Assert.Equal(new Point(5, 5), dept.Location);
            Assert.Null(view.GetTableView("ds4"));
            Assert.Null(view.GetLine("rl6"));
            Assert.Equal(new Control[] { dept }, Canvas.Controls.Cast<Control>());
            // Showing the region already shown must not ask the host for its info again.
            int asked = calls.Count(c => c.StartsWith("GetRegionInfo"));
            ShowRegion("Region_rg10");
            Assert.Equal(asked, calls.Count(c => c.StartsWith("GetRegionInfo")));
        }

        [Fact]
        public void NodeSorterOrdersByIconThenText()
        {
            TreeNode[] nodes = { new TreeNode("b", 6, 6), new TreeNode("z", 4, 4), new TreeNode("a", 6, 6) };
            // Icon 4 sorts before icon 6 whatever the text, and equal icons sort by text, giving
            // z(4), a(6), b(6).
            Array.Sort(nodes, new ModelView.ModelView.NodeSorter().Compare);
            Assert.Equal(new[] { "z", "a", "b" }, nodes.Select(n => n.Text));
        }

        [Fact]
        public void SetProgressInfoSetsTheMaximumTheValueOrAStep()
        {
            Control state = Get<Control>(view, "state");
            // "max" sets the maximum with the value at 0, "value" sets the value, "step" adds to
            // it (4 + 3 = 7), and an unknown key changes nothing.
            view.SetProgressInfo("max", 10);
            Assert.Equal("0/10", state.Text);
            view.SetProgressInfo("value", 4);
            Assert.Equal("4/10", state.Text);
            view.SetProgressInfo("step", 3);
            Assert.Equal("7/10", state.Text);
            view.SetProgressInfo("other", 99);
            Assert.Equal("7/10", state.Text);
            // Another step of 5 would make 12, above the maximum of 10, so it throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => view.SetProgressInfo("step", 5));
        }

        [Fact]
        public void CreateLineAnchorsRightToLeftOrBottomToTop()
        {
            TableView parent = new TableView { Bounds = new Rectangle(0, 0, 100, 40) };
            TableView child = new TableView { Bounds = new Rectangle(200, 0, 100, 40) };
            // Side by side, the line runs from the parent's right edge plus 2 (102) to the child's
            // left edge minus 2 (198) at mid-height 20, with the middle at 150. Stacked, it runs
            // from the bottom plus 2 (42) to the top minus 2 (98) at x 50, with the middle at 70.
            view.CreateLine("side", parent, child);
            view.CreateLine("below", parent, new TableView { Bounds = new Rectangle(0, 100, 100, 40) });
            Line side = Canvas.Controls.OfType<Line>().Single(l => l.Id == "side");
            Line below = Canvas.Controls.OfType<Line>().Single(l => l.Id == "below");
            Assert.Equal(new[] { new Point(102, 20), new Point(150, 20), new Point(198, 20) }, new[] { side.StartPoint, side.MiddlePoint, side.EndPoint });
            Assert.Equal(new[] { new Point(50, 42), new Point(50, 70), new Point(50, 98) }, new[] { below.StartPoint, below.MiddlePoint, below.EndPoint });
            // Each line covers the whole canvas.
            Assert.Equal(new Size(Canvas.Width, Canvas.Height), below.Size);
        }

        [Fact]
        public void ARelationNeedsTheModeAndTwoDifferentTables()
        {
            Load();
            ShowRegion();
            TableView dept = view.GetTableView("ds3");
            TableView pay = view.GetTableView("ds5");
            // Outside relation mode these clicks do nothing. Inside it, a second click on the same
            // table is ignored and ds3 stays the parent.
            Call(dept, "OnClick", EventArgs.Empty);
            Call(pay, "OnClick", EventArgs.Empty);
            Click("toolStripButton2");
            Call(dept, "OnClick", EventArgs.Empty);
            Call(dept, "OnClick", EventArgs.Empty);
            Assert.DoesNotContain(calls, c => c.StartsWith("CreateRelation"));
            Call(pay, "OnClick", EventArgs.Empty);
            Assert.Contains("CreateRelation(ds3, ds5, 0)", calls);
        }

        [Fact]
        public void TheDatabaseIdIsFoundFromEachKindOfNode()
        {
            Load();
            // The four nodes are expected to produce only three CreateTable(db1) calls, each
            // carrying the database id alone.
            foreach (string node in new[] { "DataSources", "DataSource_ds3", "DataBase_db1", "RDataSource_ds3" })
            {
                Select(node);
                Click("表ToolStripMenuItem1");
            }
            Select("Views");
            Click("视图ToolStripMenuItem2");
            Select("DataSource_ds9");
            Click("存储过程ToolStripMenuItem2");
            Assert.Equal(new[] { "CreateTable(db1)", "CreateTable(db1)", "CreateTable(db1)", "CreateView(db1)", "CreateProcedure(db1)" }, calls.Where(c => c.StartsWith("Create")));
        }

        [Fact]
        public void DeleteDoesNothingOnCancelOrForFoldersAndRegionSourcesOrWithNothingSelected()
        {
            Load();
            Select("Relation_rl6");
            Answer(DialogResult.Cancel);
            Click("删除ToolStripMenuItem");
            // Folder nodes and region entries are not deleted even when confirmed, and the toolbar
            // button does nothing with no node selected.
            foreach (string node in new[] { "Views", "RDataSource_ds3" })
            {
                Select(node);
                Answer(DialogResult.OK);
                Click("删除ToolStripMenuItem");
            }
            Tree.SelectedNode = null;
            Answer(DialogResult.OK);
            Click("toolStripButton9");
            Assert.DoesNotContain(calls, c => c.StartsWith("Delete"));
            Assert.NotNull(Node("Relation_rl6"));
        }

        [Fact]
        public void OnlyTablesAndViewsOfTheDatabaseShownAreDropped()
        {
            Load();
            host.CreateDataBase();
            // db10 and its table ds11 belong to another database, so dropping ds11 on db1's region
            // is refused, as are the procedure ds9 and the region node.
            host.CreateTable("db10");
            ShowRegion();
            Drop(Canvas, Node("DataSource_ds11"), new Point(10, 10));
            Drop(Canvas, Node("DataSource_ds9"), new Point(10, 10));
            Drop(Canvas, Node("Region_rg2"), new Point(10, 10));
            Assert.DoesNotContain(calls, c => c.StartsWith("AddTableToRegion"));
            // An add event raised straight from the event field for an id the host does not hold
            // must add no node.
            Raise("OnDataSourceAdded", "db1", "ds99", 5);
            Assert.Null(Node("DataSource_ds99"));
        }

        [Fact]
        public void ALineFollowsItsViewsUntilRemovedAndIgnoresClicksOffIt()
        {
            Load();
            ShowRegion();
            Line line = view.GetLine("rl6");
            TableView dept = view.GetTableView("ds3");
            // With ds3 at (40, 60) and 300 x 120, rl6 must start at (340, 120), its right edge at
            // mid-height.
            dept.Bounds = new Rectangle(40, 60, 300, 120);
            Assert.Equal(new Point(340, 120), line.StartPoint);
            Assert.Equal(new Point(320, 105), line.MiddlePoint);
            // After RemoveEvent the line no longer follows ds3, so moving the table leaves the
            // start where it was.
            line.RemoveEvent();
            dept.Left = 0;
            Assert.Equal(new Point(340, 120), line.StartPoint);
            // (600, 500) is off the line, so neither the double-click nor the menu may act there.
            Call(line, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 2, 600, 500, 0));
            Call(line, "OnDoubleClick", EventArgs.Empty);
            line.ContextMenuStrip.Show(line, new Point(600, 500));
            Application.DoEvents();
            Assert.False(line.ContextMenuStrip.Visible);
            Assert.DoesNotContain(calls, c => c.StartsWith("EditRelation"));
        }
    }
}
