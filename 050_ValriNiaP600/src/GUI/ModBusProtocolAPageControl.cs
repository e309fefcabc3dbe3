/*
 * Splits one JSON record into its RTU and TCP parts and shows each part in an injected child page
 * inside its own group box. Check merges what the two children return back into one object.
 * RenderUI must run after Tag is set, and CloseUI closes and releases both children.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Windows.Forms;


namespace ValriNia.P600.GUI
{
    [ToolboxItem(false), AppUI(Name = "ModBusProtocolAPageControl", Type = typeof(ModBusProtocolAPageControl))]
    public partial class ModBusProtocolAPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource("ModBusRTUProtocolAPageControl")] public ModBusRTUProtocolAPageControl RTUProtocolPageControl;

        [AppResource("ModBusTCPProtocolAPageControl")] public ModBusTCPProtocolAPageControl TCPProtocolPageControl;

        public ModBusProtocolAPageControl() { InitializeComponent(); }


        #region IUINode

        public void RenderUI()
        {
            // Layout is suspended on this control and on each container while the children are
            // added. It is then resumed in reverse order with a pending layout, so sizes are
            // worked out once after all additions.
            this.SuspendLayout();

            centerTLP.SuspendLayout();
            rtuGB.SuspendLayout();
            tcpGB.SuspendLayout();

            if (this.Tag is JToken bean)
            {
                // A child is rendered and added only when its key exists; for example, a record
                // with only "RTU" leaves the TCP box empty.
                JToken protocolA = bean["RTU"];
                if (null != protocolA)
                {
                    RTUProtocolPageControl.Tag = protocolA;
                    RTUProtocolPageControl.RenderUI();
                    RTUProtocolPageControl.Dock = DockStyle.Fill;
                    RTUProtocolPageControl.Margin = new Padding() { All = 0 };
                    rtuGB.Controls.Add(RTUProtocolPageControl);
                }

                JToken protocolB = bean["TCP"];
                if (null != protocolB)
                {
                    TCPProtocolPageControl.Tag = protocolB;
                    TCPProtocolPageControl.RenderUI();
                    TCPProtocolPageControl.Dock = DockStyle.Fill;
                    TCPProtocolPageControl.Margin = new Padding() { All = 0 };
                    tcpGB.Controls.Add(TCPProtocolPageControl);
                }
            }

            tcpGB.ResumeLayout(true);
            rtuGB.ResumeLayout(true);
            centerTLP.ResumeLayout(true);

            this.ResumeLayout(true);
        }

        public void CloseUI()
        {
            if (null != RTUProtocolPageControl)
            {
                RTUProtocolPageControl.CloseUI();
                RTUProtocolPageControl = null;
            }
            if (null != TCPProtocolPageControl)
            {
                TCPProtocolPageControl.CloseUI();
                TCPProtocolPageControl = null;
            }
        }

        #endregion

        #region IUI

        /// <summary>
        /// Returns null when Tag is not a JToken or when either child rejects its input, and the
        /// TCP page is not checked once RTU fails. On success the result is {"RTU": ..., "TCP":
        /// ...}, built from the two children's results.
        /// </summary>
        public JToken Check()
        {
            JToken json = null;
            if (!(this.Tag is JToken bean)) return json;

            JToken a = RTUProtocolPageControl.Check();
            if (null == a) return json;

            JToken b = TCPProtocolPageControl.Check();
            if (null == b) return json;

            json = new JObject();
            json["RTU"] = a;
            json["TCP"] = b;

            return json;
        }

        #endregion
    }
}
