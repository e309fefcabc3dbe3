/*
 * Fills the scan-type drop-down from TSTManager and places it under TSTSeparator with order 0,
 * while TSIComboBox uses order 1 under the same parent. RenderUI binds the types as a Name/Value
 * table, selects the first one and registers the OnSelectedTSTChanged message. On each later
 * change, the designer-part SelectedIndexChanged handler reloads TSIComboBox and emits that
 * message. CloseUI removes the message and drops its references.
 */
using System;
using System.Data;
using System.Linq;
using System.Runtime.ConstrainedExecution;

namespace ValriNia.Instance.GUI
{
    [Mimevan.Tools.App.Local.AppSingleton]
    [Mimevan.Tools.UI.Local.AppUI(Name = "TSTComboBox", Type = typeof(ValriNia.Instance.GUI.TSTComboBox))]
    public partial class TSTComboBox : System.Windows.Forms.ToolStripComboBox, Mimevan.Tools.UI.Local.IAppUIRender, ValriNia.ITTSI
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
                return "TSTComboBox";
            }
        }

        /// <summary>
        /// 获取工具顺序编号
        /// </summary>
        public int TOrderNumber
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Binding the DataSource and setting index 0 can raise SelectedIndexChanged; the handler
        /// ignores that change because ShieldEvent is already set.
        /// </summary>
        public void RenderUI()
        {
            // Set without first checking it, unlike in TSIComboBox.RenderUI, so this always runs
            // and always clears the flag at the end.
            ShieldEvent = true;

            // 使用容器对象来处理
            {
                // 获取扫描类型的工厂实例
                ValriNia.ITSTManager tstFactoryManager = AppSession.GetAppBean("TSTManager").GetValue<ValriNia.ITSTManager>();

                ComboBox.SuspendLayout();

                // 获取扫描类型列表
                var tstJList = tstFactoryManager.GetTSTList();

                // An empty or missing list skips both the binding and the message registration.
                if (tstJList == null || tstJList.Count < 1)
                {
                    log.Error("无法获取扫描类型列表");
                    goto Result;
                }

                var dataTable = new System.Data.DataTable();
                dataTable.Columns.Add("Name");
                dataTable.Columns.Add("Value");

                foreach (Newtonsoft.Json.Linq.JToken tstJObject in tstJList)
                {
                    var name = tstJObject.Value<string>("Name");
                    var value = tstJObject.Value<string>("Value");

                    var dataRow = dataTable.NewRow();
                    dataRow["Name"] = name;
                    dataRow["Value"] = value;

                    dataTable.Rows.Add(dataRow);
                }

                ComboBox.DisplayMember = "Name";
                ComboBox.ValueMember = "Value";
                ComboBox.DataSource = dataTable;
                // TSIComboBox.RenderUI reads this first type through SelectedValue when building
                // its interface list.
                ComboBox.SelectedIndex = 0;

                var message = new TorvoLin.TMessageImpl();
                message.Name = "OnSelectedTSTChanged"; // 当前用户选择的扫描类型发生变化时触发

                // Registered after the initial selection, which the shielded handler does not
                // emit.
                MessageManager.RegisterMessage(message);
            }

        Result:
            ComboBox.ResumeLayout(true);

            ShieldEvent = false;
        }

        public void CloseUI()
        {
            AppSession = null;
            // The null check lets CloseUI run twice: the first call removes the message and clears
            // the field, and the second call skips the removal.
            if (MessageManager != null)
            {
                MessageManager.RemoveMessage("OnSelectedTSTChanged");
                MessageManager = null;
            }
        }
    }
}
