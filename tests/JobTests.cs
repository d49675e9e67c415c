/*
 * Drives ModelView through the Harness with one test per job. Each test loads the sample model,
 * either with Load or through the open button, and often shows region rg2 on the canvas. It then
 * acts as the user, by clicking items, calling protected input handlers or dropping data, or as
 * the host, by calling MemoryHost or raising its events. Results are checked in three places: the
 * Recorder's Method(args) log in calls, the tree nodes found by keys such as DataSource_ds3, and
 * the TableView and Line controls on the canvas. Answer is armed before any click that opens a
 * modal dialog, because the click blocks until the timer answers it.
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
    /// One test for each job of ../shared/JOBS.md, started as a user or the host starts it.
    /// </summary>
    public class JobTests : Harness
    {
        [Fact]
        public void J1_OpenSetsTheServerAndLoadsTheSortedModelBehindTheProgressPanel()
        {
            // panelControl1 is the panel whose visibility and placement are checked; panel1 is the
            // control whose client size it is centred in.
            Control panel = Get<Control>(view, "panelControl1");
            Control shown = Get<Control>(view, "panel1");
            string during = null;
            Point centre = Point.Empty;
            // These handlers run while the load reports relations, so they capture the panel, task
            // label and progress text mid-load, when "3/4" (value/maximum) is expected, not after
            // the panel is hidden.
            host.OnRelationAdded += id => during = panel.Visible + " " + Get<Control>(view, "taskNameLabel").Text + " " + Get<Control>(view, "state").Text;
            // The expected location is half the free space each way: (panel1 width minus panel
            // width) / 2, and the same for heights.
            host.OnRelationAdded += id => centre = new Point((shown.ClientSize.Width - panel.Width) / 2, (shown.ClientSize.Height - panel.Height) / 2);
            // The boxes are taken in the order of the dialog's Controls collection; the four
            // values must reach the host as the four SetPropertyValue calls below.
            Answer(DialogResult.OK, dialog =>
            {
                TextBox[] boxes = dialog.Controls.OfType<TextBox>().ToArray();
                boxes[0].Text = "127.0.0.1";
                boxes[1].Text = "svc";
                boxes[2].Text = "9000";
                boxes[3].Text = "app";
            });
            Click("toolStripButton10");
            Assert.Contains("SetPropertyValue(ServerIP, 127.0.0.1)", calls);
            Assert.Contains("SetPropertyValue(ServiceID, svc)", calls);
            Assert.Contains("SetPropertyValue(Port, 9000)", calls);
            Assert.Contains("SetPropertyValue(XTID, app)", calls);
            Assert.Equal("True 读取关系 3/4", during);
            Assert.Equal(centre, panel.Location);
            Assert.False(panel.Visible);
            // The texts come in a different order from the node names that J2 sees after a plain
            // Load, which shows the sort this open path applies.
            Assert.Equal(new[] { "人事", "表", "视图", "SQL", "存储过程" }, Node("DataBase_db1").Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void J2_TreeFollowsTheAddEvents()
        {
            Load();
            // Load raises the model straight from the host, so the database's children are
            // expected in the order they were added.
            Assert.Equal(new[] { "DataSources", "Views", "SPs", "SQLs", "Region_rg2" }, Node("DataBase_db1").Nodes.Cast<TreeNode>().Select(n => n.Name));
            // DataSource_ keys are sources under their database's folders; RDataSource_ keys are
            // the same sources as members of a region.
            Assert.Equal("DataSources", Node("DataSource_ds3").Parent.Name);
            Assert.Equal("Views", Node("DataSource_ds7").Parent.Name);
            Assert.Equal("SQLs", Node("DataSource_ds8").Parent.Name);
            Assert.Equal("SPs", Node("DataSource_ds9").Parent.Name);
            Assert.Equal("Region_rg2", Node("RDataSource_ds3").Parent.Name);
            Assert.Equal("Relations", Node("Relation_rl6").Parent.Name);
            // ds7 is the view, and its entry under the region is expected to carry image index 6.
            host.AddTableToRegion("db1", "rg2", "ds7", 600, 30);
            Assert.Equal(6, Node("RDataSource_ds7").ImageIndex);
            ShowRegion();
            // Panel 2 of the table view lists the non-key fields, and a field created while the
            // region is shown must appear there at once.
            host.CreateAttribute("ds3");
            Assert.Equal(new[] { "部门名称", "新字段3" }, Fields(view.GetTableView("ds3"), 2));
        }

        [Fact]
        public void J3_TreeAndCanvasFollowRenamesAndRemovals()
        {
            Load();
            ShowRegion();
            // The event carries no caption, so the view must ask GetRegionCaption; Returns makes
            // that answer differ from the stored one.
            model.Returns["GetRegionCaption"] = "薪酬";
            Raise("OnRegionModified", "db1", "rg2", 1);
            Assert.Equal("薪酬", Node("Region_rg2").Text);
            host.DeleteRelation("rl6");
            Assert.Null(Node("Relation_rl6"));
            Assert.Null(view.GetLine("rl6"));
            host.RemoveDataSourceFromRegion("db1", "rg2", "ds5");
            Assert.Null(Node("RDataSource_ds5"));
            Assert.Null(view.GetTableView("ds5"));
            host.DeleteDataSource("ds8");
            Assert.Null(Node("DataSource_ds8"));
            // The host numbers this relation rl10; the line is kept so it can be repainted after
            // its region is gone.
            host.CreateRelation("ds3", "ds4", 0);
            Line shown = view.GetLine("rl10");
            host.DeleteRegion("db1", "rg2");
            // Repainting a line whose region was deleted must not throw: an exception raised while
            // handling the window's messages is collected by the Harness and rethrown at Dispose.
            shown.Refresh();
            Assert.Null(Node("Region_rg2"));
            Assert.Empty(Canvas.Controls);
            host.DeleteDataBase("db1");
            Assert.Null(Node("DataBase_db1"));
        }

        [Fact]
        public void J4_ErDiagramShowsTheRegionsTablesFieldsAndLines()
        {
            Load();
            ((DataModel.Attribute)host.GetDataSource("ds5").Attributes[2]).State = 3;
            ShowRegion();
            TableView pay = view.GetTableView("ds5");
            // ds5 takes the region's stored place: left 300, top 230, 150 wide and 120 high.
            Assert.Equal(new Rectangle(300, 230, 150, 120), pay.Bounds);
            Assert.Equal("工资", pay.Text);
            Assert.Equal(new[] { "员工ID", "月份" }, Fields(pay, 1));
            Assert.Empty(Fields(pay, 2));
            Assert.Equal(new[] { "部门名称" }, Fields(view.GetTableView("ds3"), 2));
            Line line = view.GetLine("rl6");
            Assert.Same(Canvas, line.Parent);
            // Both ends lie at y 90, so ds3 and ds4 sit side by side and the line joins their
            // facing sides.
            Assert.Equal(new Point(180, 90), line.StartPoint);
            Assert.Equal(new Point(300, 90), line.EndPoint);
        }

        [Fact]
        public void J5_NewFromTheTreeCallsCreateWithTheDatabaseAndRegion()
        {
            Load();
            Select("Region_rg2");
            // The menu is opened with the node selected so its items take that node's enabled
            // state; PerformClick does nothing on a disabled item.
            OpenMenu();
            // From a region node a table is created in that region, so both ids are passed; from
            // the database node only db1 is.
            Click("表ToolStripMenuItem1");
            Assert.Contains("CreateTable(db1, rg2)", calls);
            Select("DataBase_db1");
            OpenMenu();
            Click("sQLToolStripMenuItem3");
            Click("区域ToolStripMenuItem2");
            Click("数据库ToolStripMenuItem2");
            Assert.Contains("CreateSQL(db1)", calls);
            Assert.Contains("CreateRegion(db1)", calls);
            Assert.Contains("CreateDataBase()", calls);
            // The toolbar drop-down sets its items' enabled state from the selected node when it
            // opens: the database node allows a new region, while the region node allows neither a
            // region nor a new data source.
            ToolStripDropDownButton drop = Get<ToolStripDropDownButton>(view, "toolStripDropDownButton1");
            drop.ShowDropDown();
            Assert.True(Item("AddRegionMenuItem").Enabled);
            Click("存储过程ToolStripMenuItem");
            Assert.Contains("CreateProcedure(db1)", calls);
            drop.HideDropDown();
            Select("Region_rg2");
            drop.ShowDropDown();
            Assert.False(Item("AddRegionMenuItem").Enabled);
            Assert.False(Item("CreateDataSourceMenuItem").Enabled);
            drop.HideDropDown();
        }

        [Fact]
        public void J6_CanvasToolbarCreatesInTheRegionShown()
        {
            Load();
            // With no region shown, the canvas toolbar has nowhere to create, so this click must
            // make no CreateTable call.
            Click("toolStripButton1");
            Assert.DoesNotContain(calls, c => c.StartsWith("CreateTable"));
            ShowRegion();
            Click("toolStripButton1");
            Click("toolStripButton11");
            Click("toolStripButton5");
            Assert.Contains("CreateTable(db1, rg2)", calls);
            Assert.Contains("CreateView(db1, rg2)", calls);
            Assert.Contains("AddDataSourceToRegion(db1, rg2)", calls);
        }

        [Fact]
        public void J7_DeleteAsksThenDeletesTheSelectedObject()
        {
            Load();
            ShowRegion();
            // Each confirm box is a new modal dialog, so Answer is armed before every click. The
            // order of the Delete calls checked below follows this loop.
            foreach (string node in new[] { "Relation_rl6", "DataSource_ds8", "Region_rg2", "DataBase_db1" })
            {
                Select(node);
                Answer(DialogResult.OK);
                Click(node == "DataSource_ds8" ? "toolStripButton9" : "删除ToolStripMenuItem");
                Assert.Null(Node(node));
            }
            Assert.Equal(new[] { "DeleteRelation(rl6)", "DeleteDataSource(ds8)", "DeleteRegion(db1, rg2)", "DeleteDataBase(db1)" }, calls.Where(c => c.StartsWith("Delete")));
        }

        [Fact]
        public void J8_PropertiesOfTheSelectedObject()
        {
            Load();
            foreach (string node in new[] { "Relation_rl6", "DataSource_ds3", "DataBase_db1", "Region_rg2" })
            {
                Select(node);
                Click("属性ToolStripMenuItem");
            }
            Assert.Contains("EditRelation(rl6)", calls);
            Assert.Contains("EditDataSource(ds3)", calls);
            Assert.Contains("EditDataBase(db1)", calls);
            // Properties on a region node opens the add-to-region command rather than an edit
            // command.
            Assert.Contains("AddDataSourceToRegion(db1, rg2)", calls);
        }

        [Fact]
        public void J9_CopyIdPutsTheIdOnTheClipboard()
        {
            Load();
            // Even from the region entry, the bare source id ds4 is copied.
            Select("RDataSource_ds4");
            OpenMenu();
            Click("CopyID");
            Assert.Equal("ds4", Clipboard.GetText());
            ShowRegion();
            Get<ToolStripItem>(view.GetTableView("ds5"), "CopyID").PerformClick();
            Assert.Equal("ds5", Clipboard.GetText());
        }

        [Fact]
        public void J10_DroppingATableNodePutsItOnTheCanvasAtTheDropPoint()
        {
            Load();
            ShowRegion();
            // Drop hands the view screen coordinates, as a real drag does, so the expected (40,
            // 400) shows that they are mapped back onto the canvas.
            Drop(Canvas, Node("DataSource_ds7"), new Point(40, 400));
            Assert.Contains("AddTableToRegion(db1, rg2, ds7, 40, 400)", calls);
            Assert.Equal(new Point(40, 400), view.GetTableView("ds7").Location);
        }

        [Fact]
        public void J11_RelationModeThenParentThenChildCreatesTheRelation()
        {
            Load();
            ShowRegion();
            // The button sets the relation type: toolStripButton3 gives type 1 here, and
            // toolStripButton2 gives type 0 in RuleTests.
            Click("toolStripButton3");
            // The first table clicked is the parent and the second is the child; the host names
            // the new relation rl10.
            Call(view.GetTableView("ds4"), "OnClick", EventArgs.Empty);
            Call(view.GetTableView("ds5"), "OnClick", EventArgs.Empty);
            Assert.Contains("CreateRelation(ds4, ds5, 1)", calls);
            Line line = view.GetLine("rl10");
            Assert.Equal(1, line.LineType);
            Assert.Same(Canvas, line.Parent);
            // One relation ends the mode, so this second pair of clicks must create nothing and
            // only one CreateRelation call remains.
            Call(view.GetTableView("ds3"), "OnClick", EventArgs.Empty);
            Call(view.GetTableView("ds5"), "OnClick", EventArgs.Empty);
            Assert.Single(calls, c => c.StartsWith("CreateRelation"));
        }

        [Fact]
        public void J12_MovingResizingAndRenamingATableReachTheHost()
        {
            Load();
            ShowRegion();
            TableView table = view.GetTableView("ds3");
            // The mouse-down starts the move with a grab point at (10, 10); the drag-over and drop
            // on the canvas must then reach the host as new left and top values in the region XML.
            Call(table, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
            Point to = table.PointToScreen(new Point(60, 40));
            DragEventArgs drag = new DragEventArgs(new DataObject(table), 1, to.X, to.Y, DragDropEffects.Move, DragDropEffects.Move);
            Call(Canvas, "OnDragOver", drag);
            Call(Canvas, "OnDragDrop", drag);
            Assert.Equal("80", Value(Region, "/region/datasource[@id='ds3']/@left"));
            Assert.Equal("60", Value(Region, "/region/datasource[@id='ds3']/@top"));
            // A press at x 149, by the right edge, then a move to 169 resizes the table; the
            // stored width must become 170 after the 20 px move.
            Call(table, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 149, 60, 0));
            Call(table, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 169, 60, 0));
            Call(table, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 169, 60, 0));
            Assert.Equal("170", Value(Region, "/region/datasource[@id='ds3']/@width"));
            // A drag from x 2, by the left edge, must leave the width at 170.
            Call(table, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 2, 60, 0));
            Call(table, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 40, 60, 0));
            Assert.Equal(170, table.Width);
            // Double-clicking shows the caption editor; leaving it sends the caption to the host
            // and updates the tree node.
            Call(table, "OnDoubleClick", EventArgs.Empty);
            TextBox editor = Get<TextBox>(table, "textEditBox");
            Assert.True(editor.Visible);
            editor.Text = "科室";
            Call(editor, "OnLeave", EventArgs.Empty);
            Assert.Contains("SetDataSourceCaption(ds3, 科室)", calls);
            Assert.Equal("科室", Node("DataSource_ds3").Text);
            // The same TableView object survives the deletion of its old region and the showing of
            // rg10, and it must still move to the same point on the new canvas.
            host.CreateRegion("db1");
            host.AddTableToRegion("db1", "rg10", "ds3", 5, 5);
            host.DeleteRegion("db1", "rg2");
            ShowRegion("Region_rg10");
            Call(table, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
            Call(Canvas, "OnDragOver", drag);
            Call(Canvas, "OnDragDrop", drag);
            Assert.Equal(new Point(80, 60), table.Location);
        }

        [Fact]
        public void J13_TableMenuAddsRemovesEditsAndDeletes()
        {
            Load();
            ShowRegion();
            TableView pay = view.GetTableView("ds5");
            // Panel 2 now lists 金额, which is kept visible without J4's State change, followed by
            // the new field.
            Get<ToolStripItem>(pay, "AddField").PerformClick();
            Assert.Equal(new[] { "金额", "新字段4" }, Fields(pay, 2));
            Get<ToolStripItem>(pay, "EditDataSource").PerformClick();
            Assert.Contains("EditDataSource(ds5)", calls);
            // Removing a source from the region drops only its region entry and view; deleting it,
            // below, asks first and removes the source itself.
            Get<ToolStripItem>(view.GetTableView("ds4"), "RemoveDataSource").PerformClick();
            Assert.Contains("RemoveDataSourceFromRegion(db1, rg2, ds4)", calls);
            Assert.Null(Node("RDataSource_ds4"));
            Assert.Null(view.GetTableView("ds4"));
            Answer(DialogResult.OK);
            Get<ToolStripItem>(pay, "DeleteDataSource").PerformClick();
            // PerformClick is called directly here, not through Click, so the pending messages are
            // pumped by hand.
            Application.DoEvents();
            Assert.Contains("DeleteDataSource(ds5)", calls);
            Assert.Null(Node("DataSource_ds5"));
        }

        [Fact]
        public void J14_FieldDragsFlipTheKeyOrMoveTheFieldAndDoubleClickEditsIt()
        {
            Load();
            ShowRegion();
            TableView staff = view.GetTableView("ds4");
            SplitContainer lists = Get<SplitContainer>(staff, "FieldPanel");
            FieldView name = lists.Panel2.Controls.Cast<FieldView>().Single(f => f.FdName == "姓名");
            // Dropping a non-key field on panel 1 makes it a key in the same table.
            Drop(lists.Panel1, name, Point.Empty);
            Assert.Equal(new[] { "员工ID", "姓名" }, Fields(staff, 1));
            Assert.Equal(new[] { "部门ID" }, Fields(staff, 2));
            FieldView key = Get<SplitContainer>(view.GetTableView("ds3"), "FieldPanel").Panel1.Controls.Cast<FieldView>().Single();
            // A field from another table's panel 1 moves across tables through MoveField, which is
            // logged with the attribute's ToString. ds4 then lists two 部门ID fields, and ds3 has no
            // key left.
            Drop(lists.Panel2, key, Point.Empty);
            Assert.Contains("MoveField(ds4, DataModel.Attribute)", calls);
            Assert.Equal(new[] { "部门ID", "部门ID" }, Fields(staff, 2));
            Assert.Empty(Fields(view.GetTableView("ds3"), 1));
            Call(lists.Panel1.Controls[0], "OnDoubleClick", EventArgs.Empty);
            Assert.Contains("EditDataSourceAttribute(ds4, DataModel.Attribute)", calls);
        }

        [Fact]
        public void J15_LinesAreAllSeenFollowTheirTablesAndAnswerTheirMenu()
        {
            Load();
            ShowRegion();
            // The canvas is allowed to paint before the second relation is added.
            Application.DoEvents();
            host.CreateRelation("ds4", "ds5", 1);
            Line first = view.GetLine("rl6");
            Line second = view.GetLine("rl10");
            // The later line has the higher child index, and index 0 is the top of the z-order, so
            // rl6 is drawn over rl10.
            Assert.True(Canvas.Controls.GetChildIndex(first) < Canvas.Controls.GetChildIndex(second));
            Application.DoEvents();
            // Inked reads the screen itself, so both lines must actually be painted: (240, 90)
            // lies on rl6 and (375, 190) on rl10 beneath it.
            Assert.True(Inked(new Point(240, 90)), "the line on top is drawn");
            Assert.True(Inked(new Point(375, 190)), "the line under it is drawn too");
            view.GetTableView("ds5").Left = 500;
            Application.DoEvents();
            // 575 = 500 + 75, the middle of the 150-wide ds5, and 230 is its top. The end must
            // move on screen and in the region XML alike.
            Assert.Equal(new Point(575, 230), second.EndPoint);
            Assert.Equal("575", Value(Region, "/region/relation[@id='rl10']/endpoint/@x"));
            // The press lands on rl6's control at a point on rl10, and the double-click is
            // expected to edit rl10, the line actually there.
            Call(first, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 2, 425, 170, 0));
            Call(first, "OnDoubleClick", EventArgs.Empty);
            Assert.Contains("EditRelation(rl10)", calls);
            // A right-click on rl6's own stroke opens its menu, whose first item deletes rl6.
            Call(first, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 240, 90, 0));
            first.ContextMenuStrip.Show(first, new Point(240, 90));
            first.ContextMenuStrip.Items[0].PerformClick();
            Application.DoEvents();
            Assert.Contains("DeleteRelation(rl6)", calls);
            Assert.Null(view.GetLine("rl6"));
        }

        /// <summary>
        /// Whether the screen shows a dark pixel within 2 px of a canvas point.
        /// </summary>
        private bool Inked(Point at)
        {
            // The 5x5 capture starts 2 px up and left, so the point sits at its centre; any pixel
            // with brightness below 0.5 counts as ink.
            Point screen = Canvas.PointToScreen(new Point(at.X - 2, at.Y - 2));
            using (Bitmap shot = new Bitmap(5, 5))
            {
                using (Graphics g = Graphics.FromImage(shot))
                    g.CopyFromScreen(screen, Point.Empty, shot.Size);
                for (int x = 0; x < 5; x++)
                    for (int y = 0; y < 5; y++)
                        if (shot.GetPixel(x, y).GetBrightness() < 0.5)
                            return true;
            }
            return false;
        }

        [Fact]
        public void J16_ModelWideToolbarCommands()
        {
            // No model is loaded; the add_ entries are the view subscribing to the host's events
            // and are filtered out, and the three LoadDataSourceFromDataBase arguments print as
            // empty.
            foreach (string button in new[] { "toolStripButton8", "toolStripButton12", "toolStripButton7", "toolStripButton6" })
                Click(button);
            Assert.Equal(new[] { "SaveModel()", "LoadDataSourceFromDataBase(, , )", "CreateDataBaseObject()", "CompareModels()" }, calls.Where(c => !c.StartsWith("add_")));
        }

        [Fact]
        public void J17_CallsForTheHost()
        {
            Load();
            ShowRegion();
            view.SetTaskName("导入");
            Assert.Equal("导入", Get<Control>(view, "taskNameLabel").Text);
            view.SetRelationName("rl6", "部门员工");
            Assert.Equal("部门员工", Node("Relation_rl6").Text);
            model.Returns["GetDataSourceCaption"] = "科室";
            view.RefreshDataSource("ds3");
            Assert.Equal("科室", Node("DataSource_ds3").Text);
            Assert.Equal("科室", Node("RDataSource_ds3").Text);
            Assert.Equal("科室", view.GetTableView("ds3").Text);
            // Ids are trimmed before lookup, so padded ids find the same controls, while unknown
            // ids give null.
            Assert.Same(view.GetTableView("ds3"), view.GetTableView(" ds3 "));
            Assert.Same(view.GetLine("rl6"), view.GetLine("rl6 "));
            Assert.Null(view.GetTableView("ds9"));
            Assert.Null(view.GetLine("rl99"));
            // init rebuilds the tree with only its two top folders and resets CurrentRegionId to
            // an empty string.
            view.init();
            Assert.Equal(new[] { "DataBases", "Relations" }, Tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Name));
            Assert.Equal("", view.CurrentRegionId);
        }
    }
}
