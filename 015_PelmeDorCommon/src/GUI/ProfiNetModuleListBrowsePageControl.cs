/*
 * Shows a read-only grid of the modules under one node, whose id comes from the JSON token in Tag.
 * RenderUI clears the grid and asks the event server's business path for the module list with that
 * id. It then adds one row per module holding the name, a translated yes or no for IsFixed, the
 * position name and the info. A ShieldEvent flag makes a RenderUI call that arrives while one is
 * still running return at once. CloseUI drops the injected services.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// PROFINET模块列表站点页面
    /// 
    /// CreateTime：2023/9/13 9:35:52
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetModuleListBrowsePageControl", Type = typeof(ProfiNetModuleListBrowsePageControl))]
    public partial class ProfiNetModuleListBrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// 日志类
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        /// <summary>
        /// 语言服务帮助器
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// 正在渲染，屏蔽重复渲染
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        /// 图形界面渲染
        /// </summary>
        public void RenderUI()
        {
            // A nested call during rendering returns without touching the grid; the outer call
            // resets the flag when it finishes.
            if (this.ShieldEvent)
            {
                return;
            }
            this.ShieldEvent = true;

            this.dataGridView.SuspendLayout();

            // Rows are cleared before the Tag check, so a missing Tag leaves an empty grid rather
            // than old rows.
            this.dataGridView.Rows.Clear();

            JToken pathJToken = this.Tag as JToken;
            if (pathJToken != null)
            {
                string id = pathJToken.Value<string>("Id");

                log.Debug("调用业务模块获取PROFINET模块列表");
                JArray moduleJArray = null;

                // moduleJArray is read right after Request() returns. An error, a reply that is
                // not an array, or an empty array all leave the grid empty.
                this.ServerClient.CreateRequest("/Business/ProfiNet/GetModuleList", id).Success((object moduleListObject) =>
                {
                    log.Debug("业务模块成功获取PROFINET模块列表");
                    moduleJArray = moduleListObject as JArray;

                }).Error((Exception ex) =>
                {
                    log.Error(ex, "业务模块未能成功获取PROFINET模块列表");

                }).Request();
                if (moduleJArray != null && moduleJArray.Count > 0)
                {
                    // Both texts are translated once per render and reused for every row.
                    string yesTE = this.LanguageHelper.Translate("${ProfiNet.GUI.Module.Yes}");
                    string noTE = this.LanguageHelper.Translate("${ProfiNet.GUI.Module.No}");

                    foreach (JToken item in moduleJArray)
                    {
                        DataGridViewRow row = new DataGridViewRow();

                        string name = item.Value<string>("Name");
                        bool isFixed = item.Value<bool>("IsFixed");
                        string position = item.Value<string>("PositionName");
                        string info = item.Value<string>("Info");

                        DataGridViewTextBoxCell nameColumn = new DataGridViewTextBoxCell();
                        nameColumn.Value = name;
                        // Cells are inserted at indexes 0 to 3 to follow the designer's column
                        // order: Name, Fixed, Position, Info.
                        row.Cells.Insert(0, nameColumn);

                        DataGridViewTextBoxCell fixColumn = new DataGridViewTextBoxCell();
                        if (isFixed)
                        {
                            fixColumn.Value = yesTE;
                        }
                        else
                        {
                            fixColumn.Value = noTE;
                        }
                        row.Cells.Insert(1, fixColumn);

                        DataGridViewTextBoxCell positionColumn = new DataGridViewTextBoxCell();
                        positionColumn.Value = position;
                        row.Cells.Insert(2, positionColumn);

                        DataGridViewTextBoxCell infoColumn = new DataGridViewTextBoxCell();
                        infoColumn.Value = info;
                        row.Cells.Insert(3, infoColumn);

                        this.dataGridView.Rows.Add(row);
                    }
                }
            }

            // Passing true lays out the grid once, after all rows have been added.
            this.dataGridView.ResumeLayout(true);

            this.ShieldEvent = false;
        }

        /// <summary>
        /// 图形界面关闭
        /// </summary>
        public void CloseUI()
        {
            this.LanguageHelper = null;
            this.ServerClient = null;
        }

        /// <summary>
        /// 构造PROFINET模块列表站点页面
        /// </summary>
        public ProfiNetModuleListBrowsePageControl()
        {
            InitializeComponent();
        }
    }
}
