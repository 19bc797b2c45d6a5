namespace ExamClient.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0"), DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("ExamClient.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static Bitmap BackspaceImage()
        {
            return (Bitmap)ResourceManager.GetObject("backspace", resourceCulture);
        }

        internal static Bitmap ErrorImage()
        {
            return (Bitmap)ResourceManager.GetObject("error", resourceCulture);
        }

        internal static Bitmap CorrectImage()
        {
            return (Bitmap)ResourceManager.GetObject("correct", resourceCulture);
        }

        internal static Bitmap PauseImage()
        {
            return (Bitmap)ResourceManager.GetObject("pause", resourceCulture);
        }

        internal static Bitmap ReplayImage()
        {
            return (Bitmap)ResourceManager.GetObject("replay", resourceCulture);
        }

        internal static Bitmap StartImage()
        {
            return (Bitmap)ResourceManager.GetObject("start", resourceCulture);
        }

        internal static Bitmap StopImage()
        {
            return (Bitmap)ResourceManager.GetObject("stop", resourceCulture);
        }

        internal static Bitmap ClockImage()
        {
            return (Bitmap)ResourceManager.GetObject("clock", resourceCulture);
        }
    }
}
