using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.UI
{
    /// <summary>
    /// The control the host shows for the add-in (070's SytavikControl loads it from
    /// Sytavik\PelmeDor.UI.dll). It is the GUI stack's root: the project's explorer is put into it
    /// when a project opens, and dialogs take it as their owner.
    /// </summary>
    [ToolboxItem(false)]
    public class SytavikExplorer : UserControl
    {
        public SytavikExplorer()
        {
            this.Name = "SytavikExplorer";
            TAppManager.TApp.GetService<IGUIStack>("GUIStack").RootGUI = this;
        }
    }
}
