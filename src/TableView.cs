/*
 * Draws one data source as a table on a canvas that can be dragged and resized: a gradient title
 * bar with the caption, above a horizontal SplitContainer whose upper panel holds key fields and
 * lower panel the rest. Fresh builds one FieldView row per attribute of the DataSource held in
 * Tag. Row edits, row double-clicks, field drops and context-menu choices are passed out through
 * public events that carry the table's id. A mouse press records the grab point and the resize
 * zone, and a later mouse move either starts a drag of the whole table or resizes it. The parent's
 * drag events, hooked when the parent changes, draw an outline while dragging and move the table
 * on drop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using DataModelFrame;
using System.Collections;
using DataModel;

namespace ModelView
{
    public class TableView : Control
    {
        /// <summary>
        /// Last mouse position in this control's client coordinates: set on press, moved forward
        /// during a resize so each move adds only the change, and set to the pointer by
        /// Parent_DragOver.
        /// </summary>
        private int x = 0;
        private int y = 0;
        /// <summary>
        /// Zone where the press began: "WE" is the right edge, "NS" the bottom edge, "WNES" the
        /// bottom-right corner, and empty means none; MouseMove compares against these exact
        /// strings.
        /// </summary>
        private string resizeStyle = "";
        /// <summary>
        /// A 4x4 box around the press point; a whole-table drag starts only once the pointer leaves
        /// it, and its Left plus 2 gives back the press X used to place the table.
        /// </summary>
        private Rectangle moveRet = new Rectangle();//判断是否可以拖动数据表
        private Control dragParent = null;//拖动事件所挂接的父控件
        
        /// <summary>
        /// Sent as the first argument of every event this control raises.
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Caption is Control.Text, which OnPaint draws as the title and the title editor writes
        /// back.
        /// </summary>
        public string Caption
        {
            get { return Text; }
            set { Text = value; }
        }
        private string id;
        //字段双击事件
        public delegate void FieldDoubleClick(string dsid,object tag);
        /// <summary>
        /// Each public event wraps a private delegate field through add/remove, so only this class
        /// can invoke it; the same pattern repeats below.
        /// </summary>
        private event FieldDoubleClick fieldDoubleClickHandler;
        public event FieldDoubleClick OnFieldDoubleClick
        {
            add { fieldDoubleClickHandler += value; }
            remove { fieldDoubleClickHandler -= value; }
        }
        //字段修改事件
        public delegate void fieldCaptionChanged(string dsid,object field,string caption);
        private event fieldCaptionChanged captionChangedHandler;
        public event fieldCaptionChanged OnFieldCaptionChanged
        {
            add { captionChangedHandler += value; }
            remove { captionChangedHandler -= value; }
        }
        //字段拖动事件
        public delegate void FieldMove(string dsid,object field);
        private event FieldMove fieldMoveHandler;
        public event FieldMove OnFieldMove
        {
            add { fieldMoveHandler += value; }
            remove { fieldMoveHandler -= value; }
        }
        //字段右键添加事件
        public delegate void AddFieldClick(string id);
        private event AddFieldClick addFieldClickHandler;
        public event AddFieldClick OnAddFieldClick
        {
            add { addFieldClickHandler += value; }
            remove { addFieldClickHandler -= value; }
        }

        //数据源移出事件
        public delegate void DeleteField(string id);
        private event DeleteField deleteFieldHandler;
        public event DeleteField OnDeleteFieldClick
        {
            add { deleteFieldHandler += value; }
            remove { deleteFieldHandler -= value; }
        }

        //数据源属性事件
        public delegate void EditDataSourceClick(string id);
        private event AddFieldClick editDataSourceHandler;
        public event AddFieldClick OnEditDataSourceClick
        {
            add { editDataSourceHandler += value; }
            remove { editDataSourceHandler -= value; }
        }

        //数据源删除事件
        public delegate void DataSourceDelete(string id);
        private event DataSourceDelete dataSourceDeleteHandler;
        public event DataSourceDelete OnDelete
        {
            add { dataSourceDeleteHandler += value; }
            remove { dataSourceDeleteHandler -= value; }
        }

        /// <summary>
        /// Top and bottom colors of the vertical gradient in the title bar.
        /// </summary>
        private Color startColor = Color.FromArgb(216, 216, 216);
        private Color endColor = Color.FromArgb(255,255,255);
        private Pen BorderPen = new Pen(Color.FromArgb(176, 176, 176));
        private Pen ShadowPen = new Pen(Color.FromArgb(219, 219, 219));
        private Pen LightPen = new Pen(Color.FromArgb(237, 237, 237));

        private Font TextFont = new Font("宋体",9);
        private Font BoldFont = new Font("宋体", 9, FontStyle.Bold);

        /// <summary>
        /// Filled only while active, clockwise from the top-left: corners at 0, 2, 4 and 6, edge
        /// midpoints at 1, 3, 5 and 7.
        /// </summary>
        private Rectangle[] BorderRets = new Rectangle[8];//表头周围的够焦，便于控件的拖动和大小改变

        /// <summary>
        /// Set on press and cleared on release; the drag and resize branches of MouseMove need it.
        /// </summary>
        private bool mouseDown = false;//判断鼠标是否按下

        /// <summary>
        /// Set by Enter, MouseDown and either panel's Enter; cleared by Leave of the table or of
        /// either panel; OnPaint draws the handles only while it is set.
        /// </summary>
        private bool isActive = false;//判断数据表是否被当前鼠标激活
        /// <summary>
        /// Panel1 holds key fields and Panel2 the others; both accept drops.
        /// </summary>
        private System.Windows.Forms.SplitContainer FieldPanel;
        /// <summary>
        /// Hidden editor placed over the title on double-click; its Leave handler writes the text
        /// back to Text.
        /// </summary>
        private System.Windows.Forms.TextBox textEditBox;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem AddField;
        private System.Windows.Forms.ToolStripMenuItem RemoveDataSource;
        private System.Windows.Forms.ToolStripMenuItem EditDataSource;
        private System.Windows.Forms.ToolStripMenuItem DeleteDataSource;
        private System.Windows.Forms.ToolStripMenuItem CopyID;
        private System.ComponentModel.IContainer components = null;

        public TableView()
        {
            InitializeComponent();
            // Setting Parent here is what places the split panel inside this control.
            FieldPanel.Parent = this;
        }

        #region 构造数据源表
        /// <summary>
        /// Tag must hold a DataSource before this call, or the cast in the loop throws.
        /// </summary>
        public void Fresh(ArrayList fields)
        {

            // Clearing first lets repeated calls rebuild the rows instead of adding duplicates.
            this.FieldPanel.Panel1.Controls.Clear();
            this.FieldPanel.Panel2.Controls.Clear();
            foreach (DataModel.Attribute attribute in ((DataSource)Tag).Attributes)
            {
                // Attributes whose State is 3 or more get no row.
                if (attribute.State >= 3) continue;
                // An exception while building one row is swallowed, and the loop goes on with the
                // next attribute.
                try
                {
                    FieldView fv = new FieldView();
                    fv.Height = 13;
                    fv.IsPKey = attribute.IsPKey;

                    if (attribute.IsPKey)
                    {
                        // Rows stack 13 pixels apart by current child count, so the third key
                        // field in Panel1 gets Top 26.
                        fv.Top = this.FieldPanel.Panel1.Controls.Count * fv.Height;
                        fv.Parent = this.FieldPanel.Panel1;

                    }
                    else
                    {
                        fv.Top = this.FieldPanel.Panel2.Controls.Count * fv.Height;
                        fv.Parent = this.FieldPanel.Panel2;
                    }
                    fv.Visible = true;
                    fv.FdName = attribute.Caption;
                    // Tag carries the Attribute so the double-click, rename and drop handlers can
                    // pass it on or set IsPKey.
                    fv.Tag = attribute;
                    fv.Width = this.FieldPanel.Width;
                    fv.Left = 0;
                    // Anchoring to both sides lets rows stretch when the panel is widened.
                    fv.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    fv.TextChanged+=new EventHandler(fv_TextChanged);
                    fv.DoubleClick += new EventHandler(fv_DoubleClick);
                }
                catch (Exception) { }
            }

        }

        /// <summary>
        /// Raises OnFieldDoubleClick with this table's id and the row's attribute.
        /// </summary>
        void fv_DoubleClick(object sender, EventArgs e)
        {
            fieldDoubleClickHandler(this.id,((FieldView)sender).Tag);
        }

        void fv_TextChanged(object sender, EventArgs e)
        {
            // The row's FdName is passed as the new caption, along with its attribute.
            captionChangedHandler(this.id,((FieldView)sender).Tag,((FieldView)sender).FdName);
        }
        #endregion

        #region  重绘数据源表
        /// <summary>
        /// Paints the frame around the field panel; the panel itself is laid out in
        /// FieldPanel_Paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {

            #region 用鼠标拖动时造成的图像获取不全的图像补丁
            // The title band runs 23 pixels down from y 2 and ends just above the separator at y
            // 24.
            Rectangle r = new Rectangle(2, 2, Width - 5, 23);
            Brush CB = new LinearGradientBrush(r, startColor, endColor, LinearGradientMode.Vertical);
            pe.Graphics.FillRectangle(CB, r);
            CB.Dispose();


            // A two-pixel shadow: a darker line with a lighter one outside it, first down the
            // right side and then along the bottom.
            pe.Graphics.DrawLine(ShadowPen, Width - 3, 3, Width - 3, Height - 3);
            pe.Graphics.DrawLine(LightPen, Width - 2, 4, Width - 2, Height - 2);

            pe.Graphics.DrawLine(ShadowPen, 3, Height - 3, Width - 3, Height - 3);
            pe.Graphics.DrawLine(LightPen, 4, Height - 2, Width - 2, Height - 2);

            pe.Graphics.DrawLine(BorderPen, 2, 24, Width - 5, 24);
            // The panel starts at y 25, so its splitter sits at SplitterDistance + 25 in this
            // control; with the default distance of 30, the line is drawn at y 55.
            pe.Graphics.DrawLine(BorderPen, 2, FieldPanel.SplitterDistance+25, Width - 5, FieldPanel.SplitterDistance + 25);


            r = new Rectangle(2, 2, Width - 5, Height - 5);
            ControlPaint.DrawBorder(pe.Graphics, r, Color.FromArgb(176, 176, 176), ButtonBorderStyle.Solid);
            #endregion

            #region 当控件被激活后，在控件四周画出黑色小方块

            if (isActive)
            {
                BorderRets[0] = new Rectangle(0, 0, 5, 5);
                // Handles are 5x5; the midpoint ones are shifted back by 3, so a width of 150 puts
                // the top-middle square at x 72.
                BorderRets[1] = new Rectangle(Width / 2 - 3, 0, 5, 5);
                BorderRets[2] = new Rectangle(Width - 5, 0, 5, 5);
                BorderRets[3] = new Rectangle(Width - 5, Height / 2 - 3, 5, 5);
                BorderRets[4] = new Rectangle(Width - 5, Height - 5, 5, 5);
                BorderRets[5] = new Rectangle(Width / 2 - 3, Height - 5, 5, 5);
                BorderRets[6] = new Rectangle(0, Height - 5, 5, 5);
                BorderRets[7] = new Rectangle(0, Height / 2 - 3, 5, 5);
                pe.Graphics.FillRectangles(Brushes.Black, BorderRets);
            }
            #endregion

            #region 重画表名，如果表头宽度完全不够表名字符串则在字符串尾部添加“..”
            // The width is measured with the regular font. With Width 150, a title narrower than
            // 130 is drawn bold and centred; a wider one is clipped into a box from x 10 to 130,
            // and ".." is drawn at x 127.
            SizeF f = pe.Graphics.MeasureString(Text, TextFont);
            if (f.Width < Width - 20)
                pe.Graphics.DrawString(Text, BoldFont, Brushes.Black, new PointF((Width - f.Width) / 2, 5));
            else
            {
                RectangleF rf = new RectangleF(10, 5, Width - 30, f.Height);
                pe.Graphics.DrawString(Text, TextFont, Brushes.Black, rf);
                pe.Graphics.DrawString("..", BoldFont, Brushes.Black, new PointF(rf.Right - 3, rf.Top));
            }
            #endregion

            // The base call raises the Paint event, which TableView_Paint handles.
            base.OnPaint(pe);
        }
        #endregion

        /// <summary>
        /// Lays out the panel on each paint: 5 pixels in from each side, below the 25-pixel title
        /// and 5 above the bottom, so a 200x150 table gets a 190x120 panel.
        /// </summary>
        private void FieldPanel_Paint(object sender, PaintEventArgs e)
        {
            FieldPanel.Top = 25;
            FieldPanel.Left = 5;
            FieldPanel.Width = Width - 10;
            FieldPanel.Height = Height - 30;
            FieldPanel.Visible = true;
            FieldPanel.BackColor = Color.FromArgb(176, 176, 176);
            Graphics gs = FieldPanel.Panel1.CreateGraphics();
            gs.DrawLine(BorderPen, 0, FieldPanel.Panel1.Bottom, Width, FieldPanel.Panel1.Bottom);
            gs.Dispose();
        }

        /// <summary>
        /// Repaints so the separator drawn at SplitterDistance + 25 follows the splitter.
        /// </summary>
        private void FieldPanel_SplitterMoved(object sender, SplitterEventArgs e)
        {
            Refresh();
        }

        private void TableView_DragDrop(object sender, DragEventArgs e)
        {
           
        }

       

        #region FieldPanel相关事件

        private void FieldPanel_Panel1_DragEnter(object sender, DragEventArgs e)
        {
            // The panel accepts any drag as a move; the drop handler sorts out what arrived.
            e.Effect = DragDropEffects.Move;
        }
        /// <summary>
        /// On the key panel, a field from this table's Panel2 is made a key and the rows are
        /// rebuilt. A field from any other parent is made a key and OnFieldMove is raised for the
        /// owner. A dragged table is handed to its own Parent_DragDrop, so dropping one table over
        /// this one still moves it.
        /// </summary>
        private void FieldPanel_Panel1_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(FieldView)))
            {
                FieldView f = (FieldView)e.Data.GetData(typeof(FieldView));
                if (f.Parent == this.FieldPanel.Panel1)//把同一个数据表中主键的字段拖动到主键一列无效  
                    return;
                if (f.Parent == this.FieldPanel.Panel2)//从非主键拖动到主键
                {
                    ((DataModel.Attribute)f.Tag).IsPKey =true;
                    Fresh(null);
                  
                }
                else
                {
                    ((DataModel.Attribute)f.Tag).IsPKey = true;
                    fieldMoveHandler(this.id, f.Tag);
                }
 
            }
            else if (e.Data.GetDataPresent(typeof(TableView)))
            {
                TableView handlingTable = (TableView)e.Data.GetData(typeof(TableView));
                handlingTable.Parent_DragDrop(handlingTable,e);
            }
           
        }

        private void FieldPanel_DragDrop(object sender, DragEventArgs e)
        {
            MessageBox.Show("fd");
        }
        #endregion

        private void TableView_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }
        /// <summary>
        /// Focusing on click makes Enter mark the table active, and its Leave clear that later.
        /// </summary>
        private void TableView_Click(object sender, EventArgs e)
        {
            Focus();
        }

        #region 双击数据源表触发文字编辑框
        /// <summary>
        /// The editor covers the title, with all of its text selected; the change is stored only
        /// when the editor loses focus.
        /// </summary>
        private void TableView_DoubleClick(object sender, EventArgs e)
        {
            textEditBox.Text = Text;
            textEditBox.Top = 2;
            textEditBox.Left = 10;
            textEditBox.Width = Width - 20;
            textEditBox.Select(0, textEditBox.Text.Length);
            textEditBox.Parent = this;
            textEditBox.Visible = true;
            textEditBox.Focus();
        }
        #endregion

        #region 设置激活状态

        /// <summary>
        /// Losing focus removes the handles; Refresh repaints at once rather than waiting for an
        /// invalidate.
        /// </summary>
        private void TableView_Leave(object sender, EventArgs e)
        {
            isActive = false;
            Refresh();
        }
        private void FieldPanel_Click(object sender, EventArgs e)
        {
            this.FieldPanel.Focus();
        }

        /// <summary>
        /// Focusing a panel fires its Enter handler, which marks the table active.
        /// </summary>
        private void FieldPanel_Panel2_Click(object sender, EventArgs e)
        {
            this.FieldPanel.Panel2.Focus();
   
            Refresh();
        }

        private void FieldPanel_Panel1_Click(object sender, EventArgs e)
        {
            this.FieldPanel.Panel1.Focus();
        }

        #endregion
        private void textEditBox_Leave(object sender, EventArgs e)
        {
           
            // Setting Text updates the title, since OnPaint draws Text.
            Text = textEditBox.Text;
            textEditBox.Visible = false;
        }


        private void TableView_Paint(object sender, PaintEventArgs e)
        {

        }

        #region 鼠标按下时状态
        /// <summary>
        /// A press focuses and activates the table, picks the resize zone and stores the grab
        /// point.
        /// </summary>
        private void TableView_MouseDown(object sender, MouseEventArgs e)
        {
            Focus();
            isActive = true;
            Refresh();

            mouseDown = true;
            // The bottom-right corner is tested first so it wins over the single-edge zones. Each
            // zone is the last 3 pixels of the control; a press elsewhere resizes nothing.
            if ((e.X > Width - 3) && (e.Y > Height - 3))
                resizeStyle = "WNES";
            else if (e.Y > Height - 3)
                resizeStyle = "NS";
            else if (e.X > Width - 3)
                resizeStyle = "WE";
            else
                resizeStyle = "";

            x = e.X;
            y = e.Y;
            // Pressing at (40,10) gives the box (38,8,4,4), so the drag starts once the pointer
            // reaches x 42 or y 12.
            moveRet = new Rectangle(e.X - 2, e.Y - 2, 4, 4);
        }

        #endregion

        #region 鼠标激活该數據表
        private void TableView_Enter(object sender, EventArgs e)
        {
            isActive = true;
            Refresh();
            // Bringing the table to the front draws the focused table over any it overlaps.
            this.BringToFront();
        }
        #endregion

        #region 鼠标移动时状态
        private void TableView_MouseMove(object sender, MouseEventArgs e)
        {
            // rf is the caption area inside the title bar ret: in ret but outside rf the cursor
            // becomes SizeAll, and inside rf the tooltip shows the full title.
            System.Drawing.RectangleF rf = new RectangleF(10, 5, Width - 30, 12);
            Rectangle ret = new Rectangle(2, 2, Width - 5, 23);
            //按下状态变化
            if ((e.X > Width - 3) && (e.Y > Height - 3))
                Cursor = Cursors.SizeNWSE;
            else if (e.X > Width - 3)
                Cursor = Cursors.SizeWE;
            else if (e.Y > Height - 3)
                Cursor = Cursors.SizeNS;
            else if (ret.Contains(e.Location)&&!rf.Contains(e.Location))
                Cursor = Cursors.SizeAll;
            else
                Cursor = Cursors.Default;
            
            //显示表头的全称
            if (ret.Contains(e.Location)&&rf.Contains(e.Location))
            {
                toolTip1.SetToolTip(this, Text);
                toolTip1.Active = true;
            }
            else
                toolTip1.Active = false;

            // A left-button drag that leaves the grab box inside the title bar starts a drag with
            // this control as the data; DoDragDrop returns only after the drop or a cancel.
            if ((e.Button == MouseButtons.Left) && (ret.Contains(e.Location) && (!moveRet.Contains(e.Location))) && (mouseDown))
                DoDragDrop(this, DragDropEffects.Move);
            else
                if ((e.Button == MouseButtons.Left) && (resizeStyle == "WE") && (mouseDown))
                {
                    // Width grows by the change since the last point, then x moves on; going from
                    // x 148 to 153 adds 5 pixels.
                    Width += e.X - x;
                    Refresh();
                    x = e.X;
                }
                else
                    if ((e.Button == MouseButtons.Left) && (resizeStyle == "NS") && (mouseDown))
                    {
                        // Same as the width case, for height along the bottom edge.
                        Height += e.Y - y;
                        Refresh();
                        y = e.Y;
                    }
                    else
                        if ((e.Button == MouseButtons.Left) && (resizeStyle == "WNES") && (mouseDown))
                        {
                            // The corner zone changes both sizes by their own changes, then stores
                            // the new point.
                            Width += e.X - x;
                            Height += e.Y - y;
                            Refresh();
                            x = e.X;
                            y = e.Y;
                        }
        }
        #endregion

        #region 鼠标弹起时状态
        private void TableView_MouseUp(object sender, MouseEventArgs e)
        {
            // Clearing this stops later moves from resizing or starting a drag until the next
            // press.
            mouseDown = false;
        }
        #endregion

        #region 控件被激活时，被触发的事件方法
        private void FieldPanel_Panel1_Enter(object sender, EventArgs e)
        {
            // Focus inside either field panel counts as the table being active.
            isActive = true;
            Refresh();
        }
        
        private void FieldPanel_Panel1_Leave(object sender, EventArgs e)
        {
            isActive = false;
            Refresh();
        }
        private void FieldPanel_Panel2_Enter(object sender, EventArgs e)
        {
            isActive = true;
            Refresh();
        }
        private void FieldPanel_Panel2_Leave(object sender, EventArgs e)
        {
            isActive = false;
            Refresh();
        }
        #endregion
        #region 数据源表中的字段的本地菜单处理事件
        //添加字段
        private void AddField_Click(object sender, EventArgs e)
        {
            // Menu items raise their events with Id alone; the owner acts on the data source.
            addFieldClickHandler(this.Id);
        }
        //移出数据源
        private void RemoveDataSource_Click(object sender, EventArgs e)
        {
            deleteFieldHandler(this.Id);
        }
        //属性窗口
        private void EditDataSource_Click(object sender, EventArgs e)
        {
            editDataSourceHandler(this.Id);
        }

        #endregion


        private void DeleteDataSource_Click(object sender, EventArgs e)
        {
            dataSourceDeleteHandler(this.Id);
        }
        //当本地菜单打开时执行，并定义toolTip
        private void contextMenuStrip1_Opened(object sender, EventArgs e)
        {
            // Shows the id as the Copy ID item's tooltip each time the menu opens.
            this.CopyID.ToolTipText = this.Id;
        }

        private void CopyID_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(this.Id);
        }

        private void TableView_ParentChanged(object sender, EventArgs e)
        {
            // The last parent's drag events are unhooked first, so it holds no reference to this
            // table, and a table put back on the canvas moves once per drop.
            if (dragParent != null)
            {
                dragParent.DragOver -= new DragEventHandler(Parent_DragOver);
                dragParent.DragDrop -= new DragEventHandler(Parent_DragDrop);
            }
            // Stored so the next parent change can unhook these handlers.
            dragParent = this.Parent;
            if (this.Parent == null) return;
            // Hooks the new parent's drag events so a drop on the empty canvas, not only on a
            // table, can move this table.
            this.Parent.DragOver += new DragEventHandler(Parent_DragOver);
            this.Parent.DragDrop += new DragEventHandler(Parent_DragDrop);
        }

        /// <summary>
        /// Places the table so the grab point lands where DragOver last saw the pointer: new Left
        /// is Left + x − pressX. Pressing at x 40 with Left 100 and dropping at client x 90 gives
        /// Left 150.
        /// </summary>
        void Parent_DragDrop(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(typeof (TableView))) return;
            if (e.Data.GetData(typeof(TableView)) == this)
            {  Left = x - (moveRet.Left - Left + 2);
                Top = y - (moveRet.Top - Top + 2);
                // The outline from the last DragOver lies exactly where the table now sits, so it
                // is painted over in the parent's background color.
                Graphics gs= this.Parent.CreateGraphics();
                Pen backPen = new Pen(this.Parent.BackColor);

                gs.DrawRectangle(backPen, Left, Top, Width, Height);
                backPen.Dispose();
                gs.Dispose();
            }
        }

        /// <summary>
        /// While this table is dragged, the old outline is erased with the stored x and y, the
        /// pointer is stored in client coordinates (e.X and e.Y are screen coordinates), and a
        /// black outline is drawn where a drop would put the table.
        /// </summary>
        void Parent_DragOver(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(typeof(TableView))) return;
            if (e.Data.GetData(typeof(TableView)) == this)
            {
                e.Effect = DragDropEffects.Move;
               Graphics gs= this.Parent.CreateGraphics();
               Pen backPen = new Pen(this.Parent.BackColor);
                    gs.DrawRectangle(backPen, x - (moveRet.Left - Left + 2) , y - (moveRet.Top - Top + 2) , Width, Height);
                x = this.PointToClient(new System.Drawing.Point(e.X, e.Y)).X;
                y = this.PointToClient(new System.Drawing.Point(e.X, e.Y)).Y;
                    gs.DrawRectangle(Pens.Black, x - (moveRet.Left - Left + 2), y - (moveRet.Top - Top + 2), Width, Height);
                backPen.Dispose();
                gs.Dispose();
            }
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {

        }

        private void FieldPanel_Panel1_Paint(object sender, PaintEventArgs e)
        {

          
        }

        private void FieldPanel_Panel2_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        private void FieldPanel_Panel2_DragDrop(object sender, DragEventArgs e)
        {
            // Mirror of the key panel drop: a field from this table's Panel1 loses its key flag
            // and the rows are rebuilt; a field from elsewhere loses the flag and OnFieldMove is
            // raised.
            if (e.Data.GetDataPresent(typeof(FieldView)))
            {
                FieldView f = (FieldView)e.Data.GetData(typeof(FieldView));
                if (f.Parent == this.FieldPanel.Panel2)//把同一个数据表中非主键的字段拖动到非主键一列无效  
                    return;
                if (f.Parent == this.FieldPanel.Panel1)//从主键拖动到非主键
                {
                    ((DataModel.Attribute)f.Tag).IsPKey =false;
                    Fresh(null);

                }
                else//从关系图直接拖动到此区域
                {
                    ((DataModel.Attribute)f.Tag).IsPKey = false;
                    fieldMoveHandler(this.id, f.Tag);
                }

            }
            else if (e.Data.GetDataPresent(typeof(TableView)))
            {
                TableView handlingTable = (TableView)e.Data.GetData(typeof(TableView));
                handlingTable.Parent_DragDrop(handlingTable, e);
            }
        }

        /// <summary>
        /// Passes table drags over the field panels to the dragged table, so its outline keeps
        /// following the pointer.
        /// </summary>
        private void FieldPanel_Panel2_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(TableView)))//拖动来自数据表
            {
                TableView temp = (TableView)e.Data.GetData(typeof(TableView));
                temp.Parent_DragOver(temp, e);
            }
        }

        private void FieldPanel_Panel1_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(TableView)))//拖动来自数据表
            {
                TableView temp = (TableView)e.Data.GetData(typeof(TableView));
                temp.Parent_DragOver(temp, e);
            }
        }

        /// <summary>
        /// components holds the tooltip and the context menu, so disposing it releases them with
        /// the control.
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
        /// Builds the child controls and hooks every handler above; the panel size and position set
        /// here are replaced by FieldPanel_Paint on the first paint.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TableView));
            this.FieldPanel = new System.Windows.Forms.SplitContainer();
            this.textEditBox = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.AddField = new System.Windows.Forms.ToolStripMenuItem();
            this.RemoveDataSource = new System.Windows.Forms.ToolStripMenuItem();
            this.EditDataSource = new System.Windows.Forms.ToolStripMenuItem();
            this.DeleteDataSource = new System.Windows.Forms.ToolStripMenuItem();
            this.CopyID = new System.Windows.Forms.ToolStripMenuItem();
            this.FieldPanel.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // FieldPanel
            // 
            this.FieldPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.FieldPanel.BackColor = System.Drawing.SystemColors.Window;
            this.FieldPanel.Location = new System.Drawing.Point(0, 0);
            this.FieldPanel.Name = "FieldPanel";
            this.FieldPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // FieldPanel.Panel1
            // 
            this.FieldPanel.Panel1.AllowDrop = true;
            this.FieldPanel.Panel1.BackColor = System.Drawing.SystemColors.HighlightText;
            this.FieldPanel.Panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.FieldPanel_Panel1_Paint);
            this.FieldPanel.Panel1.DragOver += new System.Windows.Forms.DragEventHandler(this.FieldPanel_Panel1_DragOver);
            this.FieldPanel.Panel1.Click += new System.EventHandler(this.FieldPanel_Panel1_Click);
            this.FieldPanel.Panel1.Leave += new System.EventHandler(this.FieldPanel_Panel1_Leave);
            this.FieldPanel.Panel1.DragDrop += new System.Windows.Forms.DragEventHandler(this.FieldPanel_Panel1_DragDrop);
            this.FieldPanel.Panel1.Enter += new System.EventHandler(this.FieldPanel_Panel1_Enter);
            this.FieldPanel.Panel1.DragEnter += new System.Windows.Forms.DragEventHandler(this.FieldPanel_Panel1_DragEnter);
            this.FieldPanel.Panel1MinSize = 10;
            // 
            // FieldPanel.Panel2
            // 
            this.FieldPanel.Panel2.AllowDrop = true;
            this.FieldPanel.Panel2.BackColor = System.Drawing.SystemColors.Window;
            this.FieldPanel.Panel2.DragOver += new System.Windows.Forms.DragEventHandler(this.FieldPanel_Panel2_DragOver);
            this.FieldPanel.Panel2.Click += new System.EventHandler(this.FieldPanel_Panel2_Click);
            this.FieldPanel.Panel2.Leave += new System.EventHandler(this.FieldPanel_Panel2_Leave);
            this.FieldPanel.Panel2.DragDrop += new System.Windows.Forms.DragEventHandler(this.FieldPanel_Panel2_DragDrop);
            this.FieldPanel.Panel2.Enter += new System.EventHandler(this.FieldPanel_Panel2_Enter);
            this.FieldPanel.Panel2.DragEnter += new System.Windows.Forms.DragEventHandler(this.FieldPanel_Panel2_DragEnter);
            this.FieldPanel.Panel2MinSize = 10;
            this.FieldPanel.Size = new System.Drawing.Size(150, 100);
            this.FieldPanel.SplitterDistance = 30;
            this.FieldPanel.SplitterWidth = 1;
            this.FieldPanel.TabIndex = 0;
            this.FieldPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.FieldPanel_Paint);
            this.FieldPanel.Click += new System.EventHandler(this.FieldPanel_Click);
            this.FieldPanel.DragDrop += new System.Windows.Forms.DragEventHandler(this.FieldPanel_DragDrop);
            this.FieldPanel.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.FieldPanel_SplitterMoved);
            // 
            // textEditBox
            // 
            this.textEditBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textEditBox.Location = new System.Drawing.Point(0, 0);
            this.textEditBox.Name = "textEditBox";
            this.textEditBox.Size = new System.Drawing.Size(100, 21);
            this.textEditBox.TabIndex = 0;
            this.textEditBox.Visible = false;
            this.textEditBox.Leave += new System.EventHandler(this.textEditBox_Leave);
            // 
            // toolTip1
            // 
            this.toolTip1.Active = false;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddField,
            this.RemoveDataSource,
            this.EditDataSource,
            this.DeleteDataSource,
            this.CopyID});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(119, 114);
            this.contextMenuStrip1.Opened += new System.EventHandler(this.contextMenuStrip1_Opened);
            // 
            // AddField
            // 
            this.AddField.Image = ((System.Drawing.Image)(resources.GetObject("AddField.Image")));
            this.AddField.Name = "AddField";
            this.AddField.Size = new System.Drawing.Size(118, 22);
            this.AddField.Text = "添加字段";
            this.AddField.Click += new System.EventHandler(this.AddField_Click);
            // 
            // RemoveDataSource
            // 
            this.RemoveDataSource.Image = ((System.Drawing.Image)(resources.GetObject("RemoveDataSource.Image")));
            this.RemoveDataSource.Name = "RemoveDataSource";
            this.RemoveDataSource.Size = new System.Drawing.Size(118, 22);
            this.RemoveDataSource.Text = "移出";
            this.RemoveDataSource.Click += new System.EventHandler(this.RemoveDataSource_Click);
            // 
            // EditDataSource
            // 
            this.EditDataSource.Name = "EditDataSource";
            this.EditDataSource.Size = new System.Drawing.Size(118, 22);
            this.EditDataSource.Text = "属性";
            this.EditDataSource.Click += new System.EventHandler(this.EditDataSource_Click);
            // 
            // DeleteDataSource
            // 
            this.DeleteDataSource.Image = ((System.Drawing.Image)(resources.GetObject("DeleteDataSource.Image")));
            this.DeleteDataSource.Name = "DeleteDataSource";
            this.DeleteDataSource.Size = new System.Drawing.Size(118, 22);
            this.DeleteDataSource.Text = "删除";
            this.DeleteDataSource.Click += new System.EventHandler(this.DeleteDataSource_Click);
            // 
            // CopyID
            // 
            this.CopyID.Name = "CopyID";
            this.CopyID.Size = new System.Drawing.Size(118, 22);
            this.CopyID.Text = "复制ID";
            this.CopyID.Click += new System.EventHandler(this.CopyID_Click);
            // 
            // TableView
            // 
            this.BackColor = System.Drawing.Color.White;
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.DoubleClick += new System.EventHandler(this.TableView_DoubleClick);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TableView_Paint);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TableView_MouseMove);
            this.Click += new System.EventHandler(this.TableView_Click);
            this.Leave += new System.EventHandler(this.TableView_Leave);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.TableView_DragDrop);
            this.ParentChanged += new System.EventHandler(this.TableView_ParentChanged);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TableView_MouseDown);
            this.Enter += new System.EventHandler(this.TableView_Enter);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TableView_MouseUp);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.TableView_DragEnter);
            this.FieldPanel.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
