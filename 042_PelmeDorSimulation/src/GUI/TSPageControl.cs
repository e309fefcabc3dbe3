using System.Windows.Forms;
using NLog;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using TorvoLin;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Simulation.GUI {
    /// <summary>
    /// 仿真器界面
    /// </summary>
    public partial class TSPageControl : UserControl {
    }
}
