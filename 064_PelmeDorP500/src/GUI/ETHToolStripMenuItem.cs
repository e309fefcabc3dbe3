/*
 * Shows one Ethernet port as a menu item and toggles its enabled flag when clicked. The port is a
 * JToken placed in Tag with Name, Enable and Id fields, and RenderUI copies Name into the text and
 * shows the check image when Enable is true. A click inverts Enable and sends PortId and the new
 * value to the /ETH/UpdateEnable request. It then writes the new value back into the same Tag
 * token, swaps the image and calls OnUpdateEnable. Tag and ServerClient must be set before the
 * first click.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using PelmeDor.P500;
namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "ETHToolStripMenuItem", Type = typeof(ETHToolStripMenuItem))]
    public class ETHToolStripMenuItem : ToolStripMenuItem, IAppUI
    {
        /// <summary>
        /// Invoked at the end of each toggle so the owner can refresh related menu items; while it
        /// is null, no call is made.
        /// </summary>
        public Action OnUpdateEnable;

        [Mimevan.Tools.App.Local.AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Set while a click is being handled, so a click raised during that time is ignored.
        /// </summary>
        private bool ShieldEvent;

        public void RenderUI()
        {
            // A Tag that is not a JToken leaves the default text set in the constructor.
            JToken eTHPortJToken = this.Tag as JToken;
            if(eTHPortJToken != null)
            {
                string name   = eTHPortJToken.Value<string>("Name");
                bool   enable = eTHPortJToken.Value<bool>("Enable");

                this.Text = name;
                if(enable)
                {
                    this.Image = PelmeDor.P500.CPUResource.Checked;
                }
            }
        }

        public void CloseUI()
        {
            this.ServerClient   = null;
            this.OnUpdateEnable = null;
        }


        public ETHToolStripMenuItem()
        {
            this.Name  = "ETHItemButton";
            this.Text  = "ETH Item Button";
            this.Click += new EventHandler(ETHToolStripMenuItem_Click);
            this.ShieldEvent = false;
        }

        private void ETHToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if(!ShieldEvent)
            {
                ShieldEvent = true;
                // With no JToken in Tag, the click does nothing except set and clear the guard.
                JToken eTHPortJToken = this.Tag as JToken;
                if(eTHPortJToken != null)
                {
                    //获取属性值
                    string id     = eTHPortJToken.Value<string>("Id");
                    bool   enable = eTHPortJToken.Value<bool>("Enable");

                    //取反
                    enable = !enable;

                    //调用数据库模块修改以太网端口的可用状态
                    log.Debug("调用数据库模块修改网络端口的启用状态");
                    JToken updateRequestJToken = new JObject();
                    updateRequestJToken["PortId"] = id;
                    updateRequestJToken["Enable"]  = enable;

                    // The Tag and the image are updated straight after Request returns, whichever
                    // of the two callbacks ran, so Tag holds the new value even when the error was
                    // only logged.
                    this.ServerClient.CreateRequest("/ETH/UpdateEnable", updateRequestJToken)
                                    .Success(delegate(object _)
                                    {
                                        log.Debug("数据库模块成功修改网络端口的启用状态");
                                    })
                                    .Error(delegate(Exception ex)
                                    {
                                        log.Error(ex, "数据库模块未能成功修改网络端口的启用状态");
                                    })
                                    .Request();

                    //更新配置值
                    eTHPortJToken["Enable"] = enable;
                    //更新启用图标
                    if(enable)
                    {
                        this.Image = PelmeDor.P500.CPUResource.Checked;
                    }
                    else
                    {
                        this.Image = null;
                    }
                    //更新以太网端口菜单项
                    if(this.OnUpdateEnable != null) this.OnUpdateEnable();
                }
                // Cleared outside the Tag check, so the guard is reset even when Tag holds no
                // JToken.
                ShieldEvent = false;
            }
        }
    }
}
