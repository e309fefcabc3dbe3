/*
 * Lists every submodule under the parent whose Id is in the Tag JToken, one read-only grid row
 * each. RenderUI clears the grid, asks the business service for the submodule list, and for each
 * entry asks the configuration service to turn the raw transmission rate into a display name.
 * Boolean fields become the translated yes/no texts, and cells are inserted in the same order as
 * the designer's columns. A flag blocks nested RenderUI calls while the grid is being rebuilt, and
 * CloseUI drops the service references.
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
    [AppUI(Name = "ProfiNetPortSubModuleListBrowsePageControl", Type = typeof(ProfiNetPortSubModuleListBrowsePageControl))]
    public partial class ProfiNetPortSubModuleListBrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// Used for both the list request and the per-row rate lookups; it must be set before
        /// RenderUI, and CloseUI clears it.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// True only while RenderUI is rebuilding the grid; a RenderUI call arriving during that
        /// time returns at once instead of clearing rows mid-build.
        /// </summary>
        private bool ShieldEvent = false;


        public ProfiNetPortSubModuleListBrowsePageControl()
        {
            InitializeComponent();
        }//end ProfiNetPortSubModuleListBrowsePageControl

        public void RenderUI()
        {
            // Reentry guard: the flag is checked and set before any grid work, and cleared again
            // at the very end.
            if (ShieldEvent == true) return;
            ShieldEvent = true;

            // Layout is suspended for the whole rebuild and resumed once after all rows are added,
            // so the grid lays out once rather than per row.
            this.dataGridView.SuspendLayout();
            {
                // Rows are always cleared first, so a null Tag, a failed request or an empty list
                // all end with an empty grid.
                this.dataGridView.Rows.Clear();

                JToken tagObject = this.Tag as JToken;
                if (tagObject != null)
                {
                    string parentId = tagObject.Value<string>("Id");


                    //根据ID获取模块子模块列表
                    log.Debug("调用业务模块获取PROFINET端口子模块列表");
                    JArray moduleJArray = null;
                    // The request body is the bare parent Id string, not a JSON object as in the
                    // rate lookup.
                    ServerClient.CreateRequest("/Business/ProfiNet/Port/Sub/GetModuleList", parentId).
                        Success(delegate (object moduleListObject)
                        {
                            log.Debug("业务模块成功获取PROFINET端口子模块列表");
                            moduleJArray = moduleListObject as JArray;
                        }).
                        Error(delegate (Exception ex)
                        {
                            log.Error(ex, "业务模块未能成功获取PROFINET端口子模块列表");
                        }).
                        Request();

                    // moduleJArray is read right after Request() returns; it stays null on error
                    // or when the result is not a JArray, and either case, like an empty array,
                    // adds no rows.
                    if (moduleJArray != null && moduleJArray.Count >= 1)
                    {
                        // Both texts are translated once per render and reused for every row and
                        // every boolean column.
                        string yesText = LanguageHelper.Translate("${ProfiNet.GUI.Port.Sub.Module.Yes}");
                        string noText = LanguageHelper.Translate("${ProfiNet.GUI.Port.Sub.Module.No}");

                        foreach (JToken infoObject in moduleJArray)
                        {
                            DataGridViewRow dataGridViewRow = new DataGridViewRow();

                            string name = infoObject.Value<string>("Name");
                            bool isVirtual = infoObject.Value<bool>("IsVirtual");
                            bool isFixed = infoObject.Value<bool>("IsFixed");
                            string positionName = infoObject.Value<string>("PositionName");
                            string rate = infoObject.Value<string>("TransmissionRate");
                            // Falls back to the raw rate when the lookup yields nothing, so the
                            // rate cell is never left blank just because the name was not found.
                            string rateName = rate;

                            string rateGSDId = infoObject.Value<string>("TGSDId");

                            //根据GSD文档ID和数值获取传输速率的名称
                            log.Debug("调用配置模块获取PROFINET传输速率");
                            // Reset for each row, so a failed lookup cannot reuse the previous
                            // row's rate name.
                            JToken rateJToken = null;
                            JToken p = new JObject();
                            p["TGSDId"] = rateGSDId;
                            p["Value"] = rate;

                            // One configuration request is made per submodule, so a list of n
                            // submodules costs n+1 requests in total, counting the list itself.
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

                            // If Success has not set rateJToken by the time Request() returns,
                            // rateName keeps the raw rate.
                            if (rateJToken != null)
                            {
                                rateName = rateJToken.Value<string>("Name");
                            }

                            bool monitor = infoObject.Value<bool>("Monitor");
                            // Defaults to noText and switches only when the flag is true;
                            // autonegotiation uses the same pattern.
                            string monitorText = noText;
                            if (monitor)
                            {
                                monitorText = yesText;
                            }

                            bool auto = infoObject.Value<bool>("EnableAutonegotiation");
                            string autoText = noText;
                            if (auto)
                            {
                                autoText = yesText;
                            }

                            string desc = infoObject.Value<string>("Info");


                            //名称
                            DataGridViewTextBoxCell textBoxCell1 = new DataGridViewTextBoxCell();
                            textBoxCell1.Value = name;
                            // Each cell's index matches the designer column order (Name, Virtual,
                            // Fixed, Position, Rate, Monitor, Auto, Info), so changing one order
                            // without the other shifts values into the wrong columns.
                            dataGridViewRow.Cells.Insert(0, textBoxCell1);


                            //虚拟子模块
                            DataGridViewTextBoxCell textBoxCell2 = new DataGridViewTextBoxCell();
                            if (isVirtual == true)
                            {
                                textBoxCell2.Value = yesText;
                            }
                            else
                            {
                                textBoxCell2.Value = noText;
                            }
                            // Virtual and fixed are shown with the same yes/no texts as monitor
                            // and autonegotiation.
                            dataGridViewRow.Cells.Insert(1, textBoxCell2);


                            //固定子模块
                            DataGridViewTextBoxCell textBoxCell3 = new DataGridViewTextBoxCell();
                            if (isFixed == true)
                            {
                                textBoxCell3.Value = yesText;
                            }
                            else
                            {
                                textBoxCell3.Value = noText;
                            }
                            dataGridViewRow.Cells.Insert(2, textBoxCell3);


                            //位置
                            DataGridViewTextBoxCell textBoxCell4 = new DataGridViewTextBoxCell();
                            textBoxCell4.Value = positionName;
                            dataGridViewRow.Cells.Insert(3, textBoxCell4);


                            //传输速率
                            DataGridViewTextBoxCell textBoxCell5 = new DataGridViewTextBoxCell();
                            textBoxCell5.Value = rateName;
                            dataGridViewRow.Cells.Insert(4, textBoxCell5);


                            //监控
                            DataGridViewTextBoxCell textBoxCell6 = new DataGridViewTextBoxCell();
                            textBoxCell6.Value = monitorText;
                            dataGridViewRow.Cells.Insert(5, textBoxCell6);


                            //自动协商
                            DataGridViewTextBoxCell textBoxCell7 = new DataGridViewTextBoxCell();
                            textBoxCell7.Value = autoText;
                            dataGridViewRow.Cells.Insert(6, textBoxCell7);


                            //描述
                            DataGridViewTextBoxCell textBoxCell8 = new DataGridViewTextBoxCell();
                            textBoxCell8.Value = desc;
                            // Info goes into the last column, the one set to fill the remaining
                            // width.
                            dataGridViewRow.Cells.Insert(7, textBoxCell8);


                            // The row is built off-grid and added whole, so the grid never holds a
                            // partly filled row.
                            this.dataGridView.Rows.Add(dataGridViewRow);
                        }
                    }
                }
            }
            // Resumes with a layout pass so the new rows are measured once.
            this.dataGridView.ResumeLayout(true);
            // Cleared only after the rebuild, which re-enables RenderUI.
            ShieldEvent = false;
        }//end RenderUI

        /// <summary>
        /// Drops the injected services; RenderUI needs both, so it should not run after this.
        /// </summary>
        public void CloseUI()
        {
            ServerClient = null;
            LanguageHelper = null;
        }//end CloseUI
    }//end ProfiNetPortSubModuleListBrowsePageControl
}//end namespace
