/*
 * Fills the scan-interface drop-down for the scan type selected in TSTComboBox, and shows the
 * device data list view for the chosen interface in the main window. RenderUI loads the interfaces
 * from TSIFactoryManager, passes them to the TSTC bean and binds them as a Name/Value table. It
 * then selects the first entry and records it in __LastSelectedScanInterface. The DropDown and
 * DropDownClosed handlers in the designer part compare against that value to restore the selection
 * and to skip unchanged picks. The shared ShieldEvent flag keeps RenderUI and those handlers from
 * running inside one another.
 */
using System;
using System.Data;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using System.Text;

namespace ValriNia.Instance.GUI
{
    [Mimevan.Tools.App.Local.AppSingleton]
    [Mimevan.Tools.UI.Local.AppUI(Name = "TSIComboBox", Type = typeof(ValriNia.Instance.GUI.TSIComboBox))]
    public partial class TSIComboBox : System.Windows.Forms.ToolStripComboBox, Mimevan.Tools.UI.Local.IAppUIRender, ValriNia.ITTSI
    {
        /// <summary>
        /// 获取父工具
        /// </summary>
        public string TParentName
        {
            get
            {
                return "TSTSeparator";
            }
        }

        /// <summary>
        /// 获取工具名称
        /// </summary>
        public string TName
        {
            get
            {
                return "TSIComboBox";
            }
        }

        /// <summary>
        /// 获取工具顺序编号
        /// </summary>
        public int TOrderNumber
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// TSTComboBox's SelectedIndexChanged handler calls this after a new scan type is chosen,
        /// so each call rebuilds the list for that type.
        /// </summary>
        public void RenderUI()
        {
            // Returns at once while RenderUI or a drop-down handler of this control is running;
            // every goto and the normal end reach Done, where the flag is cleared.
            if (ShieldEvent)
            {
                return;
            }

            ShieldEvent = true;

            // 使用容器对象来处理
            {
                var tst = AppSession.GetAppBean("TSTComboBox").GetValue<ValriNia.Instance.GUI.TSTComboBox>();
                var scanType = tst.SelectedValue as string;

                if (string.IsNullOrEmpty(scanType))
                {
                    log.Error("无法获取当前选中的扫描类型");
                    // Jumps to Done rather than Result because the layout has not been suspended
                    // yet, so there is nothing to resume.
                    goto Done;
                }

                // Resumed at Result, so every later early exit must jump to Result to keep the
                // suspend and resume calls paired.
                ComboBox.SuspendLayout();

                // 获取扫描接口列表
                var tsiFactoryManager = AppSession.GetAppBean("TSIFactoryManager").GetValue<ValriNia.ITSIFactoryManager>();
                var getTSIsParam = new Newtonsoft.Json.Linq.JObject();
                getTSIsParam["ScanType"] = scanType;
                var tsiJList = tsiFactoryManager.GetTSIList(getTSIsParam);

                // A null or empty list leaves whatever table was bound before and skips the list
                // view entirely.
                if (tsiJList == null || tsiJList.Count < 1)
                {
                    log.Error("无法获取扫描接口列表");
                    goto Result;
                }

                // 更新扫描端口mac地址对应关系
                var tstcviewProcessor = AppSession.GetAppBean("TSTC").GetValue<ValriNia.ITSTC>();
                tstcviewProcessor.UpdateTST(scanType, tsiJList);

                var dataTable = new System.Data.DataTable();
                dataTable.Columns.Add("Name");
                dataTable.Columns.Add("Value");

                // Each JSON entry becomes one row; for example, an entry with Name "Port 1" and
                // Value "p1" is displayed as Port 1 and gives "p1" as SelectedValue.
                foreach (Newtonsoft.Json.Linq.JToken tsiJObject in tsiJList)
                {
                    var name = tsiJObject.Value<string>("Name");
                    var value = tsiJObject.Value<string>("Value");

                    var dataRow = dataTable.NewRow();
                    dataRow["Name"] = name;
                    dataRow["Value"] = value;

                    dataTable.Rows.Add(dataRow);
                }

                // DisplayMember and ValueMember are set before DataSource so that the binding uses
                // the Name and Value columns from the start.
                ComboBox.DisplayMember = "Name";
                ComboBox.ValueMember = "Value";
                ComboBox.DataSource = dataTable;
                // Index 0 exists because the list was checked to hold at least one entry; unlike
                // the DropDown handler, this always picks the first interface rather than the
                // remembered one.
                ComboBox.SelectedIndex = 0;

                // Read back through ValueMember, so this is the Value cell of the first row; a row
                // without a string value yields null here and stops the process.
                var scanInterface = ComboBox.SelectedValue as string;

                if (string.IsNullOrEmpty(scanInterface))
                {
                    log.Error("无法获取当前选中的扫描接口");
                    goto Result;
                }

                // Remembered so that the DropDown handler reselects this interface and
                // DropDownClosed treats it as unchanged.
                __LastSelectedScanInterface = scanInterface;

                var getDDLVParam = new Newtonsoft.Json.Linq.JObject();
                getDDLVParam["ScanType"] = scanType;
                getDDLVParam["ScanInterface"] = scanInterface;
                // The handlers first ask without creation and create only on a miss; here creation
                // is requested directly for the first interface.
                getDDLVParam["CreateIfNotExist"] = true;

                // 获取设备数据列表视图
                var tddlvManager = AppSession.GetAppBean("TDDLVManager").GetValue<ValriNia.ITDDLVManager>();
                var tddlv = tddlvManager.GetTDDLV(getDDLVParam);

                // The list view must be a WinForms Control to be placed in the main window;
                // otherwise its type name is logged and nothing is shown.
                var tddlvControl = tddlv as System.Windows.Forms.Control;

                if (tddlvControl == null)
                {
                    var tddlvType = tddlv.GetType();
                    var tddlvTypeName = tddlvType.FullName;

                    var sb = new System.Text.StringBuilder("无法将设备数据列表视图转换为控件: ");
                    sb.Append("ITDDLV: ");
                    sb.Append(tddlvTypeName);

                    log.Error(sb.ToString());

                    goto Result;
                }

                // 显示一个设备数据列表
                var tMainWindow = AppSession.GetAppBean("TMainWindow").GetValue<ValriNia.ITMainWindow>();
                tMainWindow.ShowControl(tddlvControl);

                // The scan is handed to GUITask as an action rather than run here. When the action
                // runs, it posts /Actuator/ScanDevice with ShowUI false and only logs the outcome.
                GUITask.AddTask(
                    new Action(
                        () =>
                        {
                            log.Debug("调用异步任务模块获取设备列表");

                            // 异步获取设备列表
                            {
                                var getDeviceListParam = new Newtonsoft.Json.Linq.JObject();
                                getDeviceListParam["ScanType"] = scanType;
                                getDeviceListParam["ScanInterface"] = scanInterface;
                                getDeviceListParam["ShowUI"] = false;

                                // The request runs on its own thread, so Request() does not
                                // execute on the thread that invokes the action.
                                new System.Threading.Thread(() =>
                                {
                                    ServerClient
                                        .CreateRequest("/Actuator/ScanDevice", getDeviceListParam)
                                        .Success(
                                            (_) =>
                                            {
                                                log.Debug("异步任务模块成功获取设备列表");
                                            }
                                        )
                                        .Error(
                                            (ex) =>
                                            {
                                                log.Error(ex, "异步任务模块未能成功获取设备列表");
                                            }
                                        )
                                        .Request();
                                })
                                .Start();
                            }
                        }
                    )
                );

                // 归还任务引用
                GUITask = null;
            }

        Result:
            ComboBox.ResumeLayout(true);

        Done:
            ShieldEvent = false;
        }

        /// <summary>
        /// Releases the injected references and forgets the remembered interface.
        /// </summary>
        public void CloseUI()
        {
            AppSession = null;
            ServerClient = null;
            // With this cleared, the next DropDown finds no match and selects the first entry
            // again.
            __LastSelectedScanInterface = null;
        }
    }
}
