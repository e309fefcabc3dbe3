/*
 * A fixed-position layout of five device-management group boxes with no behaviour of its own.
 */
using NLog;
using System.Windows.Forms;

namespace ValriNia.P500.GUI
{
    public partial class DeviceManageGroupPanel : UserControl
    {
        static Logger log = LogManager.GetCurrentClassLogger();

        public DeviceManageGroupPanel()
        {
            InitializeComponent();
        }
    }
}
