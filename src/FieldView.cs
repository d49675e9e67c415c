/*
 * A WinForms control that shows one field as an icon next to a caption, and swaps the icon when
 * the field is flagged as a primary key. Each paint lays out the children from the control's
 * current size. A press on the control or its label stores a small box around the press point.
 * Moving outside that box with the left button held starts a Move drag whose data is this control.
 * A hidden multiline text box sits over the label and writes its text back into the caption when
 * it loses focus.
 */
using System;
using System.Windows.Forms;
using DataModel;
using System.Drawing;
using LineControl;
using System.Xml.XPath;
using DevExpress.XtraEditors;

namespace ModelView
{
    public class FieldView : Control
    {
        /// <summary>
        /// A 4x4 box around the last press point, in the coordinates of whichever control got the
        /// press. A press at (10,5) covers x 8..11 and y 3..6, so a move to (12,5) falls outside
        /// it.
        /// </summary>
        System.Drawing.Rectangle moveRet;
        private string fdName;

        public void Fresh()
        {
        }

        public string FdName
        {
            get { return fdName; }
            // The caption label's TextChanged handler re-raises the change as this control's
            // TextChanged.
            set 
            { 
                fdName = value;
                this.CaptionLabel.Text = this.fdName;
            }
        }

        private Boolean isPKey;
        public Boolean IsPKey
        {
            get { return isPKey; }
            // Both branches assign an image, so the icon always matches the last value set.
            set 
            {
                isPKey = value;
                if (isPKey)
                {
                    this.ImagBox.Image = global::ModelView.Properties.Resources.RKEYFIELD;
                }
                else
                {
                    this.ImagBox.Image = global::ModelView.Properties.Resources.FIELD;
                }
            }
        
        }

        /// <summary>
        /// Shared by the control's and the label's mouse handlers, and cleared by a mouse-up on
        /// either.
        /// </summary>
        Boolean mouseDown=false;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// EditBox is parented to the label and sized to it, so when shown it covers the caption
        /// text.
        /// </summary>
        public FieldView()
        {
            InitializeComponent();
            
            this.ImagBox.Parent = this;
            this.ImagBox.Left = 0;
            this.ImagBox.Top = 0;
            this.CaptionLabel.Parent = this;
            this.CaptionLabel.Top = 0;
            this.EditBox.Parent = this.CaptionLabel;
            this.EditBox.Left = 0;
            this.EditBox.Top = 0;
            this.EditBox.Height = CaptionLabel.Height;
            this.EditBox.Width = this.CaptionLabel.Width;

        }

        /// <summary>
        /// With a 100x20 control, the icon is 20x20 and the label is 78 wide at left 22. The
        /// caption font is 19 px and the edit font 20 px.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            ImagBox.Height = this.Height;
            ImagBox.Width = this.Height;
            CaptionLabel.Height = this.Height;
            CaptionLabel.Width = this.Width - ImagBox.Width-2;

            this.CaptionLabel.Font = new Font("宋体",this.Height-1, FontStyle.Regular, GraphicsUnit.Pixel);
            this.CaptionLabel.Left = ImagBox.Right + 2;
            this.EditBox.Font = new Font("宋体", this.CaptionLabel.Height, FontStyle.Regular, GraphicsUnit.Pixel);
            this.EditBox.Height = CaptionLabel.Height;

            base.OnPaint(pe);
        }

        private void CaptionLabel_Click(object sender, EventArgs e)
        {
            this.CaptionLabel.Focus();
        }

        /// <summary>
        /// Hiding the box comes before the commit, and the commit goes through FdName so the label
        /// shows the edited text.
        /// </summary>
        private void EditBox_Leave(object sender, EventArgs e)
        {
            this.EditBox.Visible = false;
            this.FdName = this.EditBox.Text;

        }

        private void CaptionLabel_DoubleClick(object sender, EventArgs e)
        {
            this.OnDoubleClick(e);
        }

        /// <summary>
        /// No movement threshold here; any press on the icon starts a drag at once.
        /// </summary>
        private void ImagBox_MouseDown(object sender, MouseEventArgs e)
        {
            this.DoDragDrop(this, DragDropEffects.Move);
        }

        /// <summary>
        /// Highlights the caption while the label has focus; a click on the label gives it focus.
        /// </summary>
        private void CaptionLabel_Enter(object sender, EventArgs e)
        {
            CaptionLabel.BackColor = Color.DarkBlue;
            CaptionLabel.ForeColor = Color.White;
        }

        private void CaptionLabel_Leave(object sender, EventArgs e)
        {
            CaptionLabel.BackColor = Color.White;
            CaptionLabel.ForeColor = Color.Black;
        }

        private void EditBox_VisibleChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// These drag handlers only set the Move effect and never read the dropped data.
        /// </summary>
        private void FieldView_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        private void CaptionLabel_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        private void CaptionLabel_DragDrop(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        private void FieldView_DragDrop(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        private void CaptionLabel_TextChanged(object sender, EventArgs e)
        {
            this.OnTextChanged(e);
        }

        private void FieldView_TextChanged(object sender, EventArgs e)
        {

        }

        private void FieldView_MouseDown(object sender, MouseEventArgs e)
        {
            moveRet=new Rectangle(e.X-2, e.Y-2, 4, 4);
            mouseDown = true;
        }

        private void FieldView_MouseMove(object sender, MouseEventArgs e)
        {
            // Starts the drag only once the pointer has left the press box with the left button
            // still held.
            if ((e.Button == MouseButtons.Left && !moveRet.Contains(e.Location)) && (mouseDown))
                this.DoDragDrop(this, DragDropEffects.Move);
        }

        private void FieldView_MouseUp(object sender, MouseEventArgs e)
        {
            mouseDown = false;
        }

        private void CaptionLabel_MouseDown(object sender, MouseEventArgs e)
        {
            moveRet=new Rectangle(e.X-2, e.Y-2, 4, 4);
            mouseDown = true;
        }

        private void CaptionLabel_MouseMove(object sender, MouseEventArgs e)
        {

            if ((e.Button == MouseButtons.Left && !moveRet.Contains(e.Location)) && (mouseDown))
                this.DoDragDrop(this, DragDropEffects.Move);
        }

        private void CaptionLabel_MouseUp(object sender, MouseEventArgs e)
        {
            mouseDown = false;
        }

        #region 组件设计器生成的代码
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.CaptionLabel = new System.Windows.Forms.Label();
            this.EditBox = new System.Windows.Forms.TextBox();
            this.ImagBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.ImagBox)).BeginInit();
            this.SuspendLayout();
            // 
            // CaptionLabel
            // 
            this.CaptionLabel.BackColor = System.Drawing.SystemColors.Window;
            this.CaptionLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.CaptionLabel.Location = new System.Drawing.Point(0, 0);
            this.CaptionLabel.Name = "CaptionLabel";
            this.CaptionLabel.Size = new System.Drawing.Size(100, 23);
            this.CaptionLabel.TabIndex = 0;
            this.CaptionLabel.Text = "label1cccccc";
            this.CaptionLabel.TextChanged += new System.EventHandler(this.CaptionLabel_TextChanged);
            this.CaptionLabel.DoubleClick += new System.EventHandler(this.CaptionLabel_DoubleClick);
            this.CaptionLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CaptionLabel_MouseMove);
            this.CaptionLabel.Click += new System.EventHandler(this.CaptionLabel_Click);
            this.CaptionLabel.Leave += new System.EventHandler(this.CaptionLabel_Leave);
            this.CaptionLabel.DragDrop += new System.Windows.Forms.DragEventHandler(this.CaptionLabel_DragDrop);
            this.CaptionLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CaptionLabel_MouseDown);
            this.CaptionLabel.Enter += new System.EventHandler(this.CaptionLabel_Enter);
            this.CaptionLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CaptionLabel_MouseUp);
            this.CaptionLabel.DragEnter += new System.Windows.Forms.DragEventHandler(this.CaptionLabel_DragEnter);
            // 
            // EditBox
            // 
            this.EditBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.EditBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EditBox.Font = new System.Drawing.Font("宋体", 5.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.EditBox.Location = new System.Drawing.Point(0, 0);
            this.EditBox.Multiline = true;
            this.EditBox.Name = "EditBox";
            this.EditBox.Size = new System.Drawing.Size(100, 21);
            this.EditBox.TabIndex = 0;
            this.EditBox.Visible = false;
            this.EditBox.VisibleChanged += new System.EventHandler(this.EditBox_VisibleChanged);
            this.EditBox.Leave += new System.EventHandler(this.EditBox_Leave);
            // 
            // ImagBox
            // 
            this.ImagBox.Image = global::ModelView.Properties.Resources.FIELD;
            this.ImagBox.Location = new System.Drawing.Point(0, 0);
            this.ImagBox.Name = "ImagBox";
            this.ImagBox.Size = new System.Drawing.Size(100, 50);
            this.ImagBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ImagBox.TabIndex = 0;
            this.ImagBox.TabStop = false;
            this.ImagBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ImagBox_MouseDown);
            // 
            // FieldView
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Size = new System.Drawing.Size(100, 20);
            this.TextChanged += new System.EventHandler(this.FieldView_TextChanged);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FieldView_MouseMove);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.FieldView_DragDrop);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FieldView_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FieldView_MouseUp);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.FieldView_DragEnter);
            ((System.ComponentModel.ISupportInitialize)(this.ImagBox)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label CaptionLabel;
        private System.Windows.Forms.TextBox EditBox;
        private System.Windows.Forms.PictureBox ImagBox;
        #endregion
    }
}
