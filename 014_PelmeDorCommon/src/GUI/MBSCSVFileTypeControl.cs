/*
 * Shows a drop-down of file types fetched from the configuration module and exposes the chosen
 * value through FileType. The Load handler calls RenderUI, which takes a language file name from
 * Tag, requests the type list with it over ServerClient and binds the returned Name/Value pairs to
 * the combo box. Tag and ServerClient must therefore be set before the control loads.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = nameof(MBSCSVFileTypeControl), Type = typeof(MBSCSVFileTypeControl))]
    public partial class MBSCSVFileTypeControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        ///<summary>获取或设置通讯客户端</summary>
        [AppResource]
        public IEventServerClient ServerClient;

        ///<summary>获取文件类型</summary>
        public string FileType 
        {
            get
            {
                // Reads the Value column of the selected row; it is null until RenderUI has bound
                // a list, because nothing is selected before then.
                return fileTypeCBB.SelectedValue as string;
            }
        }

        ///<summary>日志对象</summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        
        public MBSCSVFileTypeControl()
        {
            InitializeComponent();
        }
        
        public void RenderUI()
        {
            // 获取国际化文件名称
            string langageFile = this.Tag as string;
            // Without a language file no request is sent and the combo box stays empty.
            if (string.IsNullOrEmpty(langageFile))
                return;

            // 向配置模块请求文件类型的列表参数
            log.Debug("调用配置模块获取MBSCSV文件类型列表");
            JArray fileTypeJArray = null;
            // The callback writes the reply into the local above, so the list is filled only if it
            // has run before the check below; on error the array stays null.
            ServerClient.CreateRequest("/Config/MBS/CSV/GetFileTypeList", langageFile)
                .Success((object fileTypeListObject) => {
                    log.Debug("配置模块成功获取MBSCSV文件类型列表");
                    fileTypeJArray = fileTypeListObject as JArray;
                }).Error((ex) => {
                    log.Error(ex, "配置模块未能成功获取MBSCSV文件类型列表");
                }).Request();

            if (fileTypeJArray != null && fileTypeJArray.Count > 0)
            {
                SuspendLayout();

                // 在文件类型下拉框中添加文件类型列表
                fileTypeCBB.Items.Clear();
                DataTable fileTypeList = new DataTable();
                fileTypeList.Columns.Add("Name");
                fileTypeList.Columns.Add("Value");
                foreach (JToken fileType in fileTypeJArray)
                {
                    string name = fileType.Value<string>("Name");
                    string value = fileType.Value<string>("Value");
                    DataRow fileTypeRow = fileTypeList.NewRow();
                    fileTypeRow["Name"] = name;
                    fileTypeRow["Value"] = value;
                    fileTypeList.Rows.Add(fileTypeRow);
                }
                fileTypeCBB.DisplayMember = "Name";
                fileTypeCBB.ValueMember = "Value";
                fileTypeCBB.DataSource = fileTypeList;
                // Selecting the first row gives FileType a value at once; index 0 exists because
                // the reply held at least one entry.
                fileTypeCBB.SelectedIndex = 0;

                ResumeLayout();
            }
        }

        public void CloseUI()
        {
            // After this, RenderUI must not run again with a non-empty Tag, since it calls
            // CreateRequest on this field.
            ServerClient = null;
        }

        #region 子控件事件

        private void MBSCSVFileTypeControl_Load(object sender, EventArgs e)
        {
            // 渲染界面
            RenderUI();
        }
        #endregion
    }
}
