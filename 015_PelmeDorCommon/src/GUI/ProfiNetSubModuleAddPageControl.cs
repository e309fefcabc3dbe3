/*
 * Lets the user pick a free position for a PROFINET submodule that is about to be added, and
 * builds the request arguments for it. RenderUI clears the fields, reads the parent id and the
 * SubModule JSON from Tag, shows the name and info, then asks the server for the free positions
 * and binds them to the combo box. Check later reads the same Tag plus the selected row and
 * returns a JObject with ParentId, TGSDId, PositionId and PositionName, or null when something is
 * missing. RenderUI must run before Check, or the combo box holds no choice.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Data;
using TorvoLin;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false), AppUI(Name = "ProfiNetSubModuleAddPageControl", Type = typeof(ProfiNetSubModuleAddPageControl))]
    public partial class ProfiNetSubModuleAddPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource] public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")] public ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")] public IGUIStack GUIStack;

        public ProfiNetSubModuleAddPageControl() : base()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            //清空控件的值以免重复加载后出现乱码或之前的信息
            nameTB.Text = null;
            // Clearing DataSource also empties the list, so any early return below leaves no
            // position to select and Check then shows the PositionNULL message.
            positionCBB.DataSource = null;
            this.infoRTB.Text = null;
            //从属性标签中获取依赖父本体的JSON
            var reg = Tag as JToken;
            if (reg == null)
            {
                return;
            }
            //从依赖父本体的JSON中获取压入的子模块信息
            var subModulr = reg["SubModule"];
            if (subModulr == null)
            {
                return;
            }
            //从子模块JSON中获取所属的父本体名称
            string parentId = reg.Value<string>("ParentId");
            //从子模块JSON中获取其对应的GSD_ID
            string tGSDId = subModulr.Value<string>("GSDId");
            //从子模块JSON中获取其子模块允许插入的热插拔GUID
            string allowedInSubSlots = subModulr.Value<string>("AllowedInSubSlots");
            //判断热插拔GUID是否为空，并退出函数
            if (string.IsNullOrEmpty(allowedInSubSlots))
            {
                // Without AllowedInSubSlots the page stops here, with name, info and position list
                // all left blank.
                return;
            }
            //从子模块JSON中获取其名称
            var name = subModulr.Value<string>("Name");
            //从子模块JSON中获取其描述
            var info = subModulr.Value<string>("Info");
            nameTB.Text = name;
            this.infoRTB.Text = info;
            //创建一张用于显示位置列表的空表
            DataTable addTable = new DataTable();
            //为表创建住栏
            addTable.Columns.Add("Id");
            // Id becomes the combo box ValueMember and Name its DisplayMember when the table is
            // bound below.
            addTable.Columns.Add("Name");
            //调用API获取comboBox的内容
            log.Debug("调用配置模块获取可用的PROFINET子模块位置列表");
            JArray positionJArray = null;
            JObject reqArg = new JObject();
            reqArg["ParentId"] = parentId;
            reqArg["GSDId"] = tGSDId;

            // The null check after Request() only sees a result if the Success callback has run by
            // the time Request() returns.
            ServerClient
                .CreateRequest("/Config/ProfiNet/Sub/Module/GetFreePositionList", reqArg)
                .Success((positionListObject) =>
                {
                    log.Debug("配置模块成功获取可用的PROFINET子模块位置列表");
                    //读取的数据结果转换成JArray类型的JSON
                    positionJArray = positionListObject as JArray;
                })
                .Error((ex) =>
                {
                    // Errors are only logged; the user just sees an empty position list.
                    log.Error(ex, "配置模块未能成功获取可用的PROFINET子模块位置列表");
                })
                .Request();


            //判断是否获取成功，不成功就退出
            if (positionJArray == null)
            {
                return;
            }
            //将成功读入的数据加载进comboBox中
            else
            {
                // An empty list from the server also leaves the combo box unbound.
                if (positionJArray.Count < 1)
                {
                    return;
                }
                else
                {
                    foreach (var position in positionJArray)
                    {
                        string id = position.Value<string>("Id");
                        string positionName = position.Value<string>("Name");
                        // Each JSON entry becomes one row; for example an entry with Id "3" and
                        // Name "Slot 3" shows "Slot 3" and carries "3" as its value.
                        var newRow = addTable.NewRow();
                        newRow["Id"] = id;
                        newRow["Name"] = positionName;
                        addTable.Rows.Add(newRow);
                    }
                    this.positionCBB.DisplayMember = "Name";
                    this.positionCBB.ValueMember = "Id";
                    this.positionCBB.DataSource = addTable;
                    // The first free position is preselected, so Check succeeds without a user
                    // choice whenever at least one position exists.
                    positionCBB.SelectedIndex = 0;
                }
            }
        }

        public void CloseUI()
        {
            LanguageHelper = null;
            GUIStack = null;
            // The same three injected references are dropped; Check needs LanguageHelper and
            // GUIStack, so it has to run before this.
            ServerClient = null;
        }

        /// <summary>
        /// 检查前端是否存在差错
        /// </summary>
        /// <returns></returns>
        public JToken Check()
        {
            // Stays null unless a position is selected, so a null return means the input cannot be
            // used.
            JToken reqArg = null;
            //从属性标签中获取依赖父本体的JSON
            var reg = Tag as JToken;
            if (reg == null)
            {
                // A missing Tag or SubModule returns null without any message.
                return null;
            }
            //从依赖父本体的JSON中获取压入的子模块信息
            var subModulr = reg["SubModule"];
            if (subModulr == null)
            {
                return null;
            }
            //从子模块JSON中获取所属的父本体名称
            string parentId = reg.Value<string>("ParentId");
            //从子模块JSON中获取这个子模块的对应的TGSD
            string tGSDId = subModulr.Value<string>("TGSDId");
            var selectedPosition = positionCBB.SelectedItem as DataRowView;
            if (selectedPosition == null)
            {
                // The ${...} keys are resolved through the injected LanguageHelper into the
                // caption and text of the error box.
                String messageType = LanguageHelper.Translate("${ProfiNet.MessageType.Error}");
                String messageContent = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.PositionNULL}");
                // The top of GUIStack is used as the owner of the message box.
                MessageBox.Show(GUIStack.Peek(), messageContent, messageType, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                // Values come from the bound row's Id and Name columns, which hold the server's Id
                // and Name for that position.
                string id = selectedPosition["Id"].ToString();
                string positionName = selectedPosition["Name"].ToString();
                reqArg = new JObject();
                //构建API访问的参数
                //父本体的ID
                reqArg["ParentId"] = parentId;
                //TGSD的ID
                reqArg["TGSDId"] = tGSDId;
                //无使用的位置的ID
                reqArg["PositionId"] = id;
                //无使用位置的名称
                reqArg["PositionName"] = positionName;
            }

            return reqArg;
        }
    }
}
