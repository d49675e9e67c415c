using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using System.Xml;
using DataModelFrame;
using Example;
using ModelView;

namespace Tests
{
    /// <summary>
    /// Records each call that ModelView makes on the example's host and hands it on. A method
    /// named in Returns answers with that value instead, one named Throws throws.
    /// </summary>
    class Recorder : RealProxy
    {
        private readonly object target;
        private readonly List<string> calls;
        public readonly Dictionary<string, object> Returns = new Dictionary<string, object>();
        public string Throws;

        public Recorder(Type type, object target, List<string> calls) : base(type)
        {
            this.target = target;
            this.calls = calls;
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            calls.Add(call.MethodName + "(" + string.Join(", ", call.InArgs) + ")");
            if (call.MethodName == Throws)
                return new ReturnMessage(new InvalidOperationException("服务器无法连接"), call);
            if (Returns.ContainsKey(call.MethodName))
                return new ReturnMessage(Returns[call.MethodName], null, 0, call.LogicalCallContext, call);
            try
            {
                return new ReturnMessage(call.MethodBase.Invoke(target, call.InArgs), null, 0, call.LogicalCallContext, call);
            }
            catch (TargetInvocationException e)
            {
                return new ReturnMessage(e.InnerException, call);
            }
        }
    }

    /// <summary>
    /// A shown window with a ModelView joined to the example's host as the example joins it,
    /// through recorders. The sample model's ids: db1, region rg2 holding ds3 部门, ds4 员工 and
    /// ds5 工资, relation rl6 (ds3 to ds4), view ds7, SQL ds8, procedure ds9.
    /// </summary>
    public class Harness : IDisposable
    {
        protected readonly MemoryHost host = new MemoryHost();
        protected readonly List<string> calls = new List<string>();
        internal readonly Recorder model;
        internal readonly Recorder control;
        protected readonly ModelView.ModelView view;
        protected readonly Form form = new Form();

        private readonly List<Exception> errors = new List<Exception>();

        public Harness()
        {
            Application.ThreadException += OnThreadException;
            model = new Recorder(typeof(IDataModel), host, calls);
            control = new Recorder(typeof(IModelViewControl), host, calls);
            view = new ModelView.ModelView((IDataModel)model.GetTransparentProxy(), (IModelViewControl)control.GetTransparentProxy());
            host.View = view;
            view.Dock = DockStyle.Fill;
            form.ClientSize = new Size(900, 600);
            form.Controls.Add(view);
            form.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// A handler that threw while the window's messages were handled fails the test.
        /// </summary>
        public void Dispose()
        {
            form.Dispose();
            Application.ThreadException -= OnThreadException;
            if (errors.Count > 0)
                throw errors[0];
        }

        private void OnThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            errors.Add(e.Exception);
        }

        protected static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Calls a protected or private method, e.g. a control's OnClick, as its own input would.
        /// </summary>
        protected static void Call(object owner, string method, params object[] args)
        {
            owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
            Application.DoEvents();
        }

        /// <summary>
        /// Raises one of the host's model events.
        /// </summary>
        protected void Raise(string name, params object[] args)
        {
            ((Delegate)typeof(MemoryHost).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(host)).DynamicInvoke(args);
        }

        protected TreeView Tree
        {
            get { return Get<TreeView>(view, "modelTree"); }
        }

        protected Panel Canvas
        {
            get { return Get<Panel>(view, "ERPanel"); }
        }

        protected XmlDocument Region
        {
            get { return host.GetRegionInfo("db1", "rg2"); }
        }

        protected TreeNode Node(string name)
        {
            return Tree.Nodes.Find(name, true).FirstOrDefault();
        }

        protected void Select(string name)
        {
            Tree.SelectedNode = Node(name);
        }

        protected ToolStripItem Item(string name)
        {
            return Get<ToolStripItem>(view, name);
        }

        protected void Click(string item)
        {
            Item(item).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Opens the tree's context menu on the selected node, as a right-click does.
        /// </summary>
        protected void OpenMenu()
        {
            ContextMenuStrip menu = Get<ContextMenuStrip>(view, "contextMenuStrip1");
            menu.Show(Tree, new Point(20, 20));
            Application.DoEvents();
            menu.Close();
        }

        protected void Load()
        {
            host.GetDataObjectsModel();
        }

        protected void ShowRegion(string region = "Region_rg2")
        {
            Select(region);
            Click("eR图ToolStripMenuItem");
        }

        /// <summary>
        /// Drops data on target at a point of its own, as the end of a mouse drag does.
        /// </summary>
        protected static void Drop(Control target, object data, Point at)
        {
            Point screen = target.PointToScreen(at);
            Call(target, "OnDragDrop", new DragEventArgs(new DataObject(data), 0, screen.X, screen.Y, DragDropEffects.Move, DragDropEffects.Move));
        }

        protected static string[] Fields(TableView table, int panel)
        {
            SplitContainer lists = Get<SplitContainer>(table, "FieldPanel");
            Control list = panel == 1 ? (Control)lists.Panel1 : lists.Panel2;
            return list.Controls.Cast<FieldView>().Select(f => f.FdName).ToArray();
        }

        protected static string Value(XmlDocument doc, string xpath)
        {
            return doc.SelectSingleNode(xpath).Value;
        }

        /// <summary>
        /// Answers the next modal dialog not yet answered, a MessageBox or the OpenForm, with result
        /// once fill has typed into it. Returns the texts that the dialog showed.
        /// </summary>
        private readonly List<Form> answered = new List<Form>();

        protected List<string> Answer(DialogResult result, Action<Form> fill = null)
        {
            List<string> seen = new List<string>();
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && !answered.Contains(f));
                if (dialog == null)
                    return;
                timer.Stop();
                answered.Add(dialog);
                seen.Add(dialog.Text);
                foreach (FieldInfo field in dialog.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => f.FieldType == typeof(string)))
                    seen.Add((string)field.GetValue(dialog));
                if (fill != null)
                    fill(dialog);
                dialog.DialogResult = result;
            };
            timer.Start();
            return seen;
        }
    }
}
