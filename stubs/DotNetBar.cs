// Stand-in for DevComponents.DotNetBar, a commercial Windows Forms control suite that no registry
// serves: plain Windows Forms controls under its names, with the members this program calls.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eStyle
    {
    }

    public enum eTaskDialogButton
    {
    }

    public class OfficeForm : Form
    {
    }

    public class ButtonX : Button
    {
    }

    public class LabelX : Label
    {
    }

    /// <summary>
    /// Holds the visual style every window is meant to take; plain controls draw as they are.
    /// </summary>
    public class StyleManager : Component
    {
        public static eStyle Style;

        public StyleManager(IContainer container)
        {
            container.Add(this);
        }
    }
}
