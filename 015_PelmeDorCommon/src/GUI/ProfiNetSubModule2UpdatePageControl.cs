/*
 * Shows one PROFINET submodule for editing. It reads the module's fields from the JToken held in
 * Tag and offers the current position plus the free positions fetched from the configuration
 * server in a drop-down list. RenderUI fills the page first and only then renders the variable
 * group hub control and docks it into addressPanel, because RenderModule hands the same Tag on to
 * that hub. UpdateModule gathers the chosen position through Check on the root GUI thread, sends
 * it to the business server and, on success, delegates to the hub's own update. CloseUI drops the
 * injected resources, so rendering and updating must not run after it.
 */
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using TorvoLin.Common;

namespace PelmeDor.Common.GUI
{
    [AppUI(Name = nameof(ProfiNetSubModule2UpdatePageControl), Type = typeof(ProfiNetSubModule2UpdatePageControl))]
    [ToolboxItem(false)]
    public partial class ProfiNetSubModule2UpdatePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// When Tag is not a JToken, the module fields are left alone, but the hub control is still
        /// rendered and attached.
        /// </summary>
        public void RenderUI()
        {
            if (Tag is JToken param)
            {
                RenderModule(param);
            }

            // Runs after RenderModule so that the hub sees the Tag that RenderModule assigned to
            // it.
            VariableGroupHubPageControl.RenderUI();
            VariableGroupHubPageControl.Margin = new Padding(0);
            VariableGroupHubPageControl.Dock = DockStyle.Fill;
            addressPanel.Controls.Add(VariableGroupHubPageControl);
        }

        private void RenderModule(JToken param)
        {
            string parentId = param.Value<string>("ParentId");

            string gsdId = param.Value<string>("GSDId");

            string serialNumber = param.Value<string>("SerialNumber");

            string hardwareRelease = param.Value<string>("HardwareRelease");

            string softwareRelease = param.Value<string>("SoftwareRelease");

            string positionId = param.Value<string>("PositionId");

            string positionName = param.Value<string>("PositionName");

            // Without the current position there is no first row for the list, so the page keeps
            // its fields empty and the hub's Tag is not set here.
            if (string.IsNullOrEmpty(positionId) || string.IsNullOrEmpty(positionName))
            {
                return;
            }

            string gsdName = param.Value<string>("GSDName");
            
            string gsdInfo = param.Value<string>("GSDInfo");

            // The table's first row is always the current position, so it stays selectable even
            // though the server lists only free positions.
            var dt = new DataTable();
            dt.Columns.Add("Id");
            dt.Columns.Add("Name");
            var sdr = dt.NewRow();
            sdr["Id"] = positionId;
            sdr["Name"] = positionName;
            dt.Rows.Add(sdr);


            log.Debug("调用配置模块获取可用的PROFINET子模块位置列表");

            // Stays null when the request fails or its result is not a JArray; the null check
            // below relies on the callbacks having run once Request returns.
            JArray positionJArray = null;
            JToken parameterJToken = new JObject();
            parameterJToken["ParentId"] = parentId;
            parameterJToken["GSDId"] = gsdId;
            ServerClient.CreateRequest("/Config/ProfiNet/Sub/Module/GetFreePositionList", parameterJToken)
                .Success(positionListObject =>
                {
                    log.Debug("配置模块成功获取可用的PROFINET子模块位置列表");
                    positionJArray = positionListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "配置模块未能成功获取可用的PROFINET子模块位置列表");
                })
                .Request();

            if (positionJArray == null)
            {
                return;
            }

            // An empty free list still binds the page, with the current position as the only choice.
            foreach (JToken jToken in positionJArray)
            {
                var id = jToken.Value<string>("Id");

                var name = jToken.Value<string>("Name");

                var dr = dt.NewRow();
                dr["Id"] = id;
                dr["Name"] = name;
                dt.Rows.Add(dr);
            }

            nameTB.Text = gsdName;

            positionCBB.DisplayMember = "Name";
            positionCBB.ValueMember = "Id";
            // SelectedValue is set after DataSource so that it can match a bound row. For example,
            // current "P1" with free "P2" and "P3" gives three rows, and the first one is
            // selected.
            positionCBB.DataSource = dt;
            positionCBB.SelectedValue = positionId;

            VariableGroupHubPageControl.Tag = param;

            serialNumberTB.Text = serialNumber;
            harewareRepleaseTB.Text = hardwareRelease;
            softwwareReleaseTB.Text = softwareRelease;
            infoRTB.Text = gsdInfo;
        }

        public void CloseUI()
        {
            LanguageHelper = null;
            GUIStack = null;
            ServerClient = null;
        }

        /// <summary>
        /// Returns true when Tag holds no module and false when Check yields nothing or the module
        /// request fails; otherwise it returns the hub's result.
        /// </summary>
        public bool UpdateModule()
        {
            var bRe = true;

            if (!(Tag is JToken param))
            {
                return bRe;
            }

            JToken updateModuleParam = null;

            // Check reads the combo box and may show a message box, so it is marshalled to the
            // root GUI's thread; Invoke waits, so updateModuleParam is set before the next line.
            GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
            {
                updateModuleParam = Check();
            }));

            // Virtual and fixed modules also give null here, so they report false without any
            // message.
            if (updateModuleParam == null)
            {
                bRe = false;

                return bRe;
            }

            log.Debug("调用业务模块修改PROFINET子模块");

            var moduleUpdated = false;
            ServerClient.CreateRequest("/Business/ProfiNet/Sub/UpdateModule", updateModuleParam)
                .Success(_ =>
                {
                    moduleUpdated = true;
                    log.Debug("业务模块成功修改PROFINET子模块");
                })
                .Error(ex =>
                {
                    log.Error(ex, "业务模块未能成功修改PROFINET子模块");
                })
                .Request();

            // A failed module update is reported as false; otherwise the return value comes from the
            // variable group update.
            if (!moduleUpdated)
            {
                bRe = false;

                return bRe;
            }

            bRe = VariableGroupHubPageControl.UpdateHub();

            return bRe;
        }

        private JToken Check()
        {
            JToken updateModuleParam = null;
            if (!(Tag is JToken param))
            {
                return updateModuleParam;
            }

            var isVirtual = param.Value<bool>("IsVirtual");

            if (isVirtual)
            {
                return updateModuleParam;
            }

            var isFixed = param.Value<bool>("IsFixed");
            if (isFixed)
            {
                return updateModuleParam;
            }

            // Rows bound from the DataTable come back as DataRowView items; with nothing selected,
            // an error is shown over the top GUI on the stack.
            if (!(positionCBB.SelectedItem is DataRowView drv))
            {
                var title = LanguageHelper.Translate(@"${ProfiNet.MessageType.Error}");
                var message = LanguageHelper.Translate(@"${ProfiNet.GUI.Sub.Module.PositionNULL}");

                MessageBox.Show(GUIStack.Peek(),
                    message, title,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return updateModuleParam;
            }

            var positionId = drv["Id"].ToString();
            var positionName = drv["Name"].ToString();
            var moduleId = param.Value<string>("Id");

            // Only the module Id and the chosen position go to the server; the hub's data is sent
            // separately by UpdateHub.
            updateModuleParam = new JObject();
            updateModuleParam["ModuleId"] = moduleId;
            updateModuleParam["PositionId"] = positionId;
            updateModuleParam["PositionName"] = positionName;

            return updateModuleParam;
        }

    }
}
