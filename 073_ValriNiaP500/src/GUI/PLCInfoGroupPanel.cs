/*
 * Only builds its designer layout of PLC, port, SIM, GPS and LOC group boxes; it has no rendering
 * logic.
 */
using NLog;
using System.Windows.Forms;

namespace ValriNia.P500.GUI
{
    public partial class PLCInfoGroupPanel : UserControl
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        public PLCInfoGroupPanel()
        {
            InitializeComponent();
        }
    }
}
