/*
 * Spreads up to four network port entries from a JSON array over four fixed port panels, in array
 * order, and renders them read-only. The array arrives in Tag from the parent info panel before
 * RenderUI is called.
 */
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace ValriNia.P500.GUI
{
    public partial class ETHInfoGroupPanel : UserControl, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public ETHInfoGroupPanel()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            var ethInfoArray = this.Tag as JArray;
            // The nested checks hand out entries by position: with two entries, panels 1 and 2 get
            // them and panels 3 and 4 keep their earlier Tag; entries past the fourth are never
            // shown.
            if (ethInfoArray != null && ethInfoArray.Count > 0)
            {
                var ethInfo1 = ethInfoArray.ElementAt(0);
                ethInfoPanel1.Tag = ethInfo1;
                if(ethInfoArray.Count > 1)
                {
                    var ethInfo2 = ethInfoArray.ElementAt(1);
                    ethInfoPanel2.Tag = ethInfo2;
                    if (ethInfoArray.Count > 2)
                    {
                        var ethInfo3 = ethInfoArray.ElementAt(2);
                        ethInfoPanel3.Tag = ethInfo3;
                        if (ethInfoArray.Count > 3)
                        {
                            var ethInfo4 = ethInfoArray.ElementAt(3);
                            ethInfoPanel4.Tag = ethInfo4;
                        }
                    }
                }
            }

            // ReadOnly is set before each RenderUI so every panel, filled or not, renders with it
            // already true.
            this.ethInfoPanel1.ReadOnly = true;
            this.ethInfoPanel2.ReadOnly = true;
            this.ethInfoPanel3.ReadOnly = true;
            this.ethInfoPanel4.ReadOnly = true;
            this.ethInfoPanel1.RenderUI();
            this.ethInfoPanel2.RenderUI();
            this.ethInfoPanel3.RenderUI();
            this.ethInfoPanel4.RenderUI();
        }

        public void CloseUI()
        {
            this.ethInfoPanel1.CloseUI();
            this.ethInfoPanel2.CloseUI();
            this.ethInfoPanel3.CloseUI();
            this.ethInfoPanel4.CloseUI();
        }


    }
}
