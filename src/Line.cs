using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace LineControl
{
    /// <summary>
    /// A relation line from StartPoint at the parent view through MiddlePoint to EndPoint at the
    /// child view, solid for LineType 0 and dashed for 1, with a dot at the child end. Every line
    /// covers the whole canvas, so its points are canvas coordinates. A transparent control shows
    /// only its parent's background, not the lines under it, so each line also draws the lines
    /// below it, and the mouse input that reaches it goes to the line under the pointer.
    /// </summary>
    public class Line : Control
    {
        //删除事件
        public delegate void DeleteEvent(string id);
        private event DeleteEvent deleteHandler;
        public event DeleteEvent OnDelete
        {
            add { deleteHandler += value; }
            remove { deleteHandler -= value; }
        }
        //属性事件
        public delegate void EditEvent(string id);
        private event EditEvent editHandler;
        public event EditEvent OnEditEvent
        {
            add { editHandler += value; }
            remove { editHandler -= value; }
        }

        private string id = "";
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        private int lineType = 0;
        public int LineType
        {
            get { return lineType; }
            set { lineType = value; Redraw(); }
        }

        private Point startPoint;
        public Point StartPoint
        {
            get { return startPoint; }
            set { startPoint = value; Redraw(); }
        }

        private Point middlePoint;
        public Point MiddlePoint
        {
            get { return middlePoint; }
            set { middlePoint = value; Redraw(); }
        }

        private Point endPoint;
        public Point EndPoint
        {
            get { return endPoint; }
            set { endPoint = value; Redraw(); }
        }

        /// <summary>
        /// The views at the two ends, either null when its table is not on the canvas, and their
        /// bounds when the line last followed them.
        /// </summary>
        private Control pview;
        private Control cview;
        private Rectangle pbounds;
        private Rectangle cbounds;
        /// <summary>
        /// Where the last mouse press was, and the line under it when the menu opened.
        /// </summary>
        private Point mousePoint;
        private Line target;

        public Line(Control pview, Control cview, Point startPoint, Point middlePoint, Point endPoint)
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            BackColor = Color.Transparent;
            this.pview = pview;
            this.cview = cview;
            this.startPoint = startPoint;
            this.middlePoint = middlePoint;
            this.endPoint = endPoint;
            if (pview != null)
            {
                pbounds = pview.Bounds;
                pview.Move += new EventHandler(view_Changed);
                pview.Resize += new EventHandler(view_Changed);
            }
            if (cview != null)
            {
                cbounds = cview.Bounds;
                cview.Move += new EventHandler(view_Changed);
                cview.Resize += new EventHandler(view_Changed);
            }
            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Items.Add("删除", null, new EventHandler(Delete_Click));
            ContextMenuStrip.Items.Add("属性", null, new EventHandler(Edit_Click));
            ContextMenuStrip.Opening += new CancelEventHandler(ContextMenuStrip_Opening);
        }

        /// <summary>
        /// Stops following the two views.
        /// </summary>
        public void RemoveEvent()
        {
            if (pview != null)
            {
                pview.Move -= new EventHandler(view_Changed);
                pview.Resize -= new EventHandler(view_Changed);
            }
            if (cview != null)
            {
                cview.Move -= new EventHandler(view_Changed);
                cview.Resize -= new EventHandler(view_Changed);
            }
        }

        /// <summary>
        /// The end at a moved or resized view keeps its place relative to the view's bounds, and
        /// the middle point goes back halfway between the ends.
        /// </summary>
        private void view_Changed(object sender, EventArgs e)
        {
            if (sender == pview)
            {
                startPoint = Follow(startPoint, pbounds, pview.Bounds);
                pbounds = pview.Bounds;
            }
            if (sender == cview)
            {
                endPoint = Follow(endPoint, cbounds, cview.Bounds);
                cbounds = cview.Bounds;
            }
            middlePoint = new Point((startPoint.X + endPoint.X) / 2, (startPoint.Y + endPoint.Y) / 2);
            Redraw();
        }

        private static Point Follow(Point p, Rectangle from, Rectangle to)
        {
            int x = from.Width == 0 ? p.X + to.X - from.X : to.X + (p.X - from.X) * to.Width / from.Width;
            int y = from.Height == 0 ? p.Y + to.Y - from.Y : to.Y + (p.Y - from.Y) * to.Height / from.Height;
            return new Point(x, y);
        }

        /// <summary>
        /// The top line shows every line, so all of them are painted again. A line off the canvas
        /// is not painted.
        /// </summary>
        private void Redraw()
        {
            if (Parent == null)
                return;
            foreach (Control ctrl in Parent.Controls)
            {
                if (ctrl is Line)
                    ctrl.Invalidate();
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            Redraw();
        }

        /// <summary>
        /// Mono may still paint a line just taken off the canvas. It draws nothing then, and
        /// raises no Paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (Parent == null)
                return;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            for (int i = Parent.Controls.Count - 1; i > Parent.Controls.GetChildIndex(this); i--)
            {
                if (Parent.Controls[i] is Line)
                    ((Line)Parent.Controls[i]).Draw(e.Graphics);
            }
            Draw(e.Graphics);
            base.OnPaint(e);
        }

        private void Draw(Graphics g)
        {
            using (Pen pen = new Pen(Color.Black, 1))
            {
                if (lineType == 1)
                    pen.DashStyle = DashStyle.Dash;
                g.DrawLines(pen, new Point[] { startPoint, middlePoint, endPoint });
            }
            g.FillEllipse(Brushes.Black, endPoint.X - 3, endPoint.Y - 3, 7, 7);
        }

        /// <summary>
        /// The first line at or below this one in the z-order that passes within 4 px of p.
        /// </summary>
        private Line LineAt(Point p)
        {
            if (Parent == null)
                return Near(p) ? this : null;
            for (int i = Parent.Controls.GetChildIndex(this); i < Parent.Controls.Count; i++)
            {
                Line line = Parent.Controls[i] as Line;
                if (line != null && line.Near(p))
                    return line;
            }
            return null;
        }

        private bool Near(Point p)
        {
            return Distance(p, startPoint, middlePoint) <= 4 || Distance(p, middlePoint, endPoint) <= 4;
        }

        private static double Distance(Point p, Point a, Point b)
        {
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            double t = (dx == 0 && dy == 0) ? 0 : ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / (dx * dx + dy * dy);
            t = Math.Max(0, Math.Min(1, t));
            double x = a.X + t * dx - p.X;
            double y = a.Y + t * dy - p.Y;
            return Math.Sqrt(x * x + y * y);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            mousePoint = e.Location;
            base.OnMouseDown(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            Line line = LineAt(mousePoint);
            if (line != null)
                line.RaiseDoubleClick(e);
        }

        private void RaiseDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
        }

        /// <summary>
        /// The menu opens only over a line, and acts on that line.
        /// </summary>
        private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            target = LineAt(mousePoint);
            e.Cancel = target == null;
        }

        private void Delete_Click(object sender, EventArgs e)
        {
            if (target.deleteHandler != null)
                target.deleteHandler(target.Id);
        }

        private void Edit_Click(object sender, EventArgs e)
        {
            if (target.editHandler != null)
                target.editHandler(target.Id);
        }
    }
}
