/*
 * Hosts a GSD file list page under a path picker and drives loading, installing and deleting GSD
 * files through requests on the event server client. RenderUI embeds the injected list page, then
 * a worker thread asks for the project's GSD root path and that folder's file index, and on the UI
 * thread seeds the path combo box and stores the index in Tag. Browsing, typing a path and
 * pressing Enter, or picking a combo entry loads another folder's index the same way through
 * GetGSGFileList. Every returned index reaches the list page as a FileList array in its Tag,
 * followed by RefreshFileList. The ShieldEvent flag keeps handlers from acting while another one
 * is busy.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

using TorvoLin;

namespace PelmeDor.Common.GSD.GUI
{
    [ToolboxItem(true)]
    [AppUI(Name = "SystemGSDFileManagerPageControl", Type = typeof(SystemGSDFileManagerPageControl))]
    public partial class SystemGSDFileManagerPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// These four members are filled through their AppResource attributes rather than the
        /// constructor; RenderUI and the handlers use them without null checks, so they must be set
        /// before RenderUI runs.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// Child page that draws the file list: this control hands it a file array through its Tag
        /// and calls RefreshFileList, and reads the user's choices back through
        /// GetSelectedFileList.
        /// </summary>
        [AppResource("SystemGSDFileListPageControl")]
        public SystemGSDFileListPageControl PageControl;


        /// <summary>
        /// Reentrancy guard checked and set by every event handler; while it is true a handler does
        /// nothing but log. It is also written from the worker thread started in RenderUI.
        /// </summary>
        private bool ShieldEvent;
        /// <summary>
        /// Message box caption and folder-missing template, translated once in RenderUI; the
        /// template receives the path as its first format argument.
        /// </summary>
        private string ErrorText;
        private string FolderNotExistText;

        public void RenderUI()
        {
            // Held while the child page is added, so any handler fired during setup returns
            // without acting.
            ShieldEvent = true;
            ErrorText = LanguageHelper.Translate("${GSD.MessageType.Error}");
            FolderNotExistText = LanguageHelper.Translate("${GSD.GUI.FolderNotExist}");
            PageControl.RenderUI();
            PageControl.Dock = DockStyle.Fill;
            contentPanel.Controls.Add(PageControl);
            ShieldEvent = false;

            // 建立GUI之后就获取配置模块的GSD根目录路径，并查询该路径下的GSD文件信息（异步）
            new Thread(() =>
            {
                // Runs off the UI thread so the two blocking lookups do not freeze the page.
                try
                {
                ShieldEvent = true; // 这里锁定的是整个GUI，从GSD配置一直到获取GSD文件列表结束
                {
                    log.Debug("调用配置模块获取项目的GSD根目录路径");
                    // Stays null unless the Success callback assigns it; the check after Request()
                    // relies on a callback having run by the time Request() returns, so a failed
                    // or non-string reply ends the load here.
                    string gsdRootPath = null;
                    ServerClient.CreateRequest("/Config/Project/GSD/GetGSDRootPath", null)
                        .Success(gsdRootPathObject =>
                        {
                            log.Debug("配置模块成功获取项目的GSD根目录路径");
                            gsdRootPath = gsdRootPathObject as string;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "配置模块未能成功获取项目的GSD根目录路径");
                        })
                        .Request();

                    if (!string.IsNullOrEmpty(gsdRootPath))
                    {
                        log.Debug("调用硬件模块获取GSD文件列表");
                        JToken resultJToken = null;
                        // The root path itself is the request argument; the reply is used as a
                        // folder index holding IndexPath and FileList.
                        ServerClient.CreateRequest("/Hardware/GSD/Scanner/GetFileList", gsdRootPath)
                            .Success(resultObject =>
                            {
                                log.Debug("硬件模块成功获取GSD文件列表");
                                resultJToken = resultObject as JToken;
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "硬件模块未能成功获取GSD文件列表" );
                            })
                            .Request();

                        if (resultJToken is not null)
                        {
                            // Controls may only be touched on their UI thread, so the combo and
                            // Tag are updated through Invoke; Invoke waits for the delegate, so
                            // ShieldEvent is still set while RefreshDirectory changes the combo
                            // text and the selection handler does not start a second load.
                            GUIStack.RootGUI.Invoke((MethodInvoker)(() =>
                            {
                                // Two entries are offered: the shared documents folder joined with
                                // Sytavik, PelmeDor and GSD, then the configured root;
                                // RefreshDirectory afterwards shows whichever IndexPath the index
                                // reports.
                                string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
                                string sytavikPath = System.IO.Path.Combine(documentsPath, "Sytavik");
                                string pelmeDorPath = System.IO.Path.Combine(sytavikPath, "PelmeDor");
                                string gsdPath = System.IO.Path.Combine(pelmeDorPath, "GSD");
                                pathCBX.Items.Add(gsdPath);
                                pathCBX.Items.Add(gsdRootPath);
                                Tag = resultJToken;
                                RefreshDirectory();
                            }));
                        }
                    }
                }
                }
                catch (Exception ex)
                {
                    log.Error(ex, "Could not show the GSD file list");
                }
                // Reached after success, empty results and caught exceptions alike, so the page is
                // unlocked whatever happened.
                ShieldEvent = false;
            }).Start();

        }
        /// <summary>
        /// Releases the child page and drops the injected services. A worker thread still running
        /// after this hits null references or the disposed control, which it logs.
        /// </summary>
        public void CloseUI()
        {
            if (PageControl is not null)
            {
                PageControl.CloseUI();
                PageControl = null;
            }
            GUIStack = null;
            LanguageHelper = null;
            ServerClient = null;
        }
        public SystemGSDFileManagerPageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Applies the index kept in Tag: the combo shows IndexPath and the list page receives
        /// FileList. When Tag holds no JToken nothing changes; an index without a FileList array
        /// gives the list page a null Tag.
        /// </summary>
        private void RefreshDirectory()
        {
            log.Debug("刷新当前显示的文件夹...");
            JToken indexJToken = Tag as JToken;
            if (indexJToken is not null)
            {
                //显示的路径
                string showPath = indexJToken.Value<string>("IndexPath");
                //显示的文件名索引列表
                JArray fileNameIndexJArray = indexJToken["FileList"] as JArray;

                pathCBX.Text = showPath;
                PageControl.Tag = fileNameIndexJArray;
                PageControl.RefreshFileList();
            }

            log.Debug("刷新完成");
        }

        /// <summary>
        /// Loads another folder's index on a worker thread, sending the path as the request
        /// argument. On success the path joins the combo's list before Tag and RefreshDirectory
        /// show the new index; a failure is only logged and the current list stays as it is.
        /// </summary>
        private void GetGSGFileList(string path)
        {
            log.Debug("调用异步任务模块获取GSD文件列表");
            new Thread(() =>
            {
                try
                {
                JToken resultJToken = null;
                ServerClient.CreateRequest("/Actuator/GSD/GetFileList", path)
                    .Success(resultObject =>
                    {
                        log.Debug("异步任务模块成功获取GSD文件列表");
                        resultJToken = resultObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "异步任务模块未能成功获取GSD文件列表");
                    })
                    .Request();

                if (resultJToken is null)
                {
                    // 异常引发的退出函数，日志已在上面记录
                    return;
                }

                // 获取异步任务模块的GSD文件列表时，如果执行成功，就刷新UI显示
                this.Invoke((MethodInvoker)(() =>
                {
                    // Contains compares strings by value, so loading the same folder again keeps a
                    // single entry.
                    if(!pathCBX.Items.Contains(path) ){
                        pathCBX.Items.Add(path);
                    }
                    Tag = resultJToken;
                    RefreshDirectory();
                }));
                }
                catch (Exception ex)
                {
                    log.Error(ex, "Could not show the GSD file list");
                }

            }).Start();
        }

        /// <summary>
        /// Opens the folder dialog at the typed folder when that folder exists, and on OK loads the
        /// chosen folder's index in the background. The flag is held while the modal dialog is open
        /// and drops as soon as the load thread starts, not when it finishes.
        /// </summary>
        private void importBtn_Click(object sender, EventArgs e)
        {
            log.Debug("导入按钮点击事件...");
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                //绑定当前的path
                string pathString = pathCBX.Text.Trim();
                if (!string.IsNullOrEmpty(pathString))
                {
                    if (System.IO.Directory.Exists(pathString))
                    {
                        folderBrowserDialog.SelectedPath = pathString;
                    }
                }

                // Owned by the top of the GUI stack, so the dialog stays in front of the hosting
                // window.
                DialogResult result = folderBrowserDialog.ShowDialog(GUIStack.Peek());
                if (result == DialogResult.OK)
                {
                    pathString = folderBrowserDialog.SelectedPath;
                    // 获取路径的GSD文件列表（异步）
                    GetGSGFileList(pathString);
                }
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// Only Enter acts. Empty text or a missing folder clears the list page by giving it a null
        /// Tag; a missing folder also shows the translated error with the path filled into the
        /// template. An existing folder is loaded through GetGSGFileList.
        /// </summary>
        private void pathCBX_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                log.Debug("GSD目录输入框键盘键摁下事件...");
                if (!ShieldEvent)
                {
                    ShieldEvent = true;
                    //刷新路径的链接（异步）
                    string pathString = pathCBX.Text.Trim();
                    if (string.IsNullOrEmpty(pathString))
                    {
                        PageControl.Tag = null;
                        PageControl.RefreshFileList();
                    }
                    else if (!System.IO.Directory.Exists(pathString))
                    {
                        PageControl.Tag = null;
                        PageControl.RefreshFileList();
                        //提示文件夹不存在
                        string message = string.Format(FolderNotExistText, pathString);
                        MessageBox.Show(this, message, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // 获取路径的GSD文件列表（异步）
                        GetGSGFileList(pathString);
                    }
                    ShieldEvent = false;
                }
                log.Debug("事件完成");
            }
        }

        /// <summary>
        /// Same three-way check as Enter in the text box, run when the user picks one of the
        /// offered paths.
        /// </summary>
        private void pathCBX_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                //刷新路径的链接（异步）
                string pathString = pathCBX.Text.Trim();

                if (string.IsNullOrEmpty(pathString))
                {
                    PageControl.Tag = null;
                    PageControl.RefreshFileList();
                }
                else if (!System.IO.Directory.Exists(pathString))
                {
                    PageControl.Tag = null;
                    PageControl.RefreshFileList();
                    //提示文件夹不存在
                    string message = string.Format(FolderNotExistText, pathString);
                    MessageBox.Show(this, message, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // 获取路径的GSD文件列表（异步）
                    GetGSGFileList(pathString);
                }
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        /// <summary>
        /// Installs the selected entries: each selection's FilePath is collected and empty ones are
        /// skipped, and the request carries the combo text as RootPath. For example, selections
        /// with FilePath a.gsd and an empty FilePath send FileList [a.gsd].
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            log.Debug("安装按钮点击事件...");
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                #region 选中的进行安装（异步）
                JArray fileListJArray = PageControl.GetSelectedFileList();

                // Nothing is sent when nothing is selected or no selection has a FilePath; the
                // flag is then released straight away.
                if (fileListJArray is not null && fileListJArray.Count >= 1)
                {
                    List<string> filePathList = new List<string>();
                    foreach (JToken fileJToken in fileListJArray)
                    {
                        string filePath = fileJToken.Value<string>("FilePath");
                        if (string.IsNullOrEmpty(filePath))
                        {
                            continue;
                        }
                        filePathList.Add(filePath);
                    }
                    if (filePathList.Count >= 1)
                    {
                        string rootPath = pathCBX.Text.Trim();
                        JArray filePathListJArray = JArray.FromObject(filePathList);
                        JToken addFileListParam = new JObject();
                        addFileListParam["RootPath"] = rootPath;
                        addFileListParam["FileList"] = filePathListJArray;

                        log.Debug("调用远程任务模块添加GSD文件列表");
                        // ShieldEvent is released below as soon as this thread starts, so the user
                        // can act again before the install finishes.
                        new Thread(() =>
                        {
                            try
                            {
                            JToken resultJToken = null;
                            ServerClient.CreateRequest("/Actuator/GSD/AddFileList", addFileListParam)
                                .Success(resultObject =>
                                {
                                    log.Debug("远程任务模块成功添加GSD文件列表");
                                    resultJToken = resultObject as JToken;
                                })
                                .Error(ex =>
                                {
                                    log.Error(ex, "远程任务模块未能成功添加GSD文件列表");
                                })
                                .Request();

                            if (resultJToken is null)
                            {
                                // 异常引发的退出函数，日志已在上面记录
                                return;
                            }

                            // 成功添加GSD文件列表后，异步刷新一次UI
                            this.Invoke((MethodInvoker)(() =>
                            {
                                // 刷新UI
                                Tag = resultJToken;
                                // The reply carries the refreshed index in FileList and,
                                // optionally, a CheckReport array; both are read from the same
                                // token now stored in Tag.
                                JArray fileNameIndexJArray = resultJToken["FileList"] as JArray;
                                PageControl.Tag = fileNameIndexJArray;
                                PageControl.RefreshFileList();

                                // 解析错误报告，显示报告窗体
                                JArray reportJArray = resultJToken["CheckReport"] as JArray;
                                // The report form opens only for a non-empty CheckReport; a
                                // missing or empty report ends the refresh quietly.
                                if (reportJArray is null)
                                {
                                    return;
                                }

                                if (reportJArray.Count<1)
                                {
                                    return;
                                }

                                GSDFileCheckReportPageForm gSDFileCheckReportPageForm = new GSDFileCheckReportPageForm();
                                gSDFileCheckReportPageForm.Tag = reportJArray;
                                // Modal and owned by the top GUI, so the Invoke, and with it the
                                // worker thread, waits until the report is closed.
                                gSDFileCheckReportPageForm.ShowDialog(GUIStack.Peek());


                            }));
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex, "Could not install the GSD files");
                            }

                        }).Start();
                    }
                }
                #endregion

                ShieldEvent = false;
            }
            log.Debug("安装完成");
        }

        /// <summary>
        /// Closes the window on top of the GUI stack when it is a Form; any other top entry leaves
        /// the click without effect.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                if (GUIStack.Peek() is Form form)
                {
                    form.Close();
                }
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Deletes the selected entries; unlike install it collects FileName rather than FilePath,
        /// again skipping empty ones, and sends them with the combo text as RootPath.
        /// </summary>
        private void deleteBtn_Click(object sender, EventArgs e)
        {
            log.Debug("删除按钮点击事件...");
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                #region 删除选中的文件夹或者文件（）
                // Read at click time, so the root sent is whatever the combo shows then, even text
                // that was never loaded.
                string rootPath = pathCBX.Text.Trim();
                JArray fileListJArray = PageControl.GetSelectedFileList();
                if (fileListJArray is not null && fileListJArray.Count >= 1)
                {
                    List<string> fileNameList = new List<string>();
                    foreach (JToken fileJToken in fileListJArray)
                    {
                        string fileName = fileJToken.Value<string>("FileName");
                        if (string.IsNullOrEmpty(fileName))
                        {
                            continue;
                        }
                        fileNameList.Add(fileName);
                    }
                    if (fileNameList.Count >= 1)
                    {
                        log.Debug("调用远程任务模块删除GSD文件列表");
                        JToken deleteFileListParam = new JObject();
                        JArray fileNameJArray = JArray.FromObject(fileNameList);
                        deleteFileListParam["RootPath"] = rootPath;
                        deleteFileListParam["FileList"] = fileNameJArray;
                        new Thread(() =>
                        {
                            try
                            {
                            JToken resultJToken = null;
                            ServerClient.CreateRequest("/Actuator/GSD/DeleteFileList", deleteFileListParam)
                                .Success(resultObject =>
                                {
                                    log.Debug("远程任务模块成功删除GSD文件列表");
                                    resultJToken = resultObject as JToken;
                                })
                                .Error(ex =>
                                {
                                    log.Error(ex, "远程任务模块未能成功删除GSD文件列表");
                                })
                                .Request();

                            if (resultJToken is null)
                            {
                                // 异常引发的退出函数，日志已在上面记录
                                return;
                            }

                            // 成功删除GSD文件列表后，异步刷新一次UI
                            this.Invoke((MethodInvoker)(() =>
                            {
                                // Only the list is refreshed after a delete; no check report is
                                // read from this reply.
                                Tag = resultJToken;
                                JArray fileNameIndexJArray = resultJToken["FileList"] as JArray;
                                PageControl.Tag = fileNameIndexJArray;
                                PageControl.RefreshFileList();
                            }));
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex, "Could not delete the GSD files");
                            }

                        }).Start();
                    }
                }
                #endregion

                ShieldEvent = false;
            }
            log.Debug("删除完成");
        }
    }
}
