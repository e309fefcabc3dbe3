/*
 * Menu entry that toggles the enabled state of one serial port, whose JToken is held in Tag.
 * RenderUI shows the port's name and marks it with a check image when enabled. A click sends the
 * inverted Enable value to the server and writes it back into the Tag. It then updates the image
 * and invokes OnUpdateEnable so the owning hub can rebuild its tree.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;

namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "COMToolStripMenuItem", Type = typeof(COMToolStripMenuItem))]
    public class COMToolStripMenuItem : ToolStripMenuItem, IAppUI
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 屏蔽事件
        /// </summary>
        private bool ShieldEvent;
        /// <summary>
        /// 更新启用状态委托
        /// </summary>
        public Action OnUpdateEnable;

        /// <summary>
        /// 事件服务客户端实例
        /// </summary>
		[AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        /// <summary>
        /// 构造方法
        /// </summary>
        public COMToolStripMenuItem()
        {
            this.Name = "COMToolStripMenuItem";
            this.Text = "COM";
            this.Click += new EventHandler(this.COMToolStripMenuItem_Click);
        }

        /// <summary>
        /// 菜单项的Click事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void COMToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Re-entry guard: a Click raised while a previous click is still being handled,
            // including during the OnUpdateEnable callback, is ignored.
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                JToken del = this.Tag as JToken;
                if (del != null)
                {
                    string resourceId = del.Value<string>("Id");
                    bool isUse = del.Value<bool>("Enable");
                    // Example: a Tag with Enable true sends Enable false for this PortId; a
                    // missing Tag or non-JToken Tag skips the whole toggle.
                    isUse = !isUse;
                    log.Debug("调用数据库模块修改串行端口的启用状态");
                    JToken modifyEnableJToken = new JObject();
                    modifyEnableJToken["PortId"] = resourceId;
                    modifyEnableJToken["Enable"] = isUse;
                    ServerClient
                        .CreateRequest("/COM/UpdateEnable", modifyEnableJToken)
                        .Success(_ =>
                        {
                            log.Debug("数据库模块成功修改串行端口的启用状态");
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "数据库模块未能成功修改串行端口的启用状态");
                        })
                        .Request();

                    // The Tag is updated after Request returns without looking at which callback
                    // ran, so the next click flips from this stored value.
                    del["Enable"] = isUse;
                    if (isUse)
                    {
                        this.Image = CPUResource.Checked;
                    }
                    else
                    {
                        this.Image = null;
                    }
                    // The callback is null after CloseUI or if the owner never set it; in that
                    // case only the item's own state changes.
                    if (this.OnUpdateEnable != null)
                    {
                        this.OnUpdateEnable();
                    }
                }

                ShieldEvent = false;
            }
        }

        #region 菜单方法

        /// <summary>
        /// 渲染界面
        /// </summary>
        public void RenderUI()
        {
            JToken del = this.Tag as JToken;
            if (del != null)
            {
                string resourceName = del.Value<string>("Name");
                bool isUse = del.Value<bool>("Enable");
                this.Text = resourceName;
                if (isUse)
                {
                    // RenderUI only sets the check image for enabled ports and leaves Image
                    // untouched otherwise.
                    this.Image = CPUResource.Checked;
                }
            }
        }


        /// <summary>
        /// 关闭界面
        /// </summary>
        public void CloseUI()
        {
            this.ServerClient = null;
            // Dropping the delegate removes this item's reference back to the hub node that set
            // it.
            this.OnUpdateEnable = null;
        }
        #endregion 菜单方法
    }
}
