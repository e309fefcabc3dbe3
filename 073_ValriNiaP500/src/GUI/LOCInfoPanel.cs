/*
 * Shows four read-only channel counts taken from a JSON token in Tag. RenderUI is the only method
 * that does work, and the panel keeps no state and reports no edits.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using System.Windows.Forms;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.GUI
{
    /// <summary>
    /// 底层板卡信息显示面板
    /// </summary>
    public partial class LOCInfoPanel : UserControl, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public LOCInfoPanel()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            // If Tag holds no JToken, all four boxes are cleared. A key missing from the token
            // gives null from Value<string>, which a TextBox shows as empty.
            JToken devInfo = this.Tag as JToken;
            if (devInfo != null)
            {
                string doCount = devInfo.Value<string>("DOCount");
                string diCount = devInfo.Value<string>("DICount");
                string aoCount = devInfo.Value<string>("AOCount");
                string aiCount = devInfo.Value<string>("AICount");

                doCountTB.Text = doCount;
                diCountTB.Text = diCount;
                aoCountTB.Text = aoCount;
                aiCountTB.Text = aiCount;
            }
            else
            {
                doCountTB.Text = "";
                diCountTB.Text = "";
                aoCountTB.Text = "";
                aiCountTB.Text = "";
            }
        }


        /// <summary>
        /// 必须实现的方法
        /// </summary>
        public void CloseUI()
        {
        }
    }
}
