/*
 * Shows two drop-down lists, one of configuration names and one of resource names for the chosen
 * configuration, above a panel that hosts the explorer control of the agent those two names
 * select. The parent agent manager supplies both lists and the agents. RenderUI rebuilds
 * everything from it, optionally steered by a JToken left in Tag, while the two selection handlers
 * rebuild only what depends on the list that changed. All of these share the ShieldEvent flag so
 * that selections made from code do not re-enter the handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor
{
    [ToolboxItem(false)]
    [AppUI(Name = "TPExplorer", Type = typeof(TPExplorer))]
    public partial class TPExplorer : UserControl, IAppUI, IAppUIRender, IAppUICloser, IAppChildren<ITRAgentManager>
    {
        #region 日志
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        /// <summary>
        /// When true, RenderUI takes the top row of lists off the control, leaving only the hosted
        /// explorer.
        /// </summary>
        [AppResource("IsExpress")]
        public bool IsExpress;

        private ITRAgentManager __AppParent;

        /// <summary>
        /// Set while a rebuild runs; RenderUI and both SelectedIndexChanged handlers do nothing if
        /// it is already set, because their own changes to SelectedItem or SelectedIndex raise
        /// those same events.
        /// </summary>
        private bool ShieldEvent = false;

        #region implement IAppUI
        public ITRAgentManager AppParent { get { return __AppParent; } set { __AppParent = value; } }
        /// <summary>
        /// Rebuilds in order: clear, fill configurations, pick one, fill that configuration's
        /// resources, pick one, then host the matching agent's explorer; each pick is the name from
        /// Tag when it has one, otherwise the first entry.
        /// </summary>
        public void RenderUI()
        {
            if (ShieldEvent == false)
            {
                ShieldEvent = true;
                // Layout stays suspended for the whole rebuild and is resumed, with a layout pass,
                // at the end.
                SuspendLayout();
                topTLP.SuspendLayout();
                configurationCBB.SuspendLayout();
                resourceCBB.SuspendLayout();
                contentPanel.SuspendLayout();

                //1 移除上排的内容
                if (IsExpress)
                {
                    this.Controls.Remove(topTLP);
                }

                //2 移除主显示区内容
                contentPanel.Controls.Clear();

                resourceCBB.Items.Clear();
                configurationCBB.Items.Clear();

                string selectedConfiguration = null;
                string selectedResource = null;

                // Tag is a one-shot selection hint, a JToken with Configuration and Resource
                // strings set by the caller just before rendering and cleared at the end.
                JToken selection = this.Tag as JToken;
                if (selection != null)
                {
                    selectedConfiguration = selection.Value<String>("Configuration");
                    selectedResource = selection.Value<String>("Resource");
                }

                //3 以agent为基础添加configuration
                List<string> configurationNames = __AppParent.GetConfigurationList();
                if (configurationNames != null && configurationNames.Count > 0)
                {
                    foreach (string cn in configurationNames)
                    {
                        configurationCBB.Items.Add(cn);
                    }
                    // Example: with names C1 and C2 and a Tag naming C2, C2 is selected; with no
                    // Tag, index 0 gives C1.
                    if (selectedConfiguration != null && selectedConfiguration.Length > 0)
                    {
                        configurationCBB.SelectedItem = selectedConfiguration;
                    }
                    else
                    {
                        configurationCBB.SelectedIndex = 0;
                    }
                }

                // Without a name from Tag, the selection just made decides; if the list was empty
                // this stays null and no resources or explorer are loaded.
                if (selectedConfiguration == null || selectedConfiguration.Length < 1)
                {
                    selectedConfiguration = configurationCBB.SelectedItem as string;
                }
                //4 以agent为基础添加resource
                if (selectedConfiguration != null && selectedConfiguration.Length > 0)
                {
                    // Resources are requested by the resolved configuration name, so a name from
                    // Tag decides which resources appear.
                    List<string> resourceNames = __AppParent.GetResourceList(selectedConfiguration);
                    if (resourceNames != null && resourceNames.Count > 0)
                    {
                        foreach (string rn in resourceNames)
                        {
                            resourceCBB.Items.Add(rn);
                        }
                        if (selectedResource != null && selectedResource.Length > 0)
                        {
                            resourceCBB.SelectedItem = selectedResource;
                        }
                        else
                        {
                            resourceCBB.SelectedIndex = 0;
                        }
                    }
                }

                if (selectedResource == null || selectedResource.Length < 1)
                {
                    selectedResource = resourceCBB.SelectedItem as string;
                }

                //5 渲染form
                if (selectedConfiguration != null && selectedConfiguration.Length > 0
                    && selectedResource != null && selectedResource.Length > 0)
                {
                    // Both names go into a new JObject, the key the agent manager looks the agent
                    // up by; the two handlers build the same shape.
                    JToken p = new JObject();
                    p["Configuration"] = selectedConfiguration;
                    p["Resource"] = selectedResource;
                    ITRAgent agent = __AppParent.GetAgent(p);
                    if (agent != null)
                    {
                        // The agent's explorer control fills the panel; a null agent or control
                        // leaves the panel empty.
                        Control explorer = agent.GetExplorer();
                        if (explorer != null)
                        {
                            explorer.Left = 0;
                            explorer.Top = 0;
                            explorer.Dock = DockStyle.Fill;
                            contentPanel.Controls.Add(explorer);
                        }
                    }
                }

                resourceCBB.ResumeLayout(true);
                configurationCBB.ResumeLayout(true);
                topTLP.ResumeLayout(true);
                contentPanel.ResumeLayout(true);
                ResumeLayout(true);

                // Clearing Tag here makes the next render without a new hint fall back to the
                // first configuration and resource.
                Tag = null;

                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Drops the link to the agent manager and empties both lists and the panel; Controls.Clear
        /// removes a hosted explorer without disposing it.
        /// </summary>
        public void CloseUI()
        {
            log.Debug("关闭项目浏览器...");

            __AppParent = null;

            contentPanel.Controls.Clear();
            resourceCBB.Items.Clear();
            configurationCBB.Items.Clear();
            Tag = null;

            log.Debug("关闭完成");
        }
        #endregion
        /// <summary>
        /// Empties the panel only when the given Configuration and Resource match both current
        /// selections. Example: while C1/R2 is shown, deleting C1/R3 does nothing, and deleting
        /// C1/R2 clears the panel. The lists are left for a later RenderUI to refresh.
        /// </summary>
        public void DeleteTR(JToken param)
        {
            string Configuration = param.Value<String>("Configuration");
            string Resource = param.Value<String>("Resource");

            string selectedConfiguration = configurationCBB.SelectedItem as string;
            string selectedResource = resourceCBB.SelectedItem as string;
            if (Configuration == selectedConfiguration && Resource == selectedResource)
            {
                log.Debug("删除资源界面...");

                SuspendLayout();
                contentPanel.SuspendLayout();

                contentPanel.Controls.Clear();

                contentPanel.ResumeLayout(true);
                ResumeLayout(true);

                log.Debug("删除完成");
            }
        }

        public TPExplorer()
        {
            // Shielded so that events raised while the designer code builds the controls are
            // ignored.
            ShieldEvent = true;
            InitializeComponent();
            ShieldEvent = false;
        }

        #region event
        /// <summary>
        /// A new configuration rebuilds the resource list from the agent manager, selects its first
        /// entry and hosts the explorer for that pair.
        /// </summary>
        private void configurationCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ShieldEvent == false)
            {
                ShieldEvent = true;
                string selectedConfiguration = configurationCBB.SelectedItem as string;
                if (selectedConfiguration != null && selectedConfiguration.Length > 0)
                {
                    SuspendLayout();
                    topTLP.SuspendLayout();
                    resourceCBB.SuspendLayout();
                    contentPanel.SuspendLayout();

                    // Setting SelectedIndex to 0 below would normally raise
                    // resourceCBB_SelectedIndexChanged, but ShieldEvent is set, so this handler
                    // loads the explorer itself.
                    resourceCBB.SelectedIndex = -1;
                    resourceCBB.Items.Clear();
                    contentPanel.Controls.Clear();

                    List<string> resourceNames = __AppParent.GetResourceList(selectedConfiguration);
                    if (resourceNames != null && resourceNames.Count > 0)
                    {
                        foreach (string rn in resourceNames)
                        {
                            resourceCBB.Items.Add(rn);
                        }
                        resourceCBB.SelectedIndex = 0;
                    }
                    // With an empty resource list SelectedItem is null, so the panel stays empty.
                    string selectedResource = resourceCBB.SelectedItem as string;
                    if (selectedResource != null && selectedResource.Length > 0)
                    {
                        JToken p = new JObject();
                        p["Configuration"] = selectedConfiguration;
                        p["Resource"] = selectedResource;
                        ITRAgent agent = __AppParent.GetAgent(p);
                        if (agent != null)
                        {
                            Control explorer = agent.GetExplorer();
                            if (explorer != null)
                            {
                                explorer.Left = 0;
                                explorer.Top = 0;
                                explorer.Dock = DockStyle.Fill;
                                contentPanel.Controls.Add(explorer);
                            }
                        }
                    }

                    resourceCBB.ResumeLayout(true);
                    topTLP.ResumeLayout(true);
                    contentPanel.ResumeLayout(true);
                    ResumeLayout(true);
                }
                // Reset outside the inner check so that an empty selection still releases the
                // flag.
                ShieldEvent = false;
            }

        }
        /// <summary>
        /// Swaps only the hosted explorer for the agent of the current configuration and resource;
        /// both lists stay as they are.
        /// </summary>
        private void resourceCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(ShieldEvent==false)
            {
                ShieldEvent = true;
                string selectedConfiguration = configurationCBB.SelectedItem as string;
                string selectedResource = resourceCBB.SelectedItem as string;
                if (selectedConfiguration != null && selectedConfiguration.Length > 0
                    && selectedResource != null && selectedResource.Length > 0)
                {
                    contentPanel.SuspendLayout();
                    contentPanel.Controls.Clear();

                    JToken p = new JObject();
                    p["Configuration"] = selectedConfiguration;
                    p["Resource"] = selectedResource;
                    ITRAgent agent = __AppParent.GetAgent(p);
                    if (agent != null)
                    {
                        Control explorer = agent.GetExplorer();
                        if (explorer != null)
                        {
                            explorer.Left = 0;
                            explorer.Top = 0;
                            explorer.Dock = DockStyle.Fill;
                            contentPanel.Controls.Add(explorer);
                        }
                    }

                    contentPanel.ResumeLayout(true);
                }
                ShieldEvent = false;
            }
        }
        #endregion
    }
}
