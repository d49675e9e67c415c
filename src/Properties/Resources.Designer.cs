namespace ModelView.Properties {
    using System;

    /// <summary>
    ///   Strongly typed access to Resources.resx.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ModelView.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Bitmap FIELD {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("FIELD", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap RKEYFIELD {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("RKEYFIELD", resourceCulture)));
            }
        }
    }
}
