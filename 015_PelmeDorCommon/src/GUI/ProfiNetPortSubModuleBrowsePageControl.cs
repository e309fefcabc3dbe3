/*
 * Shows one port submodule as read-only text, taken from the JToken held in Tag. RenderUI first
 * blanks every field, then fills name, position, rate, monitor, autonegotiation and info from that
 * token. The stored transmission rate is sent with its TGSDId to the configuration service to get
 * a display name, and the raw value is kept when no name comes back. The two flags appear as the
 * yes/no texts translated by LanguageHelper, and CloseUI drops both service references.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetPortSubModuleBrowsePageControl", Type = typeof(ProfiNetPortSubModuleBrowsePageControl))]
    public partial class ProfiNetPortSubModuleBrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// Needed by RenderUI for the rate lookup; nothing here assigns it except CloseUI, which
        /// clears it, so it has to be set before RenderUI runs.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        public ProfiNetPortSubModuleBrowsePageControl()
        {
            InitializeComponent();
        }//end ProfiNetPortSubModuleBrowsePageControl

        public void RenderUI()
        {
            // Clearing comes first so that a missing or non-JSON Tag leaves an empty page, not
            // values left over from an earlier render.
            nameTB.Text = null;
            positionTB.Text = null;
            rateTB.Text = null;
            monitorTB.Text = null;
            autoTB.Text = null;
            descRTB.Text = null;

            JToken tagObject = this.Tag as JToken;
            if (tagObject == null) return;


            string name = tagObject.Value<string>("Name");
            nameTB.Text = name;


            string position = tagObject.Value<string>("PositionName");
            positionTB.Text = position;


            string rate = tagObject.Value<string>("TransmissionRate");
            // Starts as the raw stored rate and is replaced only by a looked-up name, so the box
            // always shows something when the token has a rate.
            string rateValue = rate;

            string rateGSDId = tagObject.Value<string>("TGSDId");

            //根据GSD文档ID和数值获取传输速率的名称
            log.Debug("调用配置模块获取PROFINET传输速率");
            JToken rateJToken = null;

            // The request body pairs the GSD document id with the raw rate, e.g. TGSDId "g1" and
            // rate "100" are sent as {TGSDId:"g1", Value:"100"}.
            JToken p = new JObject();
            p["TGSDId"] = rateGSDId;
            p["Value"] = rateValue;

            ServerClient.CreateRequest("/Config/ProfiNet/Transmission/GetRateByValue", p).
                Success(delegate (object rateObject)
                {
                    log.Debug("配置模块成功获取PROFINET传输速率");
                    rateJToken = rateObject as JToken;
                }).
                Error(delegate (Exception ex)
                {
                    log.Error(ex, "配置模块未能成功获取PROFINET传输速率");
                }).
                Request();

            // rateJToken is read straight after Request() returns, so the name is used only if
            // Success has set it by then; on error or a non-token result the raw rate stays.
            if (rateJToken != null)
            {
                rateValue = rateJToken.Value<string>("Name");
            }

            rateTB.Text = rateValue;


            string yesText = LanguageHelper.Translate("${ProfiNet.GUI.Port.Sub.Module.Yes}");
            string noText = LanguageHelper.Translate("${ProfiNet.GUI.Port.Sub.Module.No}");


            bool monitor = tagObject.Value<bool>("Monitor");
            if (monitor)
            {
                monitorTB.Text = yesText;
            }
            else
            {
                monitorTB.Text = noText;
            }


            bool auto = tagObject.Value<bool>("EnableAutonegotiation");
            if (auto)
            {
                autoTB.Text = yesText;
            }
            else
            {
                autoTB.Text = noText;
            }
            

            string desc = tagObject.Value<string>("Info");
            descRTB.Text = desc;
        }//end RenderUI

        /// <summary>
        /// Releases the injected services; RenderUI dereferences both, so it is not to be called
        /// after this.
        /// </summary>
        public void CloseUI()
        {
            ServerClient = null;
            LanguageHelper = null;
        }//end CloseUI
    }//end ProfiNetPortSubModuleBrowsePageControl
}//end namespace
