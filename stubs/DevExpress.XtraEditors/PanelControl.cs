// Stand-in for DevExpress.XtraEditors.PanelControl, which no registry here serves: a Panel
// that takes its back colour from Appearance when Appearance.Options.UseBackColor is set.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class PanelControl : Panel, ISupportInitialize
    {
        private readonly AppearanceObject appearance = new AppearanceObject();

        public AppearanceObject Appearance
        {
            get { return appearance; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            if (appearance.Options.UseBackColor)
                BackColor = appearance.BackColor;
        }
    }

    public class AppearanceObject
    {
        private readonly AppearanceOptions options = new AppearanceOptions();

        public Color BackColor { get; set; }

        public AppearanceOptions Options
        {
            get { return options; }
        }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
    }
}
