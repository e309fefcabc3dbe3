/*
 * Handles the slave-device dialog's events. Loading renders the form, closing releases its
 * resources, and saving validates the input and submits it in the background. Check gathers the
 * device fields from PageControl and the Ethernet and serial lists from the two protocol panels.
 * It writes them onto the JToken held in Tag and returns that token, or null on any failure.
 * saveBtn_Click hands the token to a worker thread, which posts it to the server and then closes
 * the form on the UI thread.
 */
using System;
using System.Windows.Forms;
using NLog;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.CSS.Local;
using System.Threading;

namespace PelmeDor.P700.GUI
{
    public partial class AddCI710SlaveDevicePageForm : IAppUI, IAppUIRender, IAppUICloser
    {
        private JToken Check()
        {
            log.Debug("检查用户的输入是否正确...");
            //从站设备
            JToken jDevice = null;
            //以太网
            JArray ethList = null;
            //串口
            JArray comList = null;

            bool flag = false;
            JToken deviceJToken = null;
            // The && chain stops at the first failing check, so the later panels are not checked
            // once one fails.
            if (this.PageControl.CheckDevice(out deviceJToken)
                && this.ethProtocolConfigPanel.CheckETHList(out ethList)
                && this.comProtocolConfigPanel.CheckCOMList(out comList))
            {
                // The token in Tag is changed in place, so the object the caller supplied is the
                // one that gets sent. If Tag is not a JToken, null is returned even when every
                // check passed.
                jDevice = this.Tag as JToken;
                if (jDevice != null)
                {
                    jDevice["Name"] = deviceJToken["Name"];
                    jDevice["PositionId"] = deviceJToken["PositionId"];
                    jDevice["PositionName"] = deviceJToken["PositionName"];
                    jDevice["Protocol"] = deviceJToken["Protocol"];
                    jDevice["ScanRate"] = deviceJToken["ScanRate"];
                    jDevice["TCPTimeout"] = deviceJToken["TCPTimeout"];
                    jDevice["AddrType"] = deviceJToken["AddrType"];

                    // The panels' lists replace whatever ETHList and COMList the token held
                    // before.
                    jDevice["ETHList"] = ethList;
                    jDevice["COMList"] = comList;
                    //成功
                    flag = true;
                }
            }

            log.Debug("检查完成");
            if (flag)
            {
                return jDevice;
            }
            else
            {
                return null;
            }
        }

        private void AddCI710SlaveDevicePageForm_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }

        private void AddCI710SlaveDevicePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.CloseUI();
        }

        /// <summary>
        /// 重置
        /// </summary>
        private void resetBtn_Click(object sender, EventArgs e)
        {
            // The reset button closes the form without saving anything.
            this.Close();
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void saveBtn_Click(object sender, EventArgs e)
        {
            // While ShieldEvent is set, such as during construction and rendering, a click does
            // nothing.
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;

                JToken deviceJToken = this.Check();
                if (deviceJToken != null)
                {
                    log.Debug("调用异步任务模块修改从站设备");
                    Thread thread = new Thread(() =>
                    {
                        this.ServerClient.CreateRequest("/Business/Slave/AddDevice", deviceJToken).
                        Success(_ =>
                        {
                            log.Debug("异步任务模块成功修改从站设备");
                        }).
                        Error(ex =>
                        {
                            log.Error(ex, "异步任务模块未能成功修改从站设备");
                        }).
                        Request();
                        // Close must run on the thread that owns the controls, so it is marshalled
                        // through RootGUI.Invoke. It runs once Request returns, whether the
                        // Success or the Error callback fired.
                        this.GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                        {
                            this.Close();
                        }));
                    });
                    thread.Start();
                }

                this.ShieldEvent = false;
            }
        }
    }
}
