using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;

namespace PelmeDor.P700.GUI
{
    public partial class ChannelGroupHubTreeNode : TRTreeNode
    {
        [AppResource]
        public IEventServerClient ServerClient;
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Hub node for channel groups: not a folder, and one image key for every state so the icon
        /// never changes on expand or select.
        /// </summary>
        public ChannelGroupHubTreeNode()
        {
            IsFolder = false;
            ExpandImageKey = "SlaveDevice";
            CollapseImageKey = "SlaveDevice";
            ImageKey = "SlaveDevice";
            SelectedImageKey = "SlaveDevice";
            Text = "Channel Group Hub";
        }

        /// <summary>
        /// Rebuilds the hub's child nodes; each hub fills it from its own module list.
        /// </summary>
        public virtual void FlushModuleList()
        {
        }
    }
}
