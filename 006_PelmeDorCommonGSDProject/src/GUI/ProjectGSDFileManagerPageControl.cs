/*
 * Lists GSD files from the event server and lets the user delete selected ones. The scan and
 * delete buttons each start a background thread that sends a request through the event server
 * client and keeps the reply if it is a JArray. The thread then marshals RefreshFileList onto the
 * UI thread, which rebinds the list box to a Name/Id table built from that reply. The delete
 * request carries the Id values of the selected rows, and its reply replaces the list. Cancel
 * closes the form on top of the GUI stack.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TorvoLin;
using System.Data;

namespace PelmeDor.Common.GSD.Project.GUI
{
    /// <summary>
    /// 工程GSD文件管理页面
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "ProjectGSDFileManagerPageControl", Type = typeof(ProjectGSDFileManagerPageControl))]
    public partial class ProjectGSDFileManagerPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 窗体栈资源
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 事件置位
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        /// 初始化工程GSD文件管理页面
        /// </summary>
        public ProjectGSDFileManagerPageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// log
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 责任：渲染个性界面
        /// </summary>
        public void RenderUI()
        {

        }

        /// <summary>
        /// 责任：关闭个性界面
        /// </summary>
        public void CloseUI()
        {
            // Only the references are dropped; a worker thread already running keeps its own copy
            // of the client.
            GUIStack = null;
            ServerClient = null;
        }

        /// <summary>
        /// 刷新GSD文件列表
        /// </summary>
        private void RefreshFileList(JArray param)
        {
            log.Debug("刷新当前的GSD文件列表...");
            // Cleared first so the old rows disappear even when the method returns early on a null
            // or empty reply.
            listBox.DataSource = null;

            if (param == null)
            {
                log.Debug("刷新完成");
                return;
            }

            // An empty array also ends here, leaving the list empty.
            if (param.Count < 1)
            {
                log.Debug("刷新完成");
                return;
            }

            // Each JToken becomes one row; the Id column is what deleteBtn_Click later reads back
            // from the selected rows.
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("Name");
            dataTable.Columns.Add("Id");

            foreach (JToken gsdFileJToken in param)
            {
                string name = gsdFileJToken.Value<string>("Name");
                string id = gsdFileJToken.Value<string>("Id");
                DataRow dataRow = dataTable.NewRow();
                dataRow["Name"] = name;
                dataRow["Id"] = id;
                dataTable.Rows.Add(dataRow);
            }

            // The box shows the Name column; because the source is a DataTable, each item is a
            // DataRowView, which deleteBtn_Click relies on.
            listBox.DisplayMember = "Name";
            listBox.ValueMember = "Id";
            listBox.DataSource = dataTable;
            log.Debug("刷新完成");
        }

        /// <summary>
        /// 责任：取消按钮点击事件
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Closes whatever form is on top of the GUI stack; for GSDFileManagerPageForm this
            // raises FormClosing, which pops the stack and calls CloseUI on this page. A top entry
            // that is not a Form is ignored.
            Form form = GUIStack.Peek() as Form;

            if (form != null)
            {
                form.Close();
            }
        }

        /// <summary>
        /// 删除按钮点击事件
        /// </summary>
        private void deleteBtn_Click(object sender, EventArgs e)
        {
            log.Debug("删除按钮点击事件...");

            // ShieldEvent blocks a second delete or scan while the current click is still being
            // handled on the UI thread.
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                ListBox.SelectedObjectCollection selectedItemArray = listBox.SelectedItems;

                if (selectedItemArray != null && selectedItemArray.Count > 0)
                {
                    List<string> modelList = new List<string>();

                    foreach (var item in selectedItemArray)
                    {
                        // Items that are not DataRowView are skipped; after RefreshFileList binds
                        // its table, every item is one.
                        if (item is DataRowView)
                        {
                            DataRowView dataRowView = item as DataRowView;
                            string file = dataRowView["Id"].ToString();
                            modelList.Add(file);
                        }
                    }

                    if (modelList.Count > 0)
                    {
                        var fileIdJArray = JArray.FromObject(modelList);

                        if (fileIdJArray != null && fileIdJArray.Count > 0)
                        {
                            log.Debug("调用异步任务模块删除未使用的GSD文件");
                            // The client is copied to a local so CloseUI setting ServerClient to
                            // null does not affect the running thread.
                            IEventServerClient client = ServerClient;
                            new Thread(() =>
                            {
                                JArray fileJArray = null;

                                // fileJArray stays null if the Error callback runs or the reply is
                                // not a JArray, and RefreshFileList then leaves the list empty.
                                client.CreateRequest("/Actuator/Project/GSD/DeleteFileList", fileIdJArray).Success(
                                (object fileListObject) =>
                                {
                                    log.Debug("异步任务模块成功删除未使用的GSD文件");
                                    fileJArray = fileListObject as JArray;
                                }).Error(
                                (Exception ex) =>
                                {
                                    log.Error(ex, "异步任务模块未能成功删除未使用的GSD文件");
                                }).Request();

                                try
                                {
                                    // Invoke moves the refresh onto the UI thread; the two catches
                                    // cover the page or its handle being gone by the time the
                                    // reply arrives.
                                    Invoke(new MethodInvoker(() =>
                                    {
                                        RefreshFileList(fileJArray);
                                    }));
                                }
                                catch (ObjectDisposedException)
                                {
                                    // The page was closed before the reply arrived.
                                }
                                catch (InvalidOperationException)
                                {
                                    // The page was closed before the reply arrived.
                                }
                            }).Start();
                        }
                    }
                }

                // Cleared on the UI thread once the worker thread has started, before its reply
                // arrives.
                ShieldEvent = false;
            }

            log.Debug("删除完成");
        }
        
        /// <summary>
        /// 扫描按钮点击事件
        /// </summary>
        private void scanBtn_Click(object sender, EventArgs e)
        {
            log.Debug("扫描按钮点击事件...");

            if (!ShieldEvent)
            {
                ShieldEvent = true;
                log.Debug("调用异步任务模块获取未使用的GSD文件列表");
                JArray fileJArray = null;
                IEventServerClient client = ServerClient;

                new Thread(() =>
                {
                    // Sent without parameters; the reply becomes the full list content.
                    client.CreateRequest("/Actuator/Project/GSD/GetUnusedFileList").Success(
                    (object fileListObject) =>
                    {
                        log.Debug("异步任务模块成功获取未使用的GSD文件列表");
                        fileJArray = fileListObject as JArray;
                    }).Error(
                    (Exception ex) =>
                    {
                        log.Error(ex, "异步任务模块未能成功获取未使用的GSD文件列表");
                    }).Request();

                    try
                    {
                        Invoke(new MethodInvoker(() =>
                        {
                            RefreshFileList(fileJArray);
                        }));
                    }
                    catch (ObjectDisposedException)
                    {
                        // The page was closed before the reply arrived.
                    }
                    catch (InvalidOperationException)
                    {
                        // The page was closed before the reply arrived.
                    }
                }).Start();

                ShieldEvent = false;
            }

            log.Debug("事件完成");
        }
    }
}
