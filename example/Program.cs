using System;
using System.Windows.Forms;

namespace Example
{
    /// <summary>
    /// A window that hosts ModelView with the in-memory host.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            MemoryHost host = new MemoryHost();
            ModelView.ModelView view = new ModelView.ModelView(host, host);
            host.View = view;
            view.Dock = DockStyle.Fill;
            Form form = new Form();
            form.Text = "ModelView";
            form.ClientSize = new System.Drawing.Size(900, 600);
            form.Controls.Add(view);
            Application.Run(form);
        }
    }
}
