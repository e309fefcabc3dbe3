/*
 * Shows one variable group's input and output address editors side by side and saves both.
 * RenderUI asks the business module's GetGroupList endpoint for the groups under the Id in Tag. It
 * gives each returned entry to the input or output child according to its IOType, then renders
 * both children into their panels. UpdateHub saves the input side first and the output side only
 * if that succeeded. CloseUI closes both children and clears the references.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetVariableGroupHubEditPageControl",
        Type = typeof(ProfiNetVariableGroupHubEditPageControl))]
    public class ProfiNetVariableGroupHubEditPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Child editors. Each receives one group entry as its Tag, and its UpdateAddress returns
        /// true when it received none.
        /// </summary>
        [AppResource("ProfiNetInputAddressEditPageControl")]
        public ProfiNetInputAddressEditPageControl InputPageControl;
        [AppResource("ProfiNetOutputAddressEditPageControl")]
        public ProfiNetOutputAddressEditPageControl OutputPageControl;

        private IContainer components = null;
        private TableLayoutPanel centerTLP;
        private Panel addrInPanel;
        private Panel addrOutPanel;

        public ProfiNetVariableGroupHubEditPageControl()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            JToken tag = Tag as JToken;
            if (tag != null)
            {
                string id = tag.Value<string>("Id");

                log.Debug("调用业务模块获取PROFINET变量分组列表");
                JArray groupJArray = null;
                // groupJArray stays null if the reply is not a JArray or the Error callback runs;
                // then no child gets a Tag from here.
                ServerClient.CreateRequest("/Business/ProfiNet/Variable/GetGroupList", id)
                    .Success(groupListObject =>
                    {
                        log.Debug("业务模块成功获取PROFINET变量分组列表");
                        groupJArray = groupListObject as JArray;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "业务模块未能成功获取PROFINET变量分组列表");
                    })
                    .Request();

                if (groupJArray != null && groupJArray.Count >= 1)
                {
                    // Entries are routed by IOType. If two entries share a type, the later one
                    // overwrites the earlier Tag, and unknown types are only logged.
                    foreach (JToken subitem in groupJArray)
                    {
                        string ioType = subitem.Value<string>("IOType");

                        switch (ioType)
                        {
                            case ProfiNetVariableIOTypeEnum.Input: // 输入
                                {
                                    InputPageControl.Tag = subitem;
                                    break;
                                }
                            case ProfiNetVariableIOTypeEnum.Output: // 输出
                                {
                                    OutputPageControl.Tag = subitem;
                                    break;
                                }
                            default:
                                {
                                    log.Error("无法识别的PROFINET读写类型: {0}", ioType);
                                    break;
                                }
                        }
                    }
                }
            }

            // Both children are rendered and docked even when no group was found, so each shows
            // its editor without values from this method.
            InputPageControl.RenderUI();
            InputPageControl.Dock = DockStyle.Fill;
            addrInPanel.Controls.Add(InputPageControl);

            OutputPageControl.RenderUI();
            OutputPageControl.Dock = DockStyle.Fill;
            addrOutPanel.Controls.Add(OutputPageControl);
        }

        public void CloseUI()
        {
            if (InputPageControl != null)
            {
                InputPageControl.CloseUI();
                InputPageControl = null;
            }

            if (OutputPageControl != null)
            {
                OutputPageControl.CloseUI();
                OutputPageControl = null;
            }

            ServerClient = null;
        }

        /// <summary>
        /// Stops at the first failure. Example: input returns false, so UpdateHub returns false and
        /// no output request is sent; input true and output false also give false.
        /// </summary>
        public bool UpdateHub()
        {
            bool result = true;

            result = InputPageControl.UpdateAddress();
            if (!result)
            {
                return result;
            }

            result = OutputPageControl.UpdateAddress();

            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Two-column table with the input panel in column 0 and the output panel in column 1.
        /// RenderUI fills each with its child editor, and layout comes from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProfiNetVariableGroupHubEditPageControl));
            centerTLP = new TableLayoutPanel();
            addrInPanel = new Panel();
            addrOutPanel = new Panel();
            centerTLP.SuspendLayout();
            SuspendLayout();

            resources.ApplyResources(centerTLP, "centerTLP");
            centerTLP.Controls.Add(addrInPanel, 0, 0);
            centerTLP.Controls.Add(addrOutPanel, 1, 0);
            centerTLP.Name = "centerTLP";

            resources.ApplyResources(addrInPanel, "addrInPanel");
            addrInPanel.Name = "addrInPanel";

            resources.ApplyResources(addrOutPanel, "addrOutPanel");
            addrOutPanel.Name = "addrOutPanel";

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(centerTLP);
            Name = "ProfiNetVariableGroupHubEditPageControl";
            centerTLP.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
