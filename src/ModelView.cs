/*
 * Shows a data model in two panes: a tree on the left with databases, regions, data sources and
 * relations, and on the right an ER diagram of one region, drawn as table views joined by line
 * controls on a large scrolling canvas. The two-argument constructor keeps an IDataModel and an
 * IModelViewControl. Menu and toolbar actions call the controller. The model's add, modify and
 * remove events rebuild tree nodes and call ShowRegion when the open region is affected. Each tree
 * node is found by its Name, which is a kind prefix followed by an id, so handlers get ids back
 * with Substring. ShowRegion brings the canvas in line with the region XML from the controller,
 * and moving a table or repainting a line writes its geometry back into that XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DataModelFrame;
using DataModel;
using LineControl;
using System.Collections;
using System.Xml;

namespace ModelView
{
    /// <summary>
    /// The control has one tree and one canvas. Every piece of state below serves both panes, so a
    /// handler may update tree nodes, canvas controls or both.
    /// </summary>
    public class ModelView : UserControl
    {
        /// <summary>
        /// Tree node names encode kind and id as prefix plus id, e.g. "DataBase_" + id, so
        /// "DataBase_db1".Substring(BASE.Length) gives "db1".
        /// </summary>
        const string BASE = "DataBase_";
        /// <summary>
        /// Id of the region shown on the canvas. The empty string means no region is open, and
        /// toolbar handlers test for "" before acting.
        /// </summary>
        private string currentRegionId = "";
        /// <summary>
        /// The setter stores a value only when it differs, and it does nothing else. Setting it
        /// does not redraw the canvas, so callers follow it with ShowRegion, as the ER-diagram menu
        /// handler does.
        /// </summary>
        public string CurrentRegionId
        {
            get { return currentRegionId; }
            set
            {
                if (value != currentRegionId)
                {
                    currentRegionId = value;
                }
            }
        }
        /// <summary>
        /// Database that owns the open region. It is always set together with currentRegionId, and
        /// init and region removal clear both to "".
        /// </summary>
        private string currentDataBaseId = "";
        public string CurrentDataBaseId
        {
            get { return currentDataBaseId; }
            set { currentDataBaseId = value; }
        }
        /// <summary>
        /// Holds every TableView that ShowRegion created, and GetTableView searches it by id.
        /// ShowRegion removes a view from this list and from ERPanel together, so the two stay in
        /// step.
        /// </summary>
        private ArrayList tableViews = new ArrayList();
        /// <summary>
        /// Holds the Line controls that ShowRegion created. GetLine finds a line here, and that
        /// decides whether ShowRegion reuses a line or builds a new one.
        /// </summary>
        private ArrayList lines = new ArrayList();
        /// <summary>
        /// ptv and ctv are the parent and child table views clicked while a relation is being
        /// created. tv_Click resets both to null once the relation is made.
        /// </summary>
        private TableView ptv = null;
        private TableView ctv = null;
        /// <summary>
        /// When true, clicks on table views pick relation ends instead of being ignored. The
        /// relation toolbar buttons turn it on, and tv_Click turns it off after the second pick.
        /// </summary>
        private bool onCreateRelation = false;
        /// <summary>
        /// Type passed to CreateRelation: 0 from buttons 2 and 4, 1 from button 3.
        /// </summary>
        private int createLineType = 0;
        //树形树拖动
        private Rectangle moveRet;
        /// <summary>
        /// Set on tree MouseDown and cleared on MouseUp or once a drag starts. moveRet is the 4×4
        /// box around the press point that the pointer must leave before a drag begins.
        /// </summary>
        private bool mouseDown = false;

        /// <summary>
        /// Both stay null when the parameterless constructor is used, yet most handlers dereference
        /// them.
        /// </summary>
        private IDataModel model;
        private IModelViewControl modelControl;
        /// <summary>
        /// Refresh repaints the label at once instead of waiting for the message loop, so the new
        /// text shows while long work runs.
        /// </summary>
        public void SetTaskName(string name)
        {
            taskNameLabel.Text = name;
            taskNameLabel.Refresh();
        }

        /// <summary>
        /// The name picks the action: "max" sets Maximum, "value" sets Value, "step" adds to Value,
        /// and any other name only redraws. For example, after max 10, value 3 and step 2 the label
        /// reads "5/10". A value outside the bar's range makes ProgressBar throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void SetProgressInfo(string name, int value)
        {
            if (name == "max")
                progressBar.Maximum = value;
            else if (name == "value")
                progressBar.Value = value;
            else if (name == "step")
                progressBar.Value = progressBar.Value + value;
            state.Text = progressBar.Value.ToString() + "/" + progressBar.Maximum.ToString();
            // Repaints the whole progress panel, so the bar and both labels update together.
            panelControl1.Refresh();
        }

        /// <summary>
        /// Brings the canvas in line with the region XML in three passes. It removes controls whose
        /// id is no longer in the XML, creates or updates a table view for each datasource element,
        /// then creates or updates a line for each relation element. Tables are placed before lines
        /// because each line is built from the two table views it joins.
        /// </summary>
        public void ShowRegion(string dbid, string regionId)
        {
            // With no database or region open, the canvas is left as it is.
            if (dbid == "" || regionId == "")
                return;
            // tv_Move and line_Paint fetch the region XML in the same way and write geometry into
            // the nodes they get back.
            XmlDocument doc = modelControl.GetRegionInfo(dbid, regionId);
            XmlElement root = doc.DocumentElement;
            // These XPaths are absolute, so they only match when the root element is region.
            XmlNodeList dataSourceNodes = root.SelectNodes("/region/datasource");
            XmlNodeList relationNodes = root.SelectNodes("/region/relation");
            // Matches are gathered first and removed in a second loop, so ERPanel.Controls is not
            // changed while it is being enumerated.
            ArrayList removeList = new ArrayList();
            foreach (Control ctrl in ERPanel.Controls)
            {
                // The exact type is compared, so the progress panel and any other child of ERPanel
                // are never removed here.
                if (ctrl.GetType() == typeof(TableView))
                {
                    // The id is placed inside single quotes in the XPath. A table whose id has no
                    // datasource element in the region is marked for removal.
                    if (root.SelectSingleNode("/region/datasource[@id='" + ((TableView)ctrl).Id + "']") == null)
                        removeList.Add(ctrl);
                }
                if (ctrl.GetType() == typeof(LineControl.Line))
                {
                    if (root.SelectSingleNode("/region/relation[@id='" + ((LineControl.Line)ctrl).Id + "']") == null)
                        removeList.Add(ctrl);
                }
            }
            foreach (Control ctrl in removeList)
            {
                ERPanel.Controls.Remove(ctrl);
                // A line has RemoveEvent called before Dispose, and it leaves the lines list as
                // well as the panel.
                if (ctrl.GetType() == typeof(LineControl.Line))
                {
                    lines.Remove(ctrl);
                    ((LineControl.Line)ctrl).RemoveEvent();
                    ctrl.Dispose();
                }
                else
                {
                    tableViews.Remove(ctrl);
                    ctrl.Dispose();
                }
            }
            if (dataSourceNodes != null)
            {
                foreach (XmlNode node in dataSourceNodes)
                {
                    // id, top, left, width and height must all be present. A missing attribute
                    // throws NullReferenceException, and a non-numeric value makes Convert.ToInt32
                    // throw FormatException.
                    string id = node.Attributes["id"].Value;
                    int top = Convert.ToInt32(node.Attributes["top"].Value);
                    int left = Convert.ToInt32(node.Attributes["left"].Value);
                    int width = Convert.ToInt32(node.Attributes["width"].Value);
                    int height = Convert.ToInt32(node.Attributes["height"].Value);
                    // Handlers are attached only when a view is first created. A reused view keeps
                    // the handlers it already has and only gets new text, bounds and parent.
                    TableView tv = GetTableView(id);
                    if (tv == null)
                    {
                        tv = new TableView();
                        // Text is set before TextChanged is attached, so the first caption is not
                        // sent back to the model.
                        tv.Text = model.GetDataSourceCaption(node.Attributes["id"].Value);
                        tv.Top = top;
                        tv.Left = left;
                        tv.Width = width;
                        tv.Height = height;
                        tv.Parent = ERPanel;
                        tv.Visible = true;
                        tv.Id = node.Attributes["id"].Value;
                        tv.OnAddFieldClick += new TableView.AddFieldClick(tv_OnAddFieldClick);
                        tv.OnEditDataSourceClick += new TableView.AddFieldClick(tv_OnEditDataSourceClick);
                        tv.OnDeleteFieldClick += new TableView.DeleteField(tv_OnDeleteFieldClick);
                        tv.OnDelete += new TableView.DataSourceDelete(tv_OnDelete);
                        tv.Click += new EventHandler(tv_Click);
                        // Move and Resize both go to tv_Move, so dragging or resizing a table
                        // writes its position and size into the region XML.
                        tv.Move += new EventHandler(tv_Move);
                        tv.Resize += new EventHandler(tv_Move);
                        tv.TextChanged += new EventHandler(tv_TextChanged);
                        tv.OnFieldCaptionChanged += new TableView.fieldCaptionChanged(tv_OnFieldCaptionChanged);
                        tv.OnFieldDoubleClick += new TableView.FieldDoubleClick(tv_OnFieldDoubleClick);
                        tv.OnFieldMove += new TableView.FieldMove(tv_OnFieldMove);
                        // The view is added to tableViews before RefreshDataSource runs, because
                        // RefreshDataSource finds it through GetTableView to fill in its fields.
                        tableViews.Add(tv);
                        // Tag holds the model's data source object for this view.
                        tv.Tag = model.GetDataSource(tv.Id);
                        RefreshDataSource(tv.Id);
                    }
                    else
                    {
                        // Here TextChanged is already attached, so setting the caption calls
                        // model.SetDataSourceCaption. The bound setters that follow also fire
                        // tv_Move.
                        tv.Text = model.GetDataSourceCaption(node.Attributes["id"].Value);
                        tv.Top = top;
                        tv.Left = left;
                        tv.Width = width;
                        tv.Height = height;
                        tv.Parent = ERPanel;
                        tv.Visible = true;
                        tv.Id = node.Attributes["id"].Value;
                    }
                    // Lines are parented later and cover the whole canvas, so each table is raised
                    // above the controls already on the panel.
                    tv.BringToFront();
                }
            }
            if (relationNodes != null)
            {
                foreach (XmlNode node in relationNodes)
                {
                    // GetTableView returns null for an id that has no view on the canvas.
                    TableView pview = GetTableView(node.Attributes["pdsid"].Value);
                    TableView cview = GetTableView(node.Attributes["cdsid"].Value);
                    XmlNode startNode = node.SelectSingleNode("./startpoint");
                    // Coordinates are trimmed before parsing, so values with spaces around them
                    // are still accepted.
                    Point startPoint = new Point(Convert.ToInt32(startNode.Attributes["x"].Value.Trim()), Convert.ToInt32(startNode.Attributes["y"].Value.Trim()));
                    XmlNode middleNode = node.SelectSingleNode("./middlepoint");
                    Point middlePoint = new Point(Convert.ToInt32(middleNode.Attributes["x"].Value.Trim()), Convert.ToInt32(middleNode.Attributes["y"].Value.Trim()));
                    XmlNode endNode = node.SelectSingleNode("./endpoint");
                    Point endPoint = new Point(Convert.ToInt32(endNode.Attributes["x"].Value.Trim()), Convert.ToInt32(endNode.Attributes["y"].Value.Trim()));
                    string lineId = node.Attributes["id"].Value;
                    // For a line that already exists, only its three points change. Its LineType
                    // and table views stay as they were when it was created.
                    LineControl.Line line = GetLine(lineId);
                    if (line == null)
                    {
                        line = new LineControl.Line(pview, cview, startPoint, middlePoint, endPoint);
                        line.LineType = Convert.ToInt32(node.Attributes["type"].Value.Trim());
                        lines.Add(line);
                        line.Paint += new PaintEventHandler(line_Paint);
                        line.DoubleClick += new EventHandler(line_DoubleClick);
                        line.OnDelete += new LineControl.Line.DeleteEvent(line_OnDelete);
                        line.OnEditEvent += new LineControl.Line.EditEvent(line_OnEditEvent);
                    }
                    else
                    {
                        line.StartPoint = startPoint;
                        line.EndPoint = endPoint;
                        line.MiddlePoint = middlePoint;
                    }
                    // Every line spans the whole ERPanel from (0,0), so its points are canvas
                    // coordinates and it can draw anywhere on the diagram.
                    line.Id = node.Attributes["id"].Value;
                    line.Parent = ERPanel;
                    line.Top = 0;
                    line.Left = 0;
                    line.Width = ERPanel.Width;
                    line.Height = ERPanel.Height;
                    line.Visible = true;
                    // Refresh repaints the line, and its Paint event runs line_Paint, which writes
                    // the points back into the region XML.
                    line.Refresh();
                }
            }
        }
        /// <summary>
        /// Asks for OK/Cancel confirmation before the controller deletes the data source. The
        /// canvas is not changed here.
        /// </summary>
        private void tv_OnDelete(string id)
        {
            if (MessageBox.Show("确定要删除吗？", "提示信息", MessageBoxButtons.OKCancel) != DialogResult.OK) return;
            modelControl.DeleteDataSource(id);
        }
        /// <summary>
        /// Unlike tv_OnDelete, no confirmation is asked before the relation is deleted.
        /// </summary>
        private void line_OnDelete(string id)
        {
            modelControl.DeleteRelation(id);
        }
        private void tv_OnFieldMove(string dsid, object field)
        {
            modelControl.MoveField(dsid, field);
        }
        private void tv_OnFieldDoubleClick(string dsid, object tag)
        {
            modelControl.EditDataSourceAttribute(dsid, tag);
        }
        /// <summary>
        /// The field must be a DataModel.Attribute, or the cast throws InvalidCastException. The
        /// new caption goes straight onto that object.
        /// </summary>
        private void tv_OnFieldCaptionChanged(string dsid, object field, string caption)
        {
            ((DataModel.Attribute)field).Caption = caption;
        }
        /// <summary>
        /// Sends the edited table caption to the model under the view's Id.
        /// </summary>
        private void tv_TextChanged(object sender, EventArgs e)
        {
            model.SetDataSourceCaption(((TableView)sender).Id, ((TableView)sender).Text);
        }
        /// <summary>
        /// Removes the data source from the open region in the model, deletes its RDataSource_
        /// nodes under that region's tree node, then redraws the canvas.
        /// </summary>
        private void tv_OnDeleteFieldClick(string id)
        {
            model.RemoveDataSourceFromRegion(currentDataBaseId, currentRegionId, id);
            // Searching the subtree by Name walks from the database node to the region node to its
            // region data source nodes.
            TreeNode[] tarr = modelTree.Nodes.Find(BASE + currentDataBaseId, true);
            foreach (TreeNode bn in tarr)
            {
                TreeNode[] arr = bn.Nodes.Find("Region_" + currentRegionId, true);
                foreach (TreeNode rn in arr)
                {
                    TreeNode[] array = rn.Nodes.Find("RDataSource_" + id, true);
                    foreach (TreeNode node in array)
                    {
                        // RDataSource_ nodes are added directly under the region node, so removing
                        // them from rn.Nodes reaches them.
                        rn.Nodes.Remove(node);
                    }
                }
            }
            ShowRegion(currentDataBaseId, currentRegionId);
        }
        private void line_DoubleClick(object sender, EventArgs e)
        {
            modelControl.EditRelation(((LineControl.Line)sender).Id);
        }
        /// <summary>
        /// On every repaint, the line's start, middle and end points are written into the matching
        /// relation element of the open region. That is how moving a line's points is stored. A
        /// relation with no element there leaves node null, and the next call throws.
        /// </summary>
        private void line_Paint(object sender, PaintEventArgs e)
        {
            LineControl.Line line = (LineControl.Line)sender;
            XmlDocument doc = modelControl.GetRegionInfo(currentDataBaseId, currentRegionId);
            XmlElement root = doc.DocumentElement;
            XmlNode node = root.SelectSingleNode("/region/relation[@id='" + line.Id + "']");
            XmlNode startNode = node.SelectSingleNode("./startpoint");
            XmlNode middleNode = node.SelectSingleNode("./middlepoint");
            XmlNode endNode = node.SelectSingleNode("./endpoint");
            startNode.Attributes["x"].Value = line.StartPoint.X.ToString();
            startNode.Attributes["y"].Value = line.StartPoint.Y.ToString();
            middleNode.Attributes["x"].Value = line.MiddlePoint.X.ToString();
            middleNode.Attributes["y"].Value = line.MiddlePoint.Y.ToString();
            endNode.Attributes["x"].Value = line.EndPoint.X.ToString();
            endNode.Attributes["y"].Value = line.EndPoint.Y.ToString();
        }
        /// <summary>
        /// Writes the table view's top, left, width and height into its datasource element in the
        /// open region's XML. Both Move and Resize arrive here.
        /// </summary>
        private void tv_Move(object sender, EventArgs e)
        {
            TableView tv = (TableView)sender;
            XmlDocument doc = modelControl.GetRegionInfo(currentDataBaseId, currentRegionId);
            XmlElement root = doc.DocumentElement;
            XmlNode node = root.SelectSingleNode("/region/datasource[@id='" + tv.Id + "']");
            node.Attributes["top"].Value = tv.Top.ToString();
            node.Attributes["left"].Value = tv.Left.ToString();
            node.Attributes["width"].Value = tv.Width.ToString();
            node.Attributes["height"].Value = tv.Height.ToString();
        }
        /// <summary>
        /// A two-click state machine. The first click while onCreateRelation is set picks the
        /// parent, and a click on a different view picks the child and creates the relation.
        /// Clicking the parent again keeps waiting for a child, and clicks outside the mode do
        /// nothing.
        /// </summary>
        private void tv_Click(object sender, EventArgs e)
        {
            if (onCreateRelation)
            {
                if (ptv == null)
                    ptv = (TableView)sender;
                else if (sender != ptv)
                {
                    ctv = (TableView)sender;
                    // No line is built here. md_OnRelationAdded redraws the region when the model
                    // reports a new relation.
                    model.CreateRelation(ptv.Id, ctv.Id, createLineType);
                    ptv.Fresh(null);
                    ctv.Fresh(null);
                    // Both picks and the mode are reset, so each relation needs a toolbar click
                    // first.
                    ptv = null;
                    ctv = null;
                    onCreateRelation = false;
                }
            }
        }
        /// <summary>
        /// Builds only the controls. model and modelControl stay null, no model events are
        /// subscribed and init is not run.
        /// </summary>
        public ModelView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Keeps the model and controller, builds the tree skeleton, then subscribes the add,
        /// modify and remove events of the model that drive every later tree and canvas update.
        /// </summary>
        public ModelView(IDataModel md, IModelViewControl mc)
        {
            InitializeComponent();
            model = md;
            modelControl = mc;
            toolStrip1.BackColor = System.Drawing.Color.FromArgb(247, 245, 241);
            toolStrip2.BackColor = System.Drawing.Color.FromArgb(247, 245, 241);
            // init runs before any subscription, so the DataBases and Relations nodes exist before
            // any add event looks them up with Find and indexes [0].
            init();
            md.OnDataBaseAdded += new AddDataBaseEvent(md_OnDataBaseAdded);
            
            md.OnRegionAdded += new AddRegionEvent(md_OnRegionAdded);
            md.OnDataSourceAdded += new AddDataSouceEvent(md_OnDataSourceAdded);
            md.OnDataSourceAddedToRegion += new AddDataSourceToRegion(md_OnDataSourceAddedToRegion);
            md.OnDataSourceAddedAttribute += new AddAttributeToDataSource(md_OnDataSourceAddedAttribute);
            md.OnRelationAdded += new AddRelationEvent(md_OnRelationAdded);
            //修改事件
            md.OnDataBaseModified += new DataBaseModifiedEvent(md_OnDataBaseModified);
            md.OnRegionModified += new RegionModifiedEvent(md_OnRegionModified);
            md.OnDataSourceModified += new DataSourceModifiedEvent(md_OnDataSourceModified);
            md.OnRelationModified += new RelationModifiedEvent(md_OnRelationModified);
            //对象删除事件
            md.OnRemoveDataSourceFromRegion += new RemoveDataSourceFromRegionEvent(md_OnRemoveDataSourceFromRegion);
            md.OnRemoveRelationFromRegion += new RemoveRelationFromRegionEvent(md_OnRemoveRelationFromRegion);
        }

        /// <summary>
        /// A removed relation only affects the canvas, and only when it belongs to the open region.
        /// </summary>
        void md_OnRemoveRelationFromRegion(string dbid, string rgid, string rid)
        {
            if (currentRegionId == rgid && currentDataBaseId == dbid)
            {
                ShowRegion(currentDataBaseId, currentRegionId);
            }
        }

        /// <summary>
        /// Removes the data source's RDataSource_ nodes under the given database and region. It
        /// redraws only if that region is the one open.
        /// </summary>
        void md_OnRemoveDataSourceFromRegion(string dbid, string rgid, string dsid)
        {
            TreeNode[] tarr = modelTree.Nodes.Find(BASE + dbid, true);
            foreach (TreeNode bn in tarr)
            {
                TreeNode[] arr = bn.Nodes.Find("Region_" + rgid,true);
                foreach (TreeNode rn in arr)
                {
                    TreeNode[] array = rn.Nodes.Find("RDataSource_" + dsid, true);
                    foreach (TreeNode node in array)
                    {
                        rn.Nodes.Remove(node);
                    }
                }
            }
            if (currentRegionId == rgid && currentDataBaseId == dbid)
            {
                ShowRegion(currentDataBaseId, currentRegionId);
            }
        }

        /// <summary>
        /// modifyType 0 removes every Relation_ node with that id. Any other value changes nothing
        /// here.
        /// </summary>
        void md_OnRelationModified(string rid, int modifyType)
        {
            if (modifyType == 0)
            {
                TreeNode[] arr = modelTree.Nodes.Find("Relation_" + rid, true);
                foreach (TreeNode node in arr)
                {
                    node.Remove();
                }
            }
        }

        /// <summary>
        /// modifyType 0 removes the DataSource_ nodes. Find matches whole names, so region nodes
        /// named RDataSource_ with the same id are not removed.
        /// </summary>
        void md_OnDataSourceModified(string dsid, int modifyType)
        {
            if (modifyType == 0)
            {
                TreeNode[] arr = modelTree.Nodes.Find("DataSource_" + dsid, true);
                foreach (TreeNode node in arr)
                {
                    node.Remove();
                }
            }
        }

        /// <summary>
        /// For modifyType 0 this removes the first matching region node under each database node.
        /// If that region is open, it also clears both ids and every child of ERPanel. Other values
        /// fall through to the caption path below.
        /// </summary>
        void md_OnRegionModified(string dbid, string rgid, int modifyType)
        {
            if (modifyType == 0)
            {
                TreeNode[] tarr = modelTree.Nodes.Find(BASE + dbid, true);
                foreach (TreeNode bn in tarr)
                {
                    TreeNode[] arr = bn.Nodes.Find("Region_" + rgid, true);
                    foreach (TreeNode node1 in arr)
                    {
                        node1.Remove();
                        break;
                    }
                }
                if (currentRegionId == rgid && currentDataBaseId == dbid)
                {
                    currentDataBaseId = "";
                    currentRegionId = "";
                    ERPanel.Controls.Clear();
                }
                return;
            }
            // Only the first database match and the first region under it are handled, because of
            // the two breaks. For modifyType 1 the region caption is read again from the model.
            TreeNode[] r = modelTree.Nodes.Find(BASE + dbid.Trim(), true);
            foreach (TreeNode n2 in r)
            {
                TreeNode[] arr = n2.Nodes.Find("Region_" + rgid, true);
                foreach (TreeNode node2 in arr)
                {
                    if (modifyType == 1)
                        node2.Text = model.GetRegionCaption(dbid, rgid);
                    else if (modifyType == 0)
                        node2.Remove();
                    break;
                }
                break;
            }

        }

        /// <summary>
        /// modifyType 0 removes the first matching database node and returns. modifyType 1 re-reads
        /// the caption for each matching node.
        /// </summary>
        void md_OnDataBaseModified(string id, int modifyType)
        {
            if (modifyType == 0)
            {
                TreeNode[] narr = modelTree.Nodes.Find(BASE + id, true);
                foreach (TreeNode n in narr)
                {
                    n.Remove();
                    return;
                }
            }
            TreeNode[] arr = modelTree.Nodes.Find(BASE + id.Trim(), true);
            foreach (TreeNode node in arr)
            {
                if (modifyType == 1)
                    node.Text = model.GetDataBaseCaption(id);
                else if (modifyType == 0)
                    node.Remove();
            }
        }
        /// <summary>
        /// Linear search that compares trimmed ids and returns the first match, or null when no
        /// view has that id. A null id throws.
        /// </summary>
        public TableView GetTableView(string id)
        {
            foreach (TableView tv in tableViews)
            {
                if (tv.Id.Trim() == id.Trim())
                {
                    return tv;
                }
            }
            return null;
        }
        /// <summary>
        /// Same trimmed, first-match search over lines, returning null when no line has that id.
        /// </summary>
        public LineControl.Line GetLine(string id)
        {
            foreach (LineControl.Line line in lines)
            {
                if (line.Id.Trim() == id.Trim())
                {
                    return line;
                }
            }
            return null;
        }
        /// <summary>
        /// Picks the end points from the layout. If the parent ends left of the child, the line
        /// runs from the parent's right edge to the child's left edge, each at mid-height.
        /// Otherwise it runs from below the parent to above the child. Example: parent 10–110 ×
        /// 20–80 and child 200–300 × 40–100 give start (112,50), middle (155,60) and end (198,70).
        /// </summary>
        public void CreateLine(string id, TableView ptv, TableView ctv)
        {
            LineControl.Line line;
            if (ptv.Right < ctv.Left)
                line = new LineControl.Line(ptv, ctv, new Point(ptv.Right + 2, (ptv.Bottom + ptv.Top) / 2), new Point((ptv.Right + ctv.Left) / 2, (ptv.Top + ctv.Bottom) / 2), new Point(ctv.Left - 2, (ctv.Top + ctv.Bottom) / 2));
            else
                line = new LineControl.Line(ptv, ctv, new Point((ptv.Left + ptv.Right) / 2, ptv.Bottom + 2), new Point((ptv.Right + ctv.Left) / 2, (ptv.Top + ctv.Bottom) / 2), new Point((ctv.Right + ctv.Left) / 2, ctv.Top - 2));
            line.Id = id;
            line.Parent = ERPanel;
            line.Top = 0;
            line.Left = 0;
            line.Width = ERPanel.Width;
            line.Height = ERPanel.Height;
            line.Visible = true;
            line.OnEditEvent += new LineControl.Line.EditEvent(line_OnEditEvent);
        }
        private void line_OnEditEvent(string id)
        {
            modelControl.EditRelation(id);
        }
        /// <summary>
        /// The new relation's node goes under the Relations folder built by init, which must exist
        /// because arr[0] is indexed. ShowRegion then redraws the open region, and it returns at
        /// once when none is open.
        /// </summary>
        void md_OnRelationAdded(string id)
        {
            TreeNode tn = new TreeNode();
            tn.Name = "Relation_" + id.Trim();
            tn.Text = model.GetRelationName(id);
            tn.ImageIndex = 3;
            tn.SelectedImageIndex = 3;
            TreeNode[] arr = modelTree.Nodes.Find("Relations", true);
            arr[0].Nodes.Add(tn);
            ShowRegion(currentDataBaseId, currentRegionId);
        }
        /// <summary>
        /// Compares ids exactly, without the Trim that GetTableView applies, and refreshes every
        /// matching view's caption and field list.
        /// </summary>
        void md_OnDataSourceAddedAttribute(string dataSourceId, string attributeId)
        {
            foreach (TableView tv in tableViews)
            {
                if (tv.Id == dataSourceId)
                {
                    tv.Text = model.GetDataSourceCaption(dataSourceId);
                    ArrayList arr = modelControl.GetDataSourceAttributes(dataSourceId);
                    tv.Fresh(arr);
                }
            }
        }
        /// <summary>
        /// Reloads the caption into each DataSource_ and RDataSource_ node with this id, and into
        /// the canvas view if one exists. It then refills the view's fields from the controller.
        /// </summary>
        public void RefreshDataSource(string id)
        {
            TreeNode[] tarr = modelTree.Nodes.Find("DataSource_" + id.Trim(), true);
            foreach (TreeNode tn in tarr)
            {
                tn.Text = model.GetDataSourceCaption(id);
            }
            TreeNode[] rarr = modelTree.Nodes.Find("RDataSource_" + id.Trim(), true);
            foreach (TreeNode tn in rarr)
            {
                tn.Text = model.GetDataSourceCaption(id);
            }
            TableView tv = GetTableView(id);
            if (tv != null)
            {
                tv.Text = model.GetDataSourceCaption(id);
                ArrayList arr = modelControl.GetDataSourceAttributes(id);
                tv.Fresh(arr);
            }
        }
        /// <summary>
        /// Adds a region data source node. Its icon depends on whether the model object's exact
        /// type is ViewDataSource. The database and region nodes must already exist, or the [0]
        /// indexing throws.
        /// </summary>
        void md_OnDataSourceAddedToRegion(string dbid, string regionid, string dataSourceid)
        {
            TreeNode tn = new TreeNode();
            tn.Name = "RDataSource_" + dataSourceid.Trim();
            tn.Text = model.GetDataSourceCaption(dataSourceid);
            if (model.GetDataSource(dataSourceid).GetType() == typeof(ViewDataSource))
            {
                tn.ImageIndex = 6;
                tn.SelectedImageIndex = 6;
            }
            else
            {
                tn.ImageIndex = 5;
                tn.SelectedImageIndex = 5;
            }
            TreeNode[] b = modelTree.Nodes.Find(BASE + dbid.Trim(), true);
            TreeNode[] arr = b[0].Nodes.Find("Region_" + regionid.Trim(), true);
            arr[0].Nodes.Add(tn);
            // The new node is always added to the tree, but the canvas is redrawn only when the
            // region is the one open.
            if (regionid == CurrentRegionId && dbid == currentDataBaseId)
            {
                ShowRegion(dbid, regionid);
            }
        }
        private void tv_OnEditDataSourceClick(string id)
        {
            modelControl.EditDataSource(id);
        }
        private void tv_OnAddFieldClick(string id)
        {
            modelControl.CreateAttribute(id);
        }
        /// <summary>
        /// dataSourceType picks the folder under the database node: 0 goes to DataSources, 3 to
        /// Views, 1 to SPs and 2 to SQLs. Any other value adds no node.
        /// </summary>
        void md_OnDataSourceAdded(string dbid, string dataSourceID, int dataSourceType)
        {
            if (dataSourceType == 0)
            {
                TreeNode tn = new TreeNode();
                tn.Name = "DataSource_" + dataSourceID.Trim();
                tn.Text = model.GetDataSourceCaption(dataSourceID);
                tn.ImageIndex = 5;
                tn.SelectedImageIndex = 5;
                TreeNode[] tarr = modelTree.Nodes.Find(BASE + dbid.Trim(), true);
                // The folder nodes are the children created in md_OnDataBaseAdded. A database node
                // missing from the tree makes tarr[0] throw.
                TreeNode[] arr = tarr[0].Nodes.Find("DataSources", true);
                arr[0].Nodes.Add(tn);
            }
            else if (dataSourceType == 3)
            {
                TreeNode tn = new TreeNode();
                tn.Name = "DataSource_" + dataSourceID.Trim();
                tn.Text = model.GetDataSourceCaption(dataSourceID);
                tn.ImageIndex = 6;
                tn.SelectedImageIndex = 6;
                TreeNode[] tarr = modelTree.Nodes.Find(BASE + dbid.Trim(), true);
                TreeNode[] arr = tarr[0].Nodes.Find("Views", true);
                arr[0].Nodes.Add(tn);
            }
            else if (dataSourceType == 1)
            {
                TreeNode tn = new TreeNode();
                tn.Name = "DataSource_" + dataSourceID.Trim();
                tn.Text = model.GetDataSourceCaption(dataSourceID);
                tn.ImageIndex = 8;
                tn.SelectedImageIndex = 8;
                TreeNode[] tarr = modelTree.Nodes.Find(BASE + dbid.Trim(), true);
                TreeNode[] arr = tarr[0].Nodes.Find("SPs", true);
                arr[0].Nodes.Add(tn);
            }
            else if (dataSourceType == 2)
            {
                TreeNode tn = new TreeNode();
                tn.Name = "DataSource_" + dataSourceID.Trim();
                tn.Text = model.GetDataSourceCaption(dataSourceID);
                tn.ImageIndex = 7;
                tn.SelectedImageIndex = 7;
                TreeNode[] tarr = modelTree.Nodes.Find(BASE + dbid.Trim(), true);
                TreeNode[] arr = tarr[0].Nodes.Find("SQLs", true);
                arr[0].Nodes.Add(tn);
            }
        }
        /// <summary>
        /// Region nodes go directly under the database node, next to its four folder nodes. Region
        /// handlers rely on that and take the database id from the region node's Parent.
        /// </summary>
        void md_OnRegionAdded(string dbId, string regionId)
        {
            TreeNode tn = new TreeNode();
            tn.Name = "Region_" + regionId;
            tn.Text = model.GetRegionCaption(dbId, regionId);
            tn.ImageIndex = 4;
            tn.SelectedImageIndex = 4;
            TreeNode[] arr = modelTree.Nodes.Find(BASE + dbId.Trim(), true);
            arr[0].Nodes.Add(tn);
        }

        /// <summary>
        /// Resets the tree to the root with its DataBases and Relations folders, empties the canvas
        /// and clears both ids. The constructor and the open button both call it before the model
        /// is loaded.
        /// </summary>
        public void init()
        {
            modelTree.Nodes.Clear();
            TreeNode tn = new TreeNode("数据对象模型");
            tn.Name = "DataModel";
            tn.ImageIndex = 0;
            tn.SelectedImageIndex = 0;
            // These two Names are fixed keys: md_OnDataBaseAdded and md_OnRelationAdded find their
            // parent folders by them.
            TreeNode node = tn.Nodes.Add("DataBases", "数据库");
            node.ImageIndex = 1;
            node.SelectedImageIndex = 1;
            node = tn.Nodes.Add("Relations", "数据源关系");
            node.ImageIndex = 2;
            node.SelectedImageIndex = 2;
            modelTree.Nodes.Add(tn);
            ERPanel.Controls.Clear();
            currentDataBaseId = "";
            currentRegionId = "";
        }
        /// <summary>
        /// Builds a database node with four folder children, whose Names DataSources, Views, SPs
        /// and SQLs are matched by the create and menu handlers.
        /// </summary>
        void md_OnDataBaseAdded(string dataBaseID)
        {
            TreeNode tn = new TreeNode();
            tn.Name = BASE + dataBaseID;
            tn.Text = model.GetDataBaseCaption(dataBaseID);
            tn.ImageIndex = 1;
            tn.SelectedImageIndex = 1;
            TreeNode node = tn.Nodes.Add("DataSources", "表");
            node.ImageIndex = 5;
            node.SelectedImageIndex = 5;
            node = tn.Nodes.Add("Views", "视图");
            node.ImageIndex = 6;
            node.SelectedImageIndex = 6;
            node = tn.Nodes.Add("SPs", "存储过程");
            node.ImageIndex = 8;
            node.SelectedImageIndex = 8;
            node = tn.Nodes.Add("SQLs", "SQL");
            node.ImageIndex = 7;
            node.SelectedImageIndex = 7;
            TreeNode[] arr = modelTree.Nodes.Find("DataBases", true);
            arr[0].Nodes.Add(tn);
        }
        /// <summary>
        /// Renames every Relation_ node with the given id. An unknown id changes nothing.
        /// </summary>
        public void SetRelationName(string id, string name)
        {
            TreeNode[] arr = modelTree.Nodes.Find("Relation_" + id, true);
            if (arr.Length > 0)
            {
                foreach (TreeNode tn in arr)
                {
                    tn.Text = name;
                }
            }
        }

        private void 数据库ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            modelControl.CreateDataBase();
        }
        private void toolStripButton1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Region and data source creation are enabled only when the selected node's name contains
        /// "DataBase_". Folder names such as "DataBases" lack the underscore and do not match.
        /// </summary>
        private void toolStripDropDownButton1_DropDownOpened(object sender, EventArgs e)
        {
            if (modelTree.SelectedNode == null)
            {
                AddRegionMenuItem.Enabled = false;
                CreateDataSourceMenuItem.Enabled = false;
            }
            else
            {
                if (modelTree.SelectedNode.Name.Contains(BASE))
                {
                    AddRegionMenuItem.Enabled = true;
                    CreateDataSourceMenuItem.Enabled = true;
                }
                else
                {
                    AddRegionMenuItem.Enabled = false;
                    CreateDataSourceMenuItem.Enabled = false;
                }

            }
        }
        /// <summary>
        /// Relies on DropDownOpened having enabled this item only for a database node. For example,
        /// "DataBase_db1" becomes "db1".
        /// </summary>
        private void AddRegionMenuItem_Click(object sender, EventArgs e)
        {
            string dbid = modelTree.SelectedNode.Name.Trim();
            dbid = dbid.Substring(BASE.Length);
            modelControl.CreateRegion(dbid);
        }

        private void 表ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            表ToolStripMenuItem1_Click(sender, e);
        }
        /// <summary>
        /// Works out the database from the selection. The DataSources folder uses its parent, a
        /// DataSource_ node uses its grandparent (item, folder, database), and a database node uses
        /// itself. A region node uses its parent and also passes the region id.
        /// </summary>
        private void 表ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            string name = modelTree.SelectedNode.Name.Trim();
            if (name.Trim() == "DataSources")
            {
                name = modelTree.SelectedNode.Parent.Name.Trim();
                name = name.Substring(BASE.Length);
                modelControl.CreateTable(name);
            }
            else if (name.Trim().Contains("DataSource_") && !name.Trim().Contains("RDataSource_"))
            {
                name = modelTree.SelectedNode.Parent.Parent.Name.Trim();
                name = name.Substring(BASE.Length);
                modelControl.CreateTable(name);
            }
            else if (name.Trim().Contains(BASE))
            {
                name = name.Substring(BASE.Length);
                modelControl.CreateTable(name);
            }
            else if (name.Trim().Contains("Region_"))
            {
                // Strips the 7-character "Region_" prefix, so "Region_r1" gives "r1".
                string regionid = name.Substring(7);
                name = modelTree.SelectedNode.Parent.Name.Trim();
                name = name.Substring(BASE.Length);
                modelControl.CreateTable(name, regionid);
            }
        }
        /// <summary>
        /// Enables each menu item by the kind of node selected. With nothing selected the whole
        /// menu is disabled.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (modelTree.SelectedNode == null)
            {
                contextMenuStrip1.Enabled = false;
                return;
            }
            contextMenuStrip1.Enabled = true;
            String name = modelTree.SelectedNode.Name.Trim();
            try
            {
                // Copy ID gets the text after the first underscore, so "DataBase_db1" gives "db1".
                // A folder name has no underscore, so IndexOf returns -1 and the whole name is
                // kept.
                CopyID.ToolTipText = name.Substring(name.IndexOf("_") + 1);
            }
            catch (System.Exception)
            { }
            // Prefixed kinds are tested before folder names. "Relations", "DataSources" and
            // "DataBases" lack the underscore, so the prefix branches do not take them.
            if (name.Trim().Contains("Relation_"))
            {
                新建ToolStripMenuItem.Enabled = true;
                数据库ToolStripMenuItem.Enabled = true;
                数据源ToolStripMenuItem.Enabled = false;
                表ToolStripMenuItem1.Enabled = false;
                视图ToolStripMenuItem2.Enabled = false;
                sQLToolStripMenuItem3.Enabled = false;
                存储过程ToolStripMenuItem2.Enabled = false;
                区域ToolStripMenuItem2.Enabled = false;
                删除ToolStripMenuItem.Enabled = true;
                属性ToolStripMenuItem.Enabled = true;
                eR图ToolStripMenuItem.Enabled = false;
            }
            else if (name.Trim().Contains("DataSource_") && !name.Trim().Contains("RDataSource_"))
            {
                新建ToolStripMenuItem.Enabled = true;
                数据库ToolStripMenuItem.Enabled = true;
                数据源ToolStripMenuItem.Enabled = true;
                表ToolStripMenuItem1.Enabled = false;
                视图ToolStripMenuItem2.Enabled = false;
                sQLToolStripMenuItem3.Enabled = false;
                存储过程ToolStripMenuItem2.Enabled = false;
                // For a data source node, only the create item for its own folder's kind is
                // enabled.
                if (modelTree.SelectedNode.Parent.Name == "DataSources")
                    表ToolStripMenuItem1.Enabled = true;
                else if (modelTree.SelectedNode.Parent.Name == "Views")
                    视图ToolStripMenuItem2.Enabled = true;
                else if (modelTree.SelectedNode.Parent.Name == "SQLs")
                    sQLToolStripMenuItem3.Enabled = true;
                else if (modelTree.SelectedNode.Parent.Name == "SPs")
                    存储过程ToolStripMenuItem2.Enabled = true;
                区域ToolStripMenuItem2.Enabled = false;
                删除ToolStripMenuItem.Enabled = true;
                属性ToolStripMenuItem.Enabled = true;
                eR图ToolStripMenuItem.Enabled = false;
            }
            else if (name.Trim().Contains(BASE))
            {
                新建ToolStripMenuItem.Enabled = true;
                数据库ToolStripMenuItem.Enabled = true;
                数据源ToolStripMenuItem.Enabled = true;
                表ToolStripMenuItem1.Enabled = true;
                视图ToolStripMenuItem2.Enabled = true;
                sQLToolStripMenuItem3.Enabled = true;
                存储过程ToolStripMenuItem2.Enabled = true;
                区域ToolStripMenuItem2.Enabled = true;
                删除ToolStripMenuItem.Enabled = true;
                属性ToolStripMenuItem.Enabled = true;
                eR图ToolStripMenuItem.Enabled = false;
            }
            else if (name.Trim().Contains("Region_"))
            {
                新建ToolStripMenuItem.Enabled = true;
                数据库ToolStripMenuItem.Enabled = true;
                数据源ToolStripMenuItem.Enabled = true;
                表ToolStripMenuItem1.Enabled = true;
                视图ToolStripMenuItem2.Enabled = true;
                sQLToolStripMenuItem3.Enabled = false;
                存储过程ToolStripMenuItem2.Enabled = false;
                区域ToolStripMenuItem2.Enabled = false;
                删除ToolStripMenuItem.Enabled = true;
                属性ToolStripMenuItem.Enabled = true;
                eR图ToolStripMenuItem.Enabled = true;
            }
            else if (name.Trim().Contains("DataModel"))
            {
                新建ToolStripMenuItem.Enabled = true;
                数据库ToolStripMenuItem.Enabled = true;
                数据源ToolStripMenuItem.Enabled = false;
                表ToolStripMenuItem1.Enabled = false;
                视图ToolStripMenuItem2.Enabled = false;
                sQLToolStripMenuItem3.Enabled = false;
                存储过程ToolStripMenuItem2.Enabled = false;
                区域ToolStripMenuItem2.Enabled = false;
                删除ToolStripMenuItem.Enabled = false;
                属性ToolStripMenuItem.Enabled = false;
                eR图ToolStripMenuItem.Enabled = false;
            }
            else if (name.Trim().Contains("Relations"))
            {
                新建ToolStripMenuItem.Enabled = true;
                数据库ToolStripMenuItem.Enabled = true;
                数据源ToolStripMenuItem.Enabled = false;
                表ToolStripMenuItem1.Enabled = false;
                视图ToolStripMenuItem2.Enabled = false;
                sQLToolStripMenuItem3.Enabled = false;
                存储过程ToolStripMenuItem2.Enabled = false;
                区域ToolStripMenuItem2.Enabled = false;
                删除ToolStripMenuItem.Enabled = false;
                属性ToolStripMenuItem.Enabled = false;
                eR图ToolStripMenuItem.Enabled = false;
            }
            else if (name.Trim().Contains("DataBases"))
            {
                新建ToolStripMenuItem.Enabled = true;
                数据库ToolStripMenuItem.Enabled = true;
                数据源ToolStripMenuItem.Enabled = false;
                表ToolStripMenuItem1.Enabled = false;
                视图ToolStripMenuItem2.Enabled = false;
                sQLToolStripMenuItem3.Enabled = false;
                存储过程ToolStripMenuItem2.Enabled = false;
                区域ToolStripMenuItem2.Enabled = false;
                删除ToolStripMenuItem.Enabled = false;
                属性ToolStripMenuItem.Enabled = false;
                eR图ToolStripMenuItem.Enabled = false;
            }
            else if (name.Trim().Contains("DataSources"))
            {
                新建ToolStripMenuItem.Enabled = true;
                数据库ToolStripMenuItem.Enabled = true;
                数据源ToolStripMenuItem.Enabled = true;
                表ToolStripMenuItem1.Enabled = true;
                视图ToolStripMenuItem2.Enabled = false;
                sQLToolStripMenuItem3.Enabled = false;
                存储过程ToolStripMenuItem2.Enabled = false;
                区域ToolStripMenuItem2.Enabled = false;
                删除ToolStripMenuItem.Enabled = false;
                属性ToolStripMenuItem.Enabled = false;
                eR图ToolStripMenuItem.Enabled = false;
            }
            else if (name.Trim().Contains("SQLs"))
            {
                新建ToolStripMenuItem.Enabled = true;
                数据库ToolStripMenuItem.Enabled = true;
                数据源ToolStripMenuItem.Enabled = true;
                表ToolStripMenuItem1.Enabled = false;
                视图ToolStripMenuItem2.Enabled = false;
                sQLToolStripMenuItem3.Enabled = true;
                存储过程ToolStripMenuItem2.Enabled = false;
                区域ToolStripMenuItem2.Enabled = false;
                删除ToolStripMenuItem.Enabled = false;
                属性ToolStripMenuItem.Enabled = false;
                eR图ToolStripMenuItem.Enabled = false;
            }
            else if (name.Trim().Contains("Views"))
            {
                新建ToolStripMenuItem.Enabled = true;
                数据库ToolStripMenuItem.Enabled = true;
                数据源ToolStripMenuItem.Enabled = true;
                表ToolStripMenuItem1.Enabled = false;
                视图ToolStripMenuItem2.Enabled = true;
                sQLToolStripMenuItem3.Enabled = false;
                存储过程ToolStripMenuItem2.Enabled = false;
                区域ToolStripMenuItem2.Enabled = false;
                删除ToolStripMenuItem.Enabled = false;
                属性ToolStripMenuItem.Enabled = false;
                eR图ToolStripMenuItem.Enabled = false;
            }
            else if (name.Trim().Contains("SPs"))
            {
                新建ToolStripMenuItem.Enabled = true;
                数据库ToolStripMenuItem.Enabled = true;
                数据源ToolStripMenuItem.Enabled = true;
                表ToolStripMenuItem1.Enabled = false;
                视图ToolStripMenuItem2.Enabled = false;
                sQLToolStripMenuItem3.Enabled = false;
                存储过程ToolStripMenuItem2.Enabled = true;
                区域ToolStripMenuItem2.Enabled = false;
                删除ToolStripMenuItem.Enabled = false;
                属性ToolStripMenuItem.Enabled = false;
                eR图ToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Opens a region's diagram. Nothing happens if it is already open, and otherwise both ids
        /// are set and the canvas is rebuilt.
        /// </summary>
        private void eR图ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string name = modelTree.SelectedNode.Name.Trim();
            if (name.Trim().Contains("Region_"))
            {
                string dbid = modelTree.SelectedNode.Parent.Name.Trim();
                dbid = dbid.Substring(BASE.Length);
                // Strips "Region_" (7 characters) to leave the region id.
                name = name.Substring(7);
                if ((dbid == currentDataBaseId) && (name == currentRegionId))
                    return;
                CurrentDataBaseId = dbid;
                CurrentRegionId = name;
                ShowRegion(currentDataBaseId, currentRegionId);
            }
        }
        /// <summary>
        /// Picks the controller call from the node prefix. For a region node, the properties item
        /// sends the database and region ids to AddDataSourceToRegion instead of an edit.
        /// </summary>
        private void 属性ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string name = modelTree.SelectedNode.Name.Trim();
            if (name.Trim().Contains("Relation_"))
            {
                // "Relation_" is 9 characters long, so Substring(BASE.Length) leaves the id.
                modelControl.EditRelation(name.Substring(9));
            }
            else if (name.Trim().Contains("DataSource_") && !name.Trim().Contains("RDataSource_"))
            {
                // "DataSource_" is 11 characters, so "DataSource_t1" gives "t1".
                name = name.Substring(11);
                modelControl.EditDataSource(name);
            }
            else if (name.Trim().Contains(BASE))
            {
                name = name.Substring(BASE.Length);
                modelControl.EditDataBase(name);
            }
            else if (name.Trim().Contains("Region_"))
            {
                string rid = name.Substring(7);
                name = modelTree.SelectedNode.Parent.Name.Trim();
                name = name.Substring(BASE.Length);
                modelControl.AddDataSourceToRegion(name, rid);
            }
        }

        private void modelTree_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {

        }
        private void modelTree_ControlAdded(object sender, ControlEventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("fdsa");
        }

        /// <summary>
        /// Creates a table in the open region. With no region open, it does nothing.
        /// </summary>
        private void 表ToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            if (CurrentRegionId != "")
                modelControl.CreateTable(currentDataBaseId, CurrentRegionId);
        }
        /// <summary>
        /// Sets relation mode with type 0. The next two table clicks in tv_Click make the relation.
        /// </summary>
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            onCreateRelation = true;
            createLineType = 0;
        }
        private void 视图ToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            string name = modelTree.SelectedNode.Name.Trim();
            if (name.Trim() == "Views")
            {
                name = modelTree.SelectedNode.Parent.Name.Trim();
                name = name.Substring(BASE.Length);
                modelControl.CreateView(name);
            }
            else if (name.Trim().Contains("DataSource_") && !name.Trim().Contains("RDataSource_"))
            {
                name = modelTree.SelectedNode.Parent.Parent.Name.Trim();
                name = name.Substring(BASE.Length);
                modelControl.CreateView(name);
            }
            else if (name.Trim().Contains(BASE))
            {
                name = name.Substring(BASE.Length);
                modelControl.CreateView(name);
            }
            else if (name.Trim().Contains("Region_"))
            {
                string regionid = name.Substring(7);
                name = modelTree.SelectedNode.Parent.Name.Trim();
                name = name.Substring(BASE.Length);
                modelControl.CreateView(name, regionid);
            }
        }
        private void 存储过程ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            string name = modelTree.SelectedNode.Name.Trim();
            if (name.Trim() == "DataSources")
            {
                name = modelTree.SelectedNode.Parent.Name.Trim();
                name = name.Substring(BASE.Length);
                modelControl.CreateProcedure(name);
            }
            else if (name.Trim().Contains("DataSource_") && !name.Trim().Contains("RDataSource_"))
            {
                name = modelTree.SelectedNode.Parent.Parent.Name.Trim();
                name = name.Substring(BASE.Length);
                modelControl.CreateProcedure(name);
            }
            else if (name.Trim().Contains(BASE))
            {
                name = name.Substring(BASE.Length);
                modelControl.CreateProcedure(name);
            }
            else if (name.Trim().Contains("Region_"))
            {
                string regionid = name.Substring(7);
                name = modelTree.SelectedNode.Parent.Name.Trim();
                name = name.Substring(BASE.Length);
                modelControl.CreateProcedure(name, regionid);
            }
        }

        /// <summary>
        /// Both ids must be set, so a region has to be open before data sources can be added to it.
        /// </summary>
        private void toolStripButton5_Click(object sender, EventArgs e)
        {
            if (currentDataBaseId != "" && currentRegionId != "")
            {
                modelControl.AddDataSourceToRegion(currentDataBaseId, currentRegionId);
            }
        }

        /// <summary>
        /// Empty strings are passed for all three arguments.
        /// </summary>
        private void 数据库ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            modelControl.LoadDataSourceFromDataBase("","","");
        }

        private void toolStripButton6_Click(object sender, EventArgs e)
        {
            modelControl.CompareModels();
        }

        private void toolStripButton7_Click(object sender, EventArgs e)
        {
            modelControl.CreateDataBaseObject();
        }

        private void 数据库ToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            modelControl.CreateDataBase();
        }

        /// <summary>
        /// Only a selected database node leads to a new region. Other selections are ignored.
        /// </summary>
        private void 区域ToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            string dbid = modelTree.SelectedNode.Name.Trim();
            if (dbid.Contains(BASE))
            {
                dbid = dbid.Substring(BASE.Length);
                modelControl.CreateRegion(dbid);
            }

        }

        /// <summary>
        /// Confirmation comes first. The selected node's prefix then decides which delete the
        /// controller receives. "RDataSource_" nodes and folders fall through and do nothing, as
        /// does an empty selection.
        /// </summary>
        private void 删除ToolStripMenuItem_Click(object sender, EventArgs e)
        {

            if (MessageBox.Show("确定要删除吗？", "提示信息", MessageBoxButtons.OKCancel) != DialogResult.OK) return;
            if (modelTree.SelectedNode == null) return;
            string name = modelTree.SelectedNode.Name.Trim();
            if (name.Trim().Contains("Relation_"))
            { 
                // Strips "Relation_" (9 characters), so "Relation_r1" gives "r1".
                name = name.Substring(9);
                modelControl.DeleteRelation(name);
            }
            else if (name.Trim().Contains("DataSource_") && !name.Trim().Contains("RDataSource_"))
            {
                name = name.Substring(11);
                modelControl.DeleteDataSource(name);
            }
            else if (name.Trim().Contains(BASE))
            {
                name = name.Substring(BASE.Length);
                modelControl.DeleteDataBase(name);
            }
            else if (name.Trim().Contains("Region_"))
            {
                string rid = name.Substring(7);
                // A region's database comes from its parent node, the same layout that
                // md_OnRegionAdded builds.
                name = modelTree.SelectedNode.Parent.Name.Trim();
                name = name.Substring(BASE.Length);
                modelControl.DeleteRegion(name, rid);
            }

        }

        /// <summary>
        /// Same relation mode as toolStripButton2, but with line type 1.
        /// </summary>
        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            onCreateRelation = true;
            createLineType = 1;
        }

        /// <summary>
        /// Sets the same mode and type as toolStripButton2. The designer hides this button.
        /// </summary>
        private void toolStripButton4_Click(object sender, EventArgs e)
        {
            onCreateRelation = true;
            createLineType = 0;
        }

        private void sQLToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            if (CurrentRegionId != "")
                modelControl.CreateSQL(currentDataBaseId, CurrentRegionId);
        }

        private void 视图ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CurrentRegionId != "")
                modelControl.CreateView(currentDataBaseId, CurrentRegionId);
        }

        private void 存储过程ToolStripMenuItem1_Click_1(object sender, EventArgs e)
        {
            if (CurrentRegionId != "")
                modelControl.CreateProcedure(currentDataBaseId, CurrentRegionId);
        }

        private void toolStripButton8_Click(object sender, EventArgs e)
        {
            modelControl.SaveModel();
        }

        /// <summary>
        /// The toolbar delete reuses the context menu delete, so it also works on the selected tree
        /// node.
        /// </summary>
        private void toolStripButton9_Click(object sender, EventArgs e)
        {
            删除ToolStripMenuItem_Click(sender, e);
        }
        /// <summary>
        /// Works like the table handler but only for the SQLs folder, a DataSource_ node or a
        /// database node. Region nodes get no SQL branch.
        /// </summary>
        private void sQLToolStripMenuItem3_Click(object sender, EventArgs e)
        {
            string name = modelTree.SelectedNode.Name.Trim();
            if (name.Trim() == "SQLs")
            {
                name = modelTree.SelectedNode.Parent.Name.Trim();
                name = name.Substring(BASE.Length);
                modelControl.CreateSQL(name);
            }
            else if (name.Trim().Contains("DataSource_") && !name.Trim().Contains("RDataSource_"))
            {
                name = modelTree.SelectedNode.Parent.Parent.Name.Trim();
                name = name.Substring(BASE.Length);
                modelControl.CreateSQL(name);
            }
            else if (name.Trim().Contains(BASE))
            {
                name = name.Substring(BASE.Length);
                modelControl.CreateSQL(name);
            }
        }
        /// <summary>
        /// The SPs folder, a DataSource_ node and a database node lead to CreateProcedure. Other
        /// selections do nothing.
        /// </summary>
        private void 存储过程ToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            string name = modelTree.SelectedNode.Name.Trim();
            if (name.Trim() == "SPs")
            {
                name = modelTree.SelectedNode.Parent.Name.Trim();
                name = name.Substring(BASE.Length);
                modelControl.CreateProcedure(name);
            }
            else if (name.Trim().Contains("DataSource_") && !name.Trim().Contains("RDataSource_"))
            {
                name = modelTree.SelectedNode.Parent.Parent.Name.Trim();
                name = name.Substring(BASE.Length);
                modelControl.CreateProcedure(name);
            }
            else if (name.Trim().Contains(BASE))
            {
                name = name.Substring(BASE.Length);
                modelControl.CreateProcedure(name);
            }
        }
        private void toolStripButton12_Click(object sender, EventArgs e)
        {
            modelControl.LoadDataSourceFromDataBase("","","");
        }
        /// <summary>
        /// These three toolbar items forward to the matching context menu handlers, so both act on
        /// the selected tree node.
        /// </summary>
        private void 视图ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            视图ToolStripMenuItem2_Click(sender, e);
        }
        private void sQLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            sQLToolStripMenuItem3_Click(sender, e);
        }
        private void 存储过程ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            存储过程ToolStripMenuItem2_Click(sender, e);
        }

        //ER图拖动
        private void ERPanel_DragEnter(object sender, DragEventArgs e)
        {
            // Every drag over the canvas is offered Move. ERPanel_DragDrop filters what is
            // actually accepted.
            e.Effect = DragDropEffects.Move;
        }
        /// <summary>
        /// Only table and view nodes are accepted, and only when their grandparent is the current
        /// database's node. The drop point is converted from screen to canvas coordinates.
        /// </summary>
        private void ERPanel_DragDrop(object sender, DragEventArgs e)
        {
            // The payload is the TreeNode passed to DoDragDrop in modelTree_MouseMove.
            if (!e.Data.GetDataPresent(typeof(TreeNode))) return;
            TreeNode tn = (TreeNode)e.Data.GetData(typeof(TreeNode));
            // Contains("DataSource_") also matches RDataSource_ nodes, but the parent check keeps
            // only items directly under the DataSources or Views folders.
            if (tn.Name.Contains("DataSource_") && (tn.Parent.Name == "DataSources" || tn.Parent.Name == "Views"))
            {
                // e.X and e.Y are screen coordinates. PointToClient on ERPanel also covers
                // scrolling, because scrolling moves ERPanel inside panel1.
                Point point = ERPanel.PointToClient(new Point(e.X, e.Y));
                // Substring(11) removes "DataSource_", and the drop point becomes the table's
                // position in the region.
                if (currentRegionId != "" && currentDataBaseId != "" && tn.Parent.Parent.Name == BASE + currentDataBaseId)
                    model.AddTableToRegion(currentDataBaseId, currentRegionId, tn.Name.Substring(11), point.X, point.Y);
            }
        }
        /// <summary>
        /// After the dialog returns OK, the connection values go to the controller. init resets the
        /// tree and canvas, the progress panel is shown, the model is loaded and the tree is
        /// sorted. Any exception is shown in a message box, and finally hides the progress panel on
        /// every path.
        /// </summary>
        private void toolStripButton10_Click(object sender, EventArgs e)
        {
            OpenForm op = new OpenForm();
            if (op.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    modelControl.SetPropertyValue("ServerIP", op.ServerIP);
                    modelControl.SetPropertyValue("ServiceID", op.ServerID);
                    modelControl.SetPropertyValue("Port", op.ServerPort);
                    modelControl.SetPropertyValue("XTID", op.AppID);
                    init();
                    // init cleared ERPanel's children, progress panel included, so the panel is
                    // attached again before it is shown.
                    panelControl1.Parent = ERPanel;
                    // Making the panel visible fires panelControl1_VisibleChanged, which centres
                    // it in the visible part of the canvas.
                    panelControl1.Visible = true;
                    // Refresh paints the panel before loading starts.
                    this.Refresh();
                    modelControl.GetDataObjectsModel();
                    // Siblings are ordered by icon index and then by caption, using NodeSorter.
                    modelTree.TreeViewNodeSorter = new NodeSorter();
                    modelTree.Sort();
                }
                catch (System.Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    panelControl1.Visible = false;
                }
            }

        }

        private void panelControl1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void modelTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
        }

        private void modelTree_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Selects the node under the pointer, so the context menu and drag act on the node that
        /// was pressed. Pressing on empty space makes SelectedNode null.
        /// </summary>
        private void modelTree_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                modelTree.SelectedNode = modelTree.GetNodeAt(e.Location);
            }
            catch (System.Exception)
            {
            }
            // A 4×4 box around the press point: a press at (50,50) covers x and y from 48 to 51.
            moveRet = new Rectangle(e.X - 2, e.Y - 2, 4, 4);
            mouseDown = true;
        }

        private void modelTree_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag begins only when the left button is held and the pointer has left the press
            // box. In the (50,50) example, moving to (53,50) starts it.
            if (!moveRet.Contains(new Point(e.X, e.Y)) && e.Button == MouseButtons.Left && mouseDown == true)
            {
                if (modelTree.SelectedNode != null)
                {
                    // DoDragDrop returns only when the drag ends, so mouseDown is cleared after
                    // the drop or cancel and one press starts at most one drag.
                    this.DoDragDrop(modelTree.SelectedNode, DragDropEffects.Move);
                    mouseDown = false;
                }
            }
        }

        private void modelTree_MouseUp(object sender, MouseEventArgs e)
        {
            // A release without a drag ends the press, so later moves do nothing.
            mouseDown = false;
        }

        /// <summary>
        /// Centres the progress panel in the part of ERPanel that panel1 shows. ERPanel's Left and
        /// Top are the negated scroll offsets. With 620 shown, Width 463 and no scrolling, Left
        /// becomes 78.
        /// </summary>
        private void panelControl1_VisibleChanged(object sender, EventArgs e)
        {
            int width = panel1.ClientSize.Width;
            int height = panel1.ClientSize.Height;
            panelControl1.Left = (width - panelControl1.Width) / 2 - ERPanel.Left;
            panelControl1.Top = (height - panelControl1.Height) / 2 - ERPanel.Top;
        }

        /// <summary>
        /// Copies the id that contextMenuStrip1_Opening put in the tooltip for the node selected
        /// when the menu opened.
        /// </summary>
        private void CopyID_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(CopyID.ToolTipText);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModelView));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.modelTree = new System.Windows.Forms.TreeView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.eR图ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.新建ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.数据库ToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.数据源ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.表ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.视图ToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.sQLToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.存储过程ToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.区域ToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.删除ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.属性ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CopyID = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton10 = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.数据库ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AddRegionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CreateDataSourceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.视图ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.sQLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.存储过程ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButton8 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton12 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton7 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton6 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton9 = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ERPanel = new System.Windows.Forms.Panel();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.state = new DevExpress.XtraEditors.LabelControl();
            this.taskNameLabel = new DevExpress.XtraEditors.LabelControl();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton11 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.ERPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.modelTree);
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Panel2.Controls.Add(this.toolStrip2);
            this.splitContainer1.Size = new System.Drawing.Size(722, 558);
            this.splitContainer1.SplitterDistance = 208;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 0;
            // 
            // modelTree
            // 
            this.modelTree.AllowDrop = true;
            this.modelTree.ContextMenuStrip = this.contextMenuStrip1;
            this.modelTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.modelTree.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.modelTree.ImageIndex = 0;
            this.modelTree.ImageList = this.imageList1;
            this.modelTree.ItemHeight = 19;
            this.modelTree.Location = new System.Drawing.Point(0, 25);
            this.modelTree.Name = "modelTree";
            this.modelTree.SelectedImageIndex = 0;
            this.modelTree.Size = new System.Drawing.Size(208, 533);
            this.modelTree.TabIndex = 1;
            this.modelTree.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.modelTree_ControlAdded);
            this.modelTree.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.modelTree_DrawNode);
            this.modelTree.MouseUp += new System.Windows.Forms.MouseEventHandler(this.modelTree_MouseUp);
            this.modelTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.modelTree_AfterSelect);
            this.modelTree.MouseMove += new System.Windows.Forms.MouseEventHandler(this.modelTree_MouseMove);
            this.modelTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.modelTree_MouseDown);
            this.modelTree.DragEnter += new System.Windows.Forms.DragEventHandler(this.modelTree_DragEnter);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.eR图ToolStripMenuItem,
            this.新建ToolStripMenuItem,
            this.删除ToolStripMenuItem,
            this.属性ToolStripMenuItem,
            this.CopyID});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(107, 114);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // eR图ToolStripMenuItem
            // 
            this.eR图ToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("eR图ToolStripMenuItem.Image")));
            this.eR图ToolStripMenuItem.Name = "eR图ToolStripMenuItem";
            this.eR图ToolStripMenuItem.Size = new System.Drawing.Size(106, 22);
            this.eR图ToolStripMenuItem.Text = "ER图";
            this.eR图ToolStripMenuItem.Click += new System.EventHandler(this.eR图ToolStripMenuItem_Click);
            // 
            // 新建ToolStripMenuItem
            // 
            this.新建ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.数据库ToolStripMenuItem2,
            this.数据源ToolStripMenuItem,
            this.区域ToolStripMenuItem2});
            this.新建ToolStripMenuItem.Name = "新建ToolStripMenuItem";
            this.新建ToolStripMenuItem.Size = new System.Drawing.Size(106, 22);
            this.新建ToolStripMenuItem.Text = "新建";
            // 
            // 数据库ToolStripMenuItem2
            // 
            this.数据库ToolStripMenuItem2.Image = ((System.Drawing.Image)(resources.GetObject("数据库ToolStripMenuItem2.Image")));
            this.数据库ToolStripMenuItem2.Name = "数据库ToolStripMenuItem2";
            this.数据库ToolStripMenuItem2.Size = new System.Drawing.Size(106, 22);
            this.数据库ToolStripMenuItem2.Text = "数据库";
            this.数据库ToolStripMenuItem2.Click += new System.EventHandler(this.数据库ToolStripMenuItem2_Click);
            // 
            // 数据源ToolStripMenuItem
            // 
            this.数据源ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.表ToolStripMenuItem1,
            this.视图ToolStripMenuItem2,
            this.sQLToolStripMenuItem3,
            this.存储过程ToolStripMenuItem2});
            this.数据源ToolStripMenuItem.Name = "数据源ToolStripMenuItem";
            this.数据源ToolStripMenuItem.Size = new System.Drawing.Size(106, 22);
            this.数据源ToolStripMenuItem.Text = "数据源";
            // 
            // 表ToolStripMenuItem1
            // 
            this.表ToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("表ToolStripMenuItem1.Image")));
            this.表ToolStripMenuItem1.Name = "表ToolStripMenuItem1";
            this.表ToolStripMenuItem1.Size = new System.Drawing.Size(118, 22);
            this.表ToolStripMenuItem1.Text = "表";
            this.表ToolStripMenuItem1.Click += new System.EventHandler(this.表ToolStripMenuItem1_Click);
            // 
            // 视图ToolStripMenuItem2
            // 
            this.视图ToolStripMenuItem2.Image = ((System.Drawing.Image)(resources.GetObject("视图ToolStripMenuItem2.Image")));
            this.视图ToolStripMenuItem2.Name = "视图ToolStripMenuItem2";
            this.视图ToolStripMenuItem2.Size = new System.Drawing.Size(118, 22);
            this.视图ToolStripMenuItem2.Text = "视图";
            this.视图ToolStripMenuItem2.Click += new System.EventHandler(this.视图ToolStripMenuItem2_Click);
            // 
            // sQLToolStripMenuItem3
            // 
            this.sQLToolStripMenuItem3.Image = ((System.Drawing.Image)(resources.GetObject("sQLToolStripMenuItem3.Image")));
            this.sQLToolStripMenuItem3.Name = "sQLToolStripMenuItem3";
            this.sQLToolStripMenuItem3.Size = new System.Drawing.Size(118, 22);
            this.sQLToolStripMenuItem3.Text = "SQL";
            this.sQLToolStripMenuItem3.Click += new System.EventHandler(this.sQLToolStripMenuItem3_Click);
            // 
            // 存储过程ToolStripMenuItem2
            // 
            this.存储过程ToolStripMenuItem2.Image = ((System.Drawing.Image)(resources.GetObject("存储过程ToolStripMenuItem2.Image")));
            this.存储过程ToolStripMenuItem2.Name = "存储过程ToolStripMenuItem2";
            this.存储过程ToolStripMenuItem2.Size = new System.Drawing.Size(118, 22);
            this.存储过程ToolStripMenuItem2.Text = "存储过程";
            this.存储过程ToolStripMenuItem2.Click += new System.EventHandler(this.存储过程ToolStripMenuItem2_Click);
            // 
            // 区域ToolStripMenuItem2
            // 
            this.区域ToolStripMenuItem2.Image = ((System.Drawing.Image)(resources.GetObject("区域ToolStripMenuItem2.Image")));
            this.区域ToolStripMenuItem2.Name = "区域ToolStripMenuItem2";
            this.区域ToolStripMenuItem2.Size = new System.Drawing.Size(106, 22);
            this.区域ToolStripMenuItem2.Text = "区域";
            this.区域ToolStripMenuItem2.Click += new System.EventHandler(this.区域ToolStripMenuItem2_Click);
            // 
            // 删除ToolStripMenuItem
            // 
            this.删除ToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("删除ToolStripMenuItem.Image")));
            this.删除ToolStripMenuItem.Name = "删除ToolStripMenuItem";
            this.删除ToolStripMenuItem.Size = new System.Drawing.Size(106, 22);
            this.删除ToolStripMenuItem.Text = "删除";
            this.删除ToolStripMenuItem.Click += new System.EventHandler(this.删除ToolStripMenuItem_Click);
            // 
            // 属性ToolStripMenuItem
            // 
            this.属性ToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("属性ToolStripMenuItem.Image")));
            this.属性ToolStripMenuItem.Name = "属性ToolStripMenuItem";
            this.属性ToolStripMenuItem.Size = new System.Drawing.Size(106, 22);
            this.属性ToolStripMenuItem.Text = "属性";
            this.属性ToolStripMenuItem.Click += new System.EventHandler(this.属性ToolStripMenuItem_Click);
            // 
            // CopyID
            // 
            this.CopyID.Name = "CopyID";
            this.CopyID.Size = new System.Drawing.Size(106, 22);
            this.CopyID.Text = "复制ID";
            this.CopyID.Click += new System.EventHandler(this.CopyID_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "模型节点图标.bmp");
            this.imageList1.Images.SetKeyName(1, "表节点.bmp");
            this.imageList1.Images.SetKeyName(2, "关系节点.bmp");
            this.imageList1.Images.SetKeyName(3, "RELATION.bmp");
            this.imageList1.Images.SetKeyName(4, "model1.bmp");
            this.imageList1.Images.SetKeyName(5, "表节点图标(2).gif");
            this.imageList1.Images.SetKeyName(6, "视图.gif");
            this.imageList1.Images.SetKeyName(7, "函数.gif");
            this.imageList1.Images.SetKeyName(8, "存储过程.gif");
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton10,
            this.toolStripDropDownButton1,
            this.toolStripButton8,
            this.toolStripButton12,
            this.toolStripButton7,
            this.toolStripButton6,
            this.toolStripButton9});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(208, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton10
            // 
            this.toolStripButton10.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton10.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton10.Image")));
            this.toolStripButton10.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton10.Name = "toolStripButton10";
            this.toolStripButton10.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton10.Text = "打开";
            this.toolStripButton10.Click += new System.EventHandler(this.toolStripButton10_Click);
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.数据库ToolStripMenuItem,
            this.AddRegionMenuItem,
            this.CreateDataSourceMenuItem});
            this.toolStripDropDownButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton1.Image")));
            this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(29, 22);
            this.toolStripDropDownButton1.Text = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.ToolTipText = "新建";
            this.toolStripDropDownButton1.DropDownOpened += new System.EventHandler(this.toolStripDropDownButton1_DropDownOpened);
            // 
            // 数据库ToolStripMenuItem
            // 
            this.数据库ToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("数据库ToolStripMenuItem.Image")));
            this.数据库ToolStripMenuItem.Name = "数据库ToolStripMenuItem";
            this.数据库ToolStripMenuItem.Size = new System.Drawing.Size(106, 22);
            this.数据库ToolStripMenuItem.Text = "数据库";
            this.数据库ToolStripMenuItem.Click += new System.EventHandler(this.数据库ToolStripMenuItem_Click);
            // 
            // AddRegionMenuItem
            // 
            this.AddRegionMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("AddRegionMenuItem.Image")));
            this.AddRegionMenuItem.Name = "AddRegionMenuItem";
            this.AddRegionMenuItem.Size = new System.Drawing.Size(106, 22);
            this.AddRegionMenuItem.Text = "区域";
            this.AddRegionMenuItem.Click += new System.EventHandler(this.AddRegionMenuItem_Click);
            // 
            // CreateDataSourceMenuItem
            // 
            this.CreateDataSourceMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.表ToolStripMenuItem,
            this.视图ToolStripMenuItem1,
            this.sQLToolStripMenuItem,
            this.存储过程ToolStripMenuItem});
            this.CreateDataSourceMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("CreateDataSourceMenuItem.Image")));
            this.CreateDataSourceMenuItem.Name = "CreateDataSourceMenuItem";
            this.CreateDataSourceMenuItem.Size = new System.Drawing.Size(106, 22);
            this.CreateDataSourceMenuItem.Text = "数据源";
            // 
            // 表ToolStripMenuItem
            // 
            this.表ToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("表ToolStripMenuItem.Image")));
            this.表ToolStripMenuItem.Name = "表ToolStripMenuItem";
            this.表ToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.表ToolStripMenuItem.Text = "表";
            this.表ToolStripMenuItem.Click += new System.EventHandler(this.表ToolStripMenuItem_Click);
            // 
            // 视图ToolStripMenuItem1
            // 
            this.视图ToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("视图ToolStripMenuItem1.Image")));
            this.视图ToolStripMenuItem1.Name = "视图ToolStripMenuItem1";
            this.视图ToolStripMenuItem1.Size = new System.Drawing.Size(118, 22);
            this.视图ToolStripMenuItem1.Text = "视图";
            this.视图ToolStripMenuItem1.Click += new System.EventHandler(this.视图ToolStripMenuItem1_Click);
            // 
            // sQLToolStripMenuItem
            // 
            this.sQLToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("sQLToolStripMenuItem.Image")));
            this.sQLToolStripMenuItem.Name = "sQLToolStripMenuItem";
            this.sQLToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.sQLToolStripMenuItem.Text = "SQL";
            this.sQLToolStripMenuItem.Click += new System.EventHandler(this.sQLToolStripMenuItem_Click);
            // 
            // 存储过程ToolStripMenuItem
            // 
            this.存储过程ToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("存储过程ToolStripMenuItem.Image")));
            this.存储过程ToolStripMenuItem.Name = "存储过程ToolStripMenuItem";
            this.存储过程ToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.存储过程ToolStripMenuItem.Text = "存储过程";
            this.存储过程ToolStripMenuItem.Click += new System.EventHandler(this.存储过程ToolStripMenuItem_Click);
            // 
            // toolStripButton8
            // 
            this.toolStripButton8.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton8.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton8.Image")));
            this.toolStripButton8.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton8.Name = "toolStripButton8";
            this.toolStripButton8.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton8.Text = "toolStripButton8";
            this.toolStripButton8.ToolTipText = "保存";
            this.toolStripButton8.Click += new System.EventHandler(this.toolStripButton8_Click);
            // 
            // toolStripButton12
            // 
            this.toolStripButton12.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton12.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton12.Image")));
            this.toolStripButton12.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton12.Name = "toolStripButton12";
            this.toolStripButton12.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton12.Text = "toolStripButton12";
            this.toolStripButton12.ToolTipText = "导入";
            this.toolStripButton12.Click += new System.EventHandler(this.toolStripButton12_Click);
            // 
            // toolStripButton7
            // 
            this.toolStripButton7.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton7.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton7.Image")));
            this.toolStripButton7.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton7.Name = "toolStripButton7";
            this.toolStripButton7.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton7.Text = "toolStripButton7";
            this.toolStripButton7.ToolTipText = "生成物理模型";
            this.toolStripButton7.Click += new System.EventHandler(this.toolStripButton7_Click);
            // 
            // toolStripButton6
            // 
            this.toolStripButton6.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton6.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton6.Image")));
            this.toolStripButton6.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton6.Name = "toolStripButton6";
            this.toolStripButton6.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton6.Text = "toolStripButton6";
            this.toolStripButton6.ToolTipText = "对比";
            this.toolStripButton6.Click += new System.EventHandler(this.toolStripButton6_Click);
            // 
            // toolStripButton9
            // 
            this.toolStripButton9.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton9.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton9.Image")));
            this.toolStripButton9.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton9.Name = "toolStripButton9";
            this.toolStripButton9.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton9.Text = "toolStripButton9";
            this.toolStripButton9.ToolTipText = "删除";
            this.toolStripButton9.Click += new System.EventHandler(this.toolStripButton9_Click);
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.ERPanel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(513, 533);
            this.panel1.TabIndex = 1;
            // 
            // ERPanel
            // 
            this.ERPanel.AllowDrop = true;
            this.ERPanel.Controls.Add(this.panelControl1);
            this.ERPanel.Location = new System.Drawing.Point(0, 0);
            this.ERPanel.Name = "ERPanel";
            this.ERPanel.Size = new System.Drawing.Size(2000, 2000);
            this.ERPanel.TabIndex = 0;
            this.ERPanel.DragDrop += new System.Windows.Forms.DragEventHandler(this.ERPanel_DragDrop);
            this.ERPanel.DragEnter += new System.Windows.Forms.DragEventHandler(this.ERPanel_DragEnter);
            // 
            // panelControl1
            // 
            this.panelControl1.Appearance.BackColor = System.Drawing.Color.White;
            this.panelControl1.Appearance.Options.UseBackColor = true;
            this.panelControl1.Controls.Add(this.state);
            this.panelControl1.Controls.Add(this.taskNameLabel);
            this.panelControl1.Controls.Add(this.progressBar);
            this.panelControl1.Location = new System.Drawing.Point(13, 201);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(463, 55);
            this.panelControl1.TabIndex = 3;
            this.panelControl1.Visible = false;
            this.panelControl1.VisibleChanged += new System.EventHandler(this.panelControl1_VisibleChanged);
            this.panelControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.panelControl1_Paint);
            // 
            // state
            // 
            this.state.Location = new System.Drawing.Point(411, 6);
            this.state.Name = "state";
            this.state.Size = new System.Drawing.Size(19, 14);
            this.state.TabIndex = 6;
            this.state.Text = "0/0";
            // 
            // taskNameLabel
            // 
            this.taskNameLabel.Location = new System.Drawing.Point(9, 7);
            this.taskNameLabel.Name = "taskNameLabel";
            this.taskNameLabel.Size = new System.Drawing.Size(70, 14);
            this.taskNameLabel.TabIndex = 3;
            this.taskNameLabel.Text = "labelControl1";
            // 
            // progressBar
            // 
            this.progressBar.BackColor = System.Drawing.Color.White;
            this.progressBar.ForeColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.progressBar.Location = new System.Drawing.Point(9, 27);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(449, 14);
            this.progressBar.TabIndex = 5;
            // 
            // toolStrip2
            // 
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripButton11,
            this.toolStripButton5,
            this.toolStripButton2,
            this.toolStripButton3,
            this.toolStripButton4,
            this.toolStripSeparator1});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(513, 25);
            this.toolStrip2.TabIndex = 0;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.Text = "toolStripButton1";
            this.toolStripButton1.ToolTipText = "新建表";
            this.toolStripButton1.Click += new System.EventHandler(this.表ToolStripMenuItem2_Click);
            // 
            // toolStripButton11
            // 
            this.toolStripButton11.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton11.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton11.Image")));
            this.toolStripButton11.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton11.Name = "toolStripButton11";
            this.toolStripButton11.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton11.Text = "toolStripButton11";
            this.toolStripButton11.ToolTipText = "新建视图";
            this.toolStripButton11.Click += new System.EventHandler(this.视图ToolStripMenuItem_Click);
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton5.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton5.Image")));
            this.toolStripButton5.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton5.Text = "toolStripButton5";
            this.toolStripButton5.ToolTipText = "添加数据源";
            this.toolStripButton5.Click += new System.EventHandler(this.toolStripButton5_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton2.Text = "toolStripButton2";
            this.toolStripButton2.ToolTipText = "标识关系";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton3.Image")));
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton3.Text = "toolStripButton3";
            this.toolStripButton3.ToolTipText = "非标识关系";
            this.toolStripButton3.Click += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton4.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton4.Image")));
            this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton4.Text = "toolStripButton4";
            this.toolStripButton4.ToolTipText = "多对多关系";
            this.toolStripButton4.Visible = false;
            this.toolStripButton4.Click += new System.EventHandler(this.toolStripButton4_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // ModelView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "ModelView";
            this.Size = new System.Drawing.Size(722, 558);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ERPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TreeView modelTree;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStrip toolStrip2;
        /// <summary>
        /// A 2000×2000 canvas inside the auto-scrolling panel1. Scrolling shifts its Left and Top
        /// to negative values, which the drop and centering code allow for.
        /// </summary>
        private System.Windows.Forms.Panel ERPanel;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripMenuItem 数据库ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem AddRegionMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripMenuItem CreateDataSourceMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 表ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sQLToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 存储过程ToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 新建ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 数据库ToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem 数据源ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 区域ToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem 表ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 视图ToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem 删除ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 属性ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem eR图ToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
        private System.Windows.Forms.ToolStripButton toolStripButton8;
        private System.Windows.Forms.ToolStripButton toolStripButton9;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButton5;
        private System.Windows.Forms.ToolStripButton toolStripButton6;
        private System.Windows.Forms.ToolStripButton toolStripButton7;
        private System.Windows.Forms.ToolStripMenuItem sQLToolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem 存储过程ToolStripMenuItem2;
        private System.Windows.Forms.ToolStripButton toolStripButton12;
        private System.Windows.Forms.ToolStripMenuItem 视图ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripButton toolStripButton10;
        /// <summary>
        /// Progress panel fed by SetTaskName and SetProgressInfo. It is hidden by default and shown
        /// only while the open button loads a model.
        /// </summary>
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.LabelControl taskNameLabel;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton toolStripButton11;
        private System.Windows.Forms.ToolStripMenuItem CopyID;
        private DevExpress.XtraEditors.LabelControl state;

        #endregion

        /// <summary>
        /// Orders tree nodes by icon index first and then by caption, so nodes of one kind group
        /// together. Example: indexes 1 and 4 give -3, so the index 1 node comes first. Two nodes
        /// with equal index fall back to String.Compare on their Text.
        /// </summary>
        public class NodeSorter : IComparer
        {
            //树形空间根据图标排序
            public int Compare(object x, object y)
            {
                // The as casts yield null for non-TreeNode arguments, and the next line then
                // throws NullReferenceException.
                TreeNode tx = x as TreeNode;
                TreeNode ty = y as TreeNode;
                if (tx.ImageIndex != ty.ImageIndex)
                    return tx.ImageIndex - ty.ImageIndex;
                else
                    return String.Compare(tx.Text, ty.Text);
            }
        }

    }
}
