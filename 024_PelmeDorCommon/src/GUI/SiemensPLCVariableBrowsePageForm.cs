/*
 * Shows the variables that belong to one parent record in a read-only six-column grid, and lets
 * the user add, batch-add, edit and delete them. The parent arrives through the form's Tag as a
 * JSON token with an "Id". Each lookup goes through a ServerClient request whose Success callback
 * stores the result in a local, and the code reads that local right after Request returns; each
 * variable's IO type is also looked up to show its display name. After each change the parent's
 * group count is fetched again, and the add buttons are turned off once it reaches
 * PLCConstantClass.MAX_GROUP. Load calls RenderUI, which fills the grid and pushes the form on
 * GUIStack, and FormClosing calls CloseUI, which pops it and clears the injected fields. Handlers
 * share the ShieldEvent flag so one cannot start while another is running, and deletions send
 * their requests from worker threads that pass grid and button updates back to the UI thread.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    #region Form Designer

    /// <summary>
    /// Registered under its own name and type through AppUI, and implements the render and close
    /// contracts that Load and FormClosing drive. Each grid row keeps its variable's JSON token in
    /// its Tag, and every edit and delete handler reads the variable Id back from there.
    /// </summary>
    [AppUI(Name = "SiemensPLCVariableBrowsePageForm", Type = typeof(SiemensPLCVariableBrowsePageForm))]
    public class SiemensPLCVariableBrowsePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// Shared by all instances, and used both from the UI thread and from the delete worker
        /// threads.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 1 - 应用资源

        /// <summary>
        /// None of the four [AppResource] fields is assigned in this class except to null in
        /// CloseUI, so they must be set before Load runs RenderUI.
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// Carries every data request of this form: database reads under /PLC, IO type lookups
        /// under /Config, delete checks under /Business and deletions under /Actuator.
        /// </summary>
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        /// <summary>
        /// Turns ${...} keys into display text for the yes/no OPC cells, the delete confirmation
        /// and the delete error box.
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// RenderUI pushes this form onto it and CloseUI pops it. Its RootGUI is the control the
        /// delete workers use to get back onto the UI thread.
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        #endregion

        /// <summary>
        /// Taken only by the single-row delete workers in dataGridView_UserDeletingRow, so their
        /// delete requests and follow-up refreshes run one worker at a time.
        /// </summary>
        private object locker = new object();

        /// <summary>
        /// Re-entry guard. Each user handler runs its body only when this is false, sets it while
        /// it works and clears it before returning. It stays set while a modal dialog is open or a
        /// server request is pending, so a second handler fired in that time returns at once. In
        /// both delete paths it is cleared as soon as the worker thread starts, not when the worker
        /// finishes.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// Builds the controls only. Data is loaded later by the Load event, which needs the
        /// injected fields and Tag to be set by then.
        /// </summary>
        public SiemensPLCVariableBrowsePageForm()
        {
            InitializeComponent();
        }

        #region 2 - 绘制界面

        /// <summary>
        /// Rebuilds the grid from the server for the parent in Tag, sets the add buttons from the
        /// group count, and then pushes the form on GUIStack. When Tag is not a JToken, the grid is
        /// left empty, the buttons keep their current state, and the form is still pushed. Each
        /// variable costs one extra IO type request. For example, 50 variables mean 52 requests:
        /// one for the list, 50 lookups and one for the count.
        /// </summary>
        public void RenderUI()
        {
            // Translated once here and reused for every row's OPC cell.
            string yes = LanguageHelper.Translate("${PLC.GUI.Variable.Yes}");
            string no = LanguageHelper.Translate("${PLC.GUI.Variable.No}");

            // Layout is held from the clear until all rows are added, then resumed with one layout
            // pass at the end.
            dataGridView.SuspendLayout();
            dataGridView.Rows.Clear();

            // The parent record's "Id" keys both the variable list and the group count.
            JToken parentData = this.Tag as JToken;
            if (parentData != null)
            {
                string parentId = parentData.Value<string>("Id");

                #region 加载数据库中的变量列表

                log.Debug("调用数据库模块获取西门子PLC变量列表");
                // Stays null if the request fails or the result is not a JArray. In that case no
                // rows are added, but the group count is still checked.
                JArray variableJArray = null;
                // variableJArray is read right after Request returns, so this code depends on the
                // Success callback having run by then. Every request in this form follows the same
                // pattern.
                ServerClient.CreateRequest("/PLC/GetVariableList", parentId)
                    .Success((variableListObject) =>
                    {
                        log.Debug("数据库模块成功获取西门子PLC变量列表");
                        variableJArray = variableListObject as JArray;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取西门子PLC变量列表");
                    })
                    .Request();

                if (variableJArray != null && variableJArray.Count > 0)
                {
                    foreach (JToken variableJToken in variableJArray)
                    {
                        // StorageArea is not shown in the grid. It is read only so it can be
                        // paired with IOType for the lookup below.
                        string name = variableJToken.Value<string>("Name");
                        string plcAddress = variableJToken.Value<string>("PLCAddress");
                        string storageArea = variableJToken.Value<string>("StorageArea");
                        string dataType = variableJToken.Value<string>("DataType");
                        string ioType = variableJToken.Value<string>("IOType");
                        bool opc = variableJToken.Value<bool>("OPC");
                        string description = variableJToken.Value<string>("Description");

                        // Falls back to the raw IOType value, so the column shows the stored value
                        // when the lookup finds nothing or fails.
                        string ioTypeName = ioType;

                        log.Debug("调用配置模块获取西门子PLC读写类型");
                        JToken ioTypeJToken = null;

                        // The lookup is keyed by both storage area and IO type, so both fields are
                        // sent together in one object.
                        JToken inputData = new JObject();
                        inputData["StorageArea"] = storageArea;
                        inputData["IOType"] = ioType;
                        // One lookup per variable, made inside the loop on the UI thread before
                        // the row is built.
                        ServerClient.CreateRequest("/Config/PLC/Siemens/GetIOTypeByValue", inputData)
                            .Success((ioTypeObject) =>
                            {
                                log.Debug("配置模块成功获取西门子PLC读写类型");
                                ioTypeJToken = ioTypeObject as JToken;
                            })
                            .Error((ex) =>
                            {
                                log.Error(ex, "配置模块未能成功获取西门子PLC读写类型");
                            })
                            .Request();

                        // This path logs the raw IOType when no match comes back. Either way the
                        // row is still added, showing the fallback value.
                        if (ioTypeJToken == null)
                        {
                            log.Error("无法获取读写类型：" + ioType);
                        }
                        else
                        {
                            // The "Name" field of the lookup result becomes the displayed IO type.
                            ioTypeName = ioTypeJToken.Value<string>("Name");
                        }

                        // For example, OPC true shows the translated Yes text and false shows the
                        // No text.
                        string opcName = no;
                        if (opc)
                        {
                            opcName = yes;
                        }

                        // Cells are inserted in column order: name, PLC address, data type, IO
                        // type name, OPC text, description. The edit paths later address them by
                        // the same indexes 0 to 5, so this order must match the designer's column
                        // list.
                        DataGridViewRow row = new DataGridViewRow();
                        // The full token is kept on the row so that double-click, the Delete key,
                        // update and delete can read the Id and fields later without another list
                        // request.
                        row.Tag = variableJToken;
                        {
                            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                            cell.Value = name;
                            row.Cells.Insert(0, cell);
                        }
                        {
                            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                            cell.Value = plcAddress;
                            row.Cells.Insert(1, cell);
                        }
                        {
                            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                            cell.Value = dataType;
                            row.Cells.Insert(2, cell);
                        }
                        {
                            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                            cell.Value = ioTypeName;
                            row.Cells.Insert(3, cell);
                        }
                        {
                            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                            cell.Value = opcName;
                            row.Cells.Insert(4, cell);
                        }
                        {
                            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                            cell.Value = description;
                            row.Cells.Insert(5, cell);
                        }

                        // Rows are appended in the order the server listed them.
                        dataGridView.Rows.Add(row);
                    }
                }

                #endregion

                #region 根据数据库数量判断

                // 1.3 获取数据库中的组数
                log.Debug("调用数据库模块获取西门子PLC变量分组的数量");
                // Stays 0 when the request fails, so the comparison below is then made with 0.
                int count = 0;
                // Asked once per render, after the rows are built, for the same parent Id.
                ServerClient.CreateRequest("/PLC/GetGroupCount", parentId)
                    .Success((countObject) =>
                    {
                        log.Debug("数据库模块成功获取西门子PLC变量分组的数量");
                        count = (int)countObject;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取西门子PLC变量分组的数量");
                    })
                    .Request();

                // 1.4 根据数量大小判断中是否能添加
                if (count >= PLCConstantClass.MAX_GROUP)
                {
                    // At or above the limit both add buttons are disabled; below it both are
                    // enabled. For example, with a count one under MAX_GROUP the buttons stay on,
                    // and once the count reaches it the next refresh turns them off.
                    addBtn.Enabled = false;
                    batchAddBtn.Enabled = false;
                }
                else
                {
                    addBtn.Enabled = true;
                    batchAddBtn.Enabled = true;
                }

                #endregion
            }

            // Always runs, matching the SuspendLayout above even when Tag held no parent.
            dataGridView.ResumeLayout(true);

            // 2 压入栈中
            GUIStack.Push(this);
        }

        #endregion

        #region 4 - 关闭界面

        /// <summary>
        /// Called from FormClosing. Drops the injected references and takes this form off GUIStack,
        /// pairing with the Push in RenderUI.
        /// </summary>
        public void CloseUI()
        {
            // A. 清空应用资源

            AppSession = null;
            // A null ServerClient is also the sign of a closed form that the delete workers' UI
            // callbacks check before touching the grid.
            ServerClient = null;
            LanguageHelper = null;

            // B. 清空全局资源

            GUIStack.Pop();
            // GUIStack is used for Pop before it is cleared. The delete workers keep their own
            // copy, so they can still reach RootGUI after this point.
            GUIStack = null;
        }

        #endregion

        #region 界面事件

        /// <summary>
        /// Paints a 1-based row number centred in the row header area. For example, the row at
        /// index 0 shows "1" and index 9 shows "10".
        /// </summary>
        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView dataGridView = sender as DataGridView;
            // e.RowIndex is 0-based, so one is added for display.
            string rowIndex = (e.RowIndex + 1).ToString();
            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Center;
            // The rectangle spans the row's full height but only the header width, starting at the
            // row's left edge.
            Rectangle rectangle = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, dataGridView.RowHeadersWidth, e.RowBounds.Height);
            // Drawn after the row itself is painted, on top of the header, in the form's font and
            // the system text colour.
            e.Graphics.DrawString(rowIndex, this.Font, SystemBrushes.ControlText, rectangle, stringFormat);
        }

        /// <summary>
        /// Load is where the grid is first filled and the form is pushed on GUIStack.
        /// </summary>
        private void SiemensPLCVariableBrowsePageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        /// <summary>
        /// Releases the injected resources as soon as the form starts closing.
        /// </summary>
        private void SiemensPLCVariableBrowsePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }

        /// <summary>
        /// Opens the single-variable edit dialog for the clicked row. It then re-reads that
        /// variable by Id, rewrites the row's cells in place and refreshes the add buttons. A
        /// double-click on the column header gives RowIndex -1 and does nothing.
        /// </summary>
        private void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Double-clicks that arrive while another handler holds the flag are dropped, not
            // queued.
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                int rowIndex = e.RowIndex;
                if (rowIndex >= 0)
                {
                    DataGridViewRow row = dataGridView.Rows[rowIndex];
                    if (row != null)
                    {
                        // A row without a token is skipped; rows built by this form always carry
                        // one.
                        JToken variableJToken = row.Tag as JToken;
                        if (variableJToken != null)
                        {
                            // The Id is taken before the dialog so that the fresh copy can still
                            // be fetched after variableJToken is reset below.
                            string variableId = variableJToken.Value<string>("Id");

                            UpdateSiemensPLCVariablePageForm updateVariableForm = AppSession.GetAppBean("UpdateSiemensPLCVariablePageForm").GetValue<UpdateSiemensPLCVariablePageForm>();
                            updateVariableForm.Tag = variableJToken;
                            // ShowDialog blocks until the dialog closes. The dialog gets the row's
                            // token through Tag, and this method learns of any change only by
                            // reading the variable back afterwards.
                            updateVariableForm.ShowDialog(this);

                            #region 根据数据库的变化修改显示

                            // Translated again here because this path can run long after RenderUI.
                            string yes = LanguageHelper.Translate("${PLC.GUI.Variable.Yes}");
                            string no = LanguageHelper.Translate("${PLC.GUI.Variable.No}");

                            // 1.2 调用数据库模块获取变量
                            log.Debug("调用数据库模块获取PLC变量");
                            // Reset so that a failed read leaves it null. The row then keeps its
                            // old Tag and cells.
                            variableJToken = null;
                            ServerClient.CreateRequest("/PLC/GetVariable", variableId)
                                .Success((variableObject) =>
                                {
                                    log.Debug("数据库模块成功获取PLC变量");
                                    variableJToken = variableObject as JToken;
                                })
                                .Error((ex) =>
                                {
                                    log.Error(ex, "数据库模块未能成功获取PLC变量");
                                })
                                .Request();

                            if (variableJToken != null)
                            {
                                // 重新获得数据库
                                row.Tag = variableJToken;

                                string name = variableJToken.Value<string>("Name");
                                string plcAddress = variableJToken.Value<string>("PLCAddress");
                                string storageArea = variableJToken.Value<string>("StorageArea");
                                string dataType = variableJToken.Value<string>("DataType");
                                string ioType = variableJToken.Value<string>("IOType");
                                bool opc = variableJToken.Value<bool>("OPC");
                                string description = variableJToken.Value<string>("Description");

                                // Falls back to the stored IOType when the lookup returns nothing;
                                // unlike RenderUI, this path does not log that case.
                                string ioTypeName = ioType;

                                log.Debug("调用配置模块获取西门子PLC读写类型");
                                JToken ioTypeJToken = null;

                                JToken inputData = new JObject();
                                inputData["StorageArea"] = storageArea;
                                inputData["IOType"] = ioType;
                                ServerClient.CreateRequest("/Config/PLC/Siemens/GetIOTypeByValue", inputData)
                                    .Success((ioTypeObject) =>
                                    {
                                        log.Debug("配置模块成功获取西门子PLC读写类型");
                                        ioTypeJToken = ioTypeObject as JToken;
                                    })
                                    .Error((ex) =>
                                    {
                                        log.Error(ex, "配置模块未能成功获取西门子PLC读写类型");
                                    })
                                    .Request();

                                if (ioTypeJToken != null)
                                {
                                    // 查不到的时候显示用户输入的数据
                                    ioTypeName = ioTypeJToken.Value<string>("Name");
                                }

                                string opcName = no;
                                if (opc)
                                {
                                    opcName = yes;
                                }

                                // 重新渲染
                                dataGridView.SuspendLayout();
                                {
                                    // Each cell is cast and null-checked before writing. Cells
                                    // created by this form are always DataGridViewTextBoxCell, so
                                    // all six get written.
                                    DataGridViewTextBoxCell cell = row.Cells[0] as DataGridViewTextBoxCell;
                                    if (cell != null)
                                    {
                                        cell.Value = name;
                                    }
                                }
                                {
                                    DataGridViewTextBoxCell cell = row.Cells[1] as DataGridViewTextBoxCell;
                                    if (cell != null)
                                    {
                                        cell.Value = plcAddress;
                                    }
                                }
                                {
                                    DataGridViewTextBoxCell cell = row.Cells[2] as DataGridViewTextBoxCell;
                                    if (cell != null)
                                    {
                                        cell.Value = dataType;
                                    }
                                }
                                {
                                    DataGridViewTextBoxCell cell = row.Cells[3] as DataGridViewTextBoxCell;
                                    if (cell != null)
                                    {
                                        cell.Value = ioTypeName;
                                    }
                                }
                                {
                                    DataGridViewTextBoxCell cell = row.Cells[4] as DataGridViewTextBoxCell;
                                    if (cell != null)
                                    {
                                        cell.Value = opcName;
                                    }
                                }
                                {
                                    DataGridViewTextBoxCell cell = row.Cells[5] as DataGridViewTextBoxCell;
                                    if (cell != null)
                                    {
                                        cell.Value = description;
                                    }
                                }
                                // Resumed inside the found-branch, so it pairs only with the
                                // SuspendLayout in the same branch.
                                dataGridView.ResumeLayout(true);
                            }

                            // 判断按钮状态
                            JToken parentData = this.Tag as JToken;
                            // The button refresh runs whether or not the re-read succeeded.
                            if (parentData != null)
                            {
                                string parentId = parentData.Value<string>("Id");

                                #region 根据数据库数量判断

                                // 1.3 获取数据库中的组数
                                log.Debug("调用数据库模块获取西门子PLC变量分组的数量");
                                int count = 0;
                                // The count is read again because the edit dialog may have changed
                                // data on the server.
                                ServerClient.CreateRequest("/PLC/GetGroupCount", parentId)
                                    .Success((countObject) =>
                                    {
                                        log.Debug("数据库模块成功获取西门子PLC变量分组的数量");
                                        count = (int)countObject;
                                    })
                                    .Error((ex) =>
                                    {
                                        log.Error(ex, "数据库模块未能成功获取西门子PLC变量分组的数量");
                                    })
                                    .Request();

                                // 1.4 根据数量大小判断中是否能添加
                                if (count >= PLCConstantClass.MAX_GROUP)
                                {
                                    addBtn.Enabled = false;
                                    batchAddBtn.Enabled = false;
                                }
                                else
                                {
                                    addBtn.Enabled = true;
                                    batchAddBtn.Enabled = true;
                                }

                                #endregion
                            }

                            #endregion
                        }
                    }
                }

                // Reached on every path, including a header double-click and a row without a
                // token.
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Handles the grid's own row deletion by the Delete key. The grid raises this event once
        /// for each row it is about to remove, and cancelling keeps that row. The server is first
        /// asked whether this variable may be deleted, and a refusal keeps the row. Otherwise the
        /// grid removes the row at once, and the actual delete request runs on a worker thread.
        /// </summary>
        private void dataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // The guard only wraps the check and the thread start, not the worker's run.
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                DataGridViewRow row = e.Row;
                if (row != null)
                {
                    JToken variableJToken = row.Tag as JToken;
                    if (variableJToken != null)
                    {
                        string variableId = variableJToken.Value<string>("Id");

                        // 1.3 让业务模块检查是否可以删除变量
                        log.Debug("调用业务模块检查是否能够删除西门子PLC变量");
                        // Defaults to true, so a failed check request lets the deletion go ahead.
                        bool check = true;
                        // The answer must be in check before the if below, because e.Cancel only
                        // has an effect while this event is being handled.
                        ServerClient.CreateRequest("/Business/PLC/Siemens/CheckDeleteVariable", variableId)
                            .Success((checkObject) =>
                            {
                                log.Debug("业务模块成功检查是否能够删除西门子PLC变量");
                                check = (bool)checkObject;
                            })
                            .Error((ex) =>
                            {
                                log.Error(ex, "业务模块未能成功检查是否能够删除西门子PLC变量");
                            })
                            .Request();

                        // Because the event is not cancelled here, the row leaves the grid before
                        // the server delete has even started.
                        if (check)
                        {
                            // 让远程任务模块删除变量
                            log.Debug("调用异步任务模块删除西门子PLC变量");
                            // Copies of the fields are taken because CloseUI may null them before
                            // the worker runs. The worker uses these copies for its request and
                            // for RootGUI.
                            Mimevan.Tools.CSS.Local.IEventServerClient serverClient = ServerClient;
                            IGUIStack guiStack = GUIStack;
                            // One new thread for each deleted row. With several rows, their
                            // workers queue on locker.
                            Thread thread = new Thread(() =>
                            {
                                // The lock is held across the delete request and the blocking
                                // Invoke. Each worker's button refresh therefore finishes before
                                // the next worker's request starts.
                                lock (locker)
                                {
                                    // Success and failure are only logged; the grid row is already
                                    // gone either way.
                                    serverClient.CreateRequest("/Actuator/PLC/Siemens/DeleteVariable", variableId)
                                        .Success((_) =>
                                        {
                                            log.Debug("异步任务模块成功删除西门子PLC变量");
                                        })
                                        .Error((ex) =>
                                        {
                                            log.Error(ex, "异步任务模块未能成功删除西门子PLC变量");
                                        })
                                        .Request();

                                    // Invoke blocks this worker until the delegate has run on the
                                    // thread that owns RootGUI, which is where the form's controls
                                    // may be touched.
                                    guiStack.RootGUI.Invoke(new MethodInvoker(() =>
                                    {
                                        JToken parentData = this.Tag as JToken;
                                        // This block reads the fields, not the copies. A null
                                        // ServerClient means CloseUI has run, so the refresh is
                                        // skipped.
                                        if (parentData != null && ServerClient != null)
                                        {
                                            string parentId = parentData.Value<string>("Id");

                                            #region 根据数据库数量判断

                                            // 1.3 获取数据库中的组数
                                            log.Debug("调用数据库模块获取西门子PLC变量分组的数量");
                                            int count = 0;
                                            ServerClient.CreateRequest("/PLC/GetGroupCount", parentId)
                                                .Success((countObject) =>
                                                {
                                                    log.Debug("数据库模块成功获取西门子PLC变量分组的数量");
                                                    count = (int)countObject;
                                                })
                                                .Error((ex) =>
                                                {
                                                    log.Error(ex, "数据库模块未能成功获取西门子PLC变量分组的数量");
                                                })
                                                .Request();

                                            // 1.4 根据数量大小判断中是否能添加
                                            if (count >= PLCConstantClass.MAX_GROUP)
                                            {
                                                addBtn.Enabled = false;
                                                batchAddBtn.Enabled = false;
                                            }
                                            else
                                            {
                                                addBtn.Enabled = true;
                                                batchAddBtn.Enabled = true;
                                            }

                                            #endregion
                                        }

                                    }));
                                }
                            });
                            // Start returns at once, so ShieldEvent is cleared below while the
                            // delete may still be in progress.
                            thread.Start();
                        }
                        else
                        {
                            // Cancel keeps this row in the grid when the server refuses the
                            // deletion.
                            e.Cancel = true;
                        }
                    }
                }

                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Opens the add dialog for the parent in Tag. When the dialog reports a new variable Id,
        /// it reads that variable back, appends it as the last row, makes it the only selected row,
        /// scrolls to it and refreshes the add buttons.
        /// </summary>
        private void addBtn_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                // Without a parent token the button does nothing.
                JToken parentData = this.Tag as JToken;
                if (parentData != null)
                {
                    // 1.2 打开新增页面
                    AddSiemensPLCVariablePageForm addVariableForm = AppSession.GetAppBean("AddSiemensPLCVariablePageForm").GetValue<AddSiemensPLCVariablePageForm>();
                    // The dialog receives the parent token through Tag, not a variable.
                    addVariableForm.Tag = parentData;
                    addVariableForm.ShowDialog(this);

                    // 1.3 获取结果
                    string newVariableId = addVariableForm.NewVariableId;
                    // A null or empty NewVariableId leaves the grid and the buttons untouched.
                    if (newVariableId != null && newVariableId.Length > 0)
                    {
                        #region 根据数据库的信息先渲染

                        // 1.4 根据新组id获取数据库中的变量
                        // 添加的时候已经判断了数量，加这一块判断是确保单组添加后界面刷新,虽然不会导致数据出错
                        // < 100，只设这个条件，>=的直接不让加
                        log.Debug("调用数据库模块获取西门子PLC变量");
                        JToken variableJToken = null;
                        // If this read fails, the new variable is not shown and the button refresh
                        // below is skipped as well, because both sit inside the found-branch.
                        ServerClient.CreateRequest("/PLC/GetVariable", newVariableId)
                            .Success((variableObject) =>
                            {
                                log.Debug("数据库模块成功获取西门子PLC变量");
                                variableJToken = variableObject as JToken;
                            })
                            .Error((ex) =>
                            {
                                log.Error(ex, "数据库模块未能成功获取西门子PLC变量");
                            })
                            .Request();

                        if (variableJToken != null)
                        {
                            string yes = LanguageHelper.Translate("${PLC.GUI.Variable.Yes}");
                            string no = LanguageHelper.Translate("${PLC.GUI.Variable.No}");

                            string name = variableJToken.Value<string>("Name");
                            string plcAddress = variableJToken.Value<string>("PLCAddress");
                            string storageArea = variableJToken.Value<string>("StorageArea");
                            string dataType = variableJToken.Value<string>("DataType");
                            string ioType = variableJToken.Value<string>("IOType");
                            bool opc = variableJToken.Value<bool>("OPC");
                            string description = variableJToken.Value<string>("Description");

                            string ioTypeName = ioType;

                            log.Debug("调用配置模块获取西门子PLC读写类型");
                            JToken ioTypeJToken = null;

                            JToken inputData = new JObject();
                            inputData["StorageArea"] = storageArea;
                            inputData["IOType"] = ioType;
                            ServerClient.CreateRequest("/Config/PLC/Siemens/GetIOTypeByValue", inputData)
                                .Success((ioTypeObject) =>
                                {
                                    log.Debug("配置模块成功获取西门子PLC读写类型");
                                    ioTypeJToken = ioTypeObject as JToken;
                                })
                                .Error((ex) =>
                                {
                                    log.Error(ex, "配置模块未能成功获取西门子PLC读写类型");
                                })
                                .Request();

                            if (ioTypeJToken != null)
                            {
                                // 查不到的时候显示用户输入的数据
                                ioTypeName = ioTypeJToken.Value<string>("Name");
                            }

                            string opcName = no;
                            if (opc)
                            {
                                opcName = yes;
                            }

                            // Layout is held while the row is built, the selection changed and the
                            // grid scrolled.
                            dataGridView.SuspendLayout();
                            DataGridViewRow row = new DataGridViewRow();
                            row.Tag = variableJToken;
                            {
                                DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                                cell.Value = name;
                                row.Cells.Insert(0, cell);
                            }
                            {
                                DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                                cell.Value = plcAddress;
                                row.Cells.Insert(1, cell);
                            }
                            {
                                DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                                cell.Value = dataType;
                                row.Cells.Insert(2, cell);
                            }
                            {
                                DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                                cell.Value = ioTypeName;
                                row.Cells.Insert(3, cell);
                            }
                            {
                                DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                                cell.Value = opcName;
                                row.Cells.Insert(4, cell);
                            }
                            {
                                DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                                cell.Value = description;
                                row.Cells.Insert(5, cell);
                            }

                            dataGridView.Rows.Add(row);

                            // Clearing the existing selection first makes the new row the only
                            // selected one.
                            DataGridViewSelectedRowCollection dataGridViewSelectedRowCollection = dataGridView.SelectedRows;
                            if (dataGridViewSelectedRowCollection != null && dataGridViewSelectedRowCollection.Count > 0)
                            {
                                List<DataGridViewRow> selectedRowList = new List<DataGridViewRow>();
                                foreach (DataGridViewRow selectedRow in dataGridViewSelectedRowCollection)
                                {
                                    // 不能在遍历集合时修改集合，但是可以先保存在List中
                                    selectedRowList.Add(selectedRow);
                                }

                                foreach (DataGridViewRow selectedRow in selectedRowList)
                                {
                                    selectedRow.Selected = false;
                                }
                            }

                            row.Selected = true;
                            // Rows.Count - 1 is the new row, because AllowUserToAddRows is off and
                            // there is no empty editing row at the end. For example, with 10 rows
                            // after the add, index 9 becomes the first displayed row.
                            dataGridView.FirstDisplayedScrollingRowIndex = dataGridView.Rows.Count - 1;

                            dataGridView.ResumeLayout(true);

                            // parentData was checked for null at the top, so its Id can be read
                            // without another check.
                            string parentId = parentData.Value<string>("Id");
                            // 1.3 获取数据库中的组数
                            // 添加的时候已经判断了数量，加这一块判断是确保单组添加后界面刷新,虽然不会导致数据出错
                            // < 100，只设这个条件，>=的直接不让加
                            log.Debug("调用数据库模块获取西门子PLC变量分组的数量");
                            int count = 0;
                            ServerClient.CreateRequest("/PLC/GetGroupCount", parentId)
                                .Success((countObject) =>
                                {
                                    log.Debug("数据库模块成功获取西门子PLC变量分组的数量");
                                    count = (int)countObject;
                                })
                                .Error((ex) =>
                                {
                                    log.Error(ex, "数据库模块未能成功获取西门子PLC变量分组的数量");
                                })
                                .Request();


                            // 1.4 根据数量大小判断中是否能添加
                            if (count >= PLCConstantClass.MAX_GROUP)
                            {
                                addBtn.Enabled = false;
                                batchAddBtn.Enabled = false;
                            }
                            else
                            {
                                addBtn.Enabled = true;
                                batchAddBtn.Enabled = true;
                            }
                        }

                        #endregion
                    }
                }


                // Cleared on every path, including when the dialog returned no Id.
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Opens the batch add dialog for the parent and appends a row for each variable whose Id
        /// it returns, in the returned order. All newly added rows are left selected and the last
        /// row is scrolled into view, then the add buttons are refreshed.
        /// </summary>
        private void batchAddBtn_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                // Without a parent token the button does nothing.
                JToken parentData = this.Tag as JToken;
                if (parentData != null)
                {
                    // 1.2 打开批添加页面
                    AddSiemensPLCVariableListPageForm addVariableListForm = AppSession.GetAppBean("AddSiemensPLCVariableListPageForm").GetValue<AddSiemensPLCVariableListPageForm>();
                    addVariableListForm.Tag = parentData;
                    addVariableListForm.ShowDialog(this);

                    // 1.3 获取结果
                    List<string> newVariableIdList = addVariableListForm.NewVariableIdList;
                    // A null or empty list leaves the grid and the buttons untouched.
                    if (newVariableIdList != null && newVariableIdList.Count > 0)
                    {
                        #region 根据数据库的信息先渲染

                        // Held for the whole batch, so the grid lays out once, at the ResumeLayout
                        // after the scroll.
                        dataGridView.SuspendLayout();

                        // Deselected before the loop so that afterwards exactly the rows added
                        // here are selected.
                        DataGridViewSelectedRowCollection dataGridViewSelectedRowCollection = dataGridView.SelectedRows;
                        if (dataGridViewSelectedRowCollection != null && dataGridViewSelectedRowCollection.Count > 0)
                        {
                            List<DataGridViewRow> selectedRowList = new List<DataGridViewRow>();
                            foreach (DataGridViewRow selectedRow in dataGridViewSelectedRowCollection)
                            {
                                // 不能在遍历集合时修改集合，但是可以先保存在List中
                                selectedRowList.Add(selectedRow);
                            }

                            foreach (DataGridViewRow selectedRow in selectedRowList)
                            {
                                selectedRow.Selected = false;
                            }
                        }

                        // Translated once for the whole batch.
                        string yes = LanguageHelper.Translate("${PLC.GUI.Variable.Yes}");
                        string no = LanguageHelper.Translate("${PLC.GUI.Variable.No}");

                        // Ids whose read fails are skipped, while the other Ids still get rows.
                        // For example, 5 Ids with one failed read give 4 new rows, all selected.
                        foreach (string newVariableId in newVariableIdList)
                        {
                            // 1.4 根据变量id获取数据库中的变量
                            log.Debug("调用数据库模块获取西门子PLC变量");
                            JToken variableJToken = null;
                            ServerClient.CreateRequest("/PLC/GetVariable", newVariableId)
                                .Success((variableObject) =>
                                {
                                    log.Debug("数据库模块成功获取西门子PLC变量");
                                    variableJToken = variableObject as JToken;
                                })
                                .Error((ex) =>
                                {
                                    log.Error(ex, "数据库模块未能成功获取西门子PLC变量");
                                })
                                .Request();

                            if (variableJToken != null)
                            {
                                string name = variableJToken.Value<string>("Name");
                                string plcAddress = variableJToken.Value<string>("PLCAddress");
                                string storageArea = variableJToken.Value<string>("StorageArea");
                                string dataType = variableJToken.Value<string>("DataType");
                                string ioType = variableJToken.Value<string>("IOType");
                                bool opc = variableJToken.Value<bool>("OPC");
                                string description = variableJToken.Value<string>("Description");

                                string ioTypeName = ioType;

                                log.Debug("调用配置模块获取西门子PLC读写类型");
                                JToken ioTypeJToken = null;

                                JToken inputData = new JObject();
                                inputData["StorageArea"] = storageArea;
                                inputData["IOType"] = ioType;
                                ServerClient.CreateRequest("/Config/PLC/Siemens/GetIOTypeByValue", inputData)
                                    .Success((ioTypeObject) =>
                                    {
                                        log.Debug("配置模块成功获取西门子PLC读写类型");
                                        ioTypeJToken = ioTypeObject as JToken;
                                    })
                                    .Error((ex) =>
                                    {
                                        log.Error(ex, "配置模块未能成功获取西门子PLC读写类型");
                                    })
                                    .Request();

                                if (ioTypeJToken != null)
                                {
                                    // 查不到的时候显示用户输入的数据
                                    ioTypeName = ioTypeJToken.Value<string>("Name");
                                }

                                string opcName = no;
                                if (opc)
                                {
                                    opcName = yes;
                                }

                                // Built the same way as in RenderUI, so the cell indexes match the
                                // edit paths.
                                DataGridViewRow row = new DataGridViewRow();
                                row.Tag = variableJToken;
                                {
                                    DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                                    cell.Value = name;
                                    row.Cells.Insert(0, cell);
                                }
                                {
                                    DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                                    cell.Value = plcAddress;
                                    row.Cells.Insert(1, cell);
                                }
                                {
                                    DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                                    cell.Value = dataType;
                                    row.Cells.Insert(2, cell);
                                }
                                {
                                    DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                                    cell.Value = ioTypeName;
                                    row.Cells.Insert(3, cell);
                                }
                                {
                                    DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                                    cell.Value = opcName;
                                    row.Cells.Insert(4, cell);
                                }
                                {
                                    DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                                    cell.Value = description;
                                    row.Cells.Insert(5, cell);
                                }

                                dataGridView.Rows.Add(row);
                                row.Selected = true;    // 新增放到SuspendLayout(true)后渲染
                            }
                        }

                        // Guards the scroll so that a negative index is never assigned to an empty
                        // grid.
                        if (dataGridView.Rows.Count > 0)
                        {
                            dataGridView.FirstDisplayedScrollingRowIndex = dataGridView.Rows.Count - 1;
                        }

                        dataGridView.ResumeLayout(true);


                        // 1.5 获取数据库中的组数
                        string parentId = parentData.Value<string>("Id");

                        // 添加的时候已经判断了数量，加这一块判断是确保单组添加后界面刷新,虽然不会导致数据出错
                        // < 100，只设这个条件，>=的直接不让加
                        log.Debug("调用数据库模块获取西门子PLC变量分组的数量");
                        // Unlike in addBtn_Click, this refresh runs even when none of the reads
                        // succeeded.
                        int count = 0;
                        ServerClient.CreateRequest("/PLC/GetGroupCount", parentId)
                            .Success((countObject) =>
                            {
                                log.Debug("数据库模块成功获取西门子PLC变量分组的数量");
                                count = (int)countObject;
                            })
                            .Error((ex) =>
                            {

                                log.Error(ex, "数据库模块未能成功获取西门子PLC变量分组的数量");
                            })
                            .Request();


                        // 1.6 根据数量大小判断中是否能添加
                        if (count >= PLCConstantClass.MAX_GROUP)
                        {
                            addBtn.Enabled = false;
                            batchAddBtn.Enabled = false;
                        }
                        else
                        {
                            addBtn.Enabled = true;
                            batchAddBtn.Enabled = true;
                        }

                        #endregion
                    }
                }

                // Cleared on every path, including when the dialog returned no Ids.
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Opens the list edit dialog for all selected rows at once. It then re-reads each selected
        /// row's variable by Id, rewrites its cells and refreshes the add buttons. With nothing
        /// selected it does nothing.
        /// </summary>
        private void updateBtn_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                DataGridViewSelectedRowCollection dataGridViewSelectedRowCollection = dataGridView.SelectedRows;
                if (dataGridViewSelectedRowCollection != null && dataGridViewSelectedRowCollection.Count > 0)
                {
                    // Only rows that carry a token go into the array, which the dialog receives
                    // through Tag. For example, three selected rows give a JArray of their three
                    // tokens.
                    JArray variableJArray = new JArray();

                    foreach (DataGridViewRow row in dataGridViewSelectedRowCollection)
                    {
                        JToken variableJToken = row.Tag as JToken;
                        if (variableJToken != null)
                        {
                            variableJArray.Add(variableJToken);
                        }
                    }

                    UpdateSiemensPLCVariableListPageForm updateVariableListForm = AppSession.GetAppBean("UpdateSiemensPLCVariableListPageForm").GetValue<UpdateSiemensPLCVariableListPageForm>();
                    updateVariableListForm.Tag = variableJArray;
                    updateVariableListForm.ShowDialog(this);

                    #region 根据数据库的变化修改显示

                    string yes = LanguageHelper.Translate("${PLC.GUI.Variable.Yes}");
                    string no = LanguageHelper.Translate("${PLC.GUI.Variable.No}");

                    // Layout is suspended here for the whole loop. The inner SuspendLayout calls
                    // are each matched by a ResumeLayout at the end of their row.
                    dataGridView.SuspendLayout();
                    // The same SelectedRows collection is walked again after the dialog, so the
                    // rows that are selected at this point are the ones refreshed.
                    foreach (DataGridViewRow row in dataGridViewSelectedRowCollection)
                    {
                        JToken variableJToken = row.Tag as JToken;
                        if (variableJToken != null)
                        {
                            string variableId = variableJToken.Value<string>("Id");

                            // 1.2 调用数据库模块获取变量
                            log.Debug("调用数据库模块获取西门子PLC变量");
                            // If the read fails, variableJToken keeps the row's old token, and the
                            // row is rewritten with its previous values.
                            ServerClient.CreateRequest("/PLC/GetVariable", variableId)
                                .Success((variableObject) =>
                                {
                                    log.Debug("数据库模块成功获取西门子PLC变量");
                                    variableJToken = variableObject as JToken;
                                })
                                .Error((ex) =>
                                {
                                    log.Error(ex, "数据库模块未能成功获取西门子PLC变量");
                                })
                                .Request();

                            row.Tag = variableJToken;

                            string name = variableJToken.Value<string>("Name");
                            string plcAddress = variableJToken.Value<string>("PLCAddress");
                            string storageArea = variableJToken.Value<string>("StorageArea");
                            string dataType = variableJToken.Value<string>("DataType");
                            string ioType = variableJToken.Value<string>("IOType");
                            bool opc = variableJToken.Value<bool>("OPC");
                            string description = variableJToken.Value<string>("Description");

                            // Falls back to the stored IOType when the lookup finds nothing.
                            string ioTypeName = ioType;

                            log.Debug("调用配置模块获取西门子PLC读写类型");
                            JToken ioTypeJToken = null;

                            JToken inputData = new JObject();
                            inputData["StorageArea"] = storageArea;
                            inputData["IOType"] = ioType;
                            ServerClient.CreateRequest("/Config/PLC/Siemens/GetIOTypeByValue", inputData)
                                .Success((ioTypeObject) =>
                                {
                                    log.Debug("配置模块成功获取西门子PLC读写类型");
                                    ioTypeJToken = ioTypeObject as JToken;
                                })
                                .Error((ex) =>
                                {
                                    log.Error(ex, "配置模块未能成功获取西门子PLC读写类型");
                                })
                                .Request();

                            if (ioTypeJToken != null)
                            {
                                ioTypeName = ioTypeJToken.Value<string>("Name");
                            }

                            string opcName = no;
                            if (opc)
                            {
                                opcName = yes;
                            }

                            dataGridView.SuspendLayout();
                            {
                                DataGridViewTextBoxCell cell = row.Cells[0] as DataGridViewTextBoxCell;
                                if (cell != null)
                                {
                                    cell.Value = name;
                                }
                            }
                            {
                                DataGridViewTextBoxCell cell = row.Cells[1] as DataGridViewTextBoxCell;
                                if (cell != null)
                                {
                                    cell.Value = plcAddress;
                                }
                            }
                            {
                                DataGridViewTextBoxCell cell = row.Cells[2] as DataGridViewTextBoxCell;
                                if (cell != null)
                                {
                                    cell.Value = dataType;
                                }
                            }
                            {
                                DataGridViewTextBoxCell cell = row.Cells[3] as DataGridViewTextBoxCell;
                                if (cell != null)
                                {
                                    cell.Value = ioTypeName;
                                }
                            }
                            {
                                DataGridViewTextBoxCell cell = row.Cells[4] as DataGridViewTextBoxCell;
                                if (cell != null)
                                {
                                    cell.Value = opcName;
                                }
                            }
                            {
                                DataGridViewTextBoxCell cell = row.Cells[5] as DataGridViewTextBoxCell;
                                if (cell != null)
                                {
                                    cell.Value = description;
                                }
                            }
                            // false skips a layout pass for each row; the single
                            // ResumeLayout(true) after the loop performs it once.
                            dataGridView.ResumeLayout(false);
                        }
                    }
                    dataGridView.ResumeLayout(true);

                    // The button refresh runs only when the form still holds a parent token.
                    JToken parentData = this.Tag as JToken;
                    if (parentData != null)
                    {
                        string parentId = parentData.Value<string>("Id");

                        #region 根据数据库数量判断

                        // 1.3 获取数据库中的组数
                        log.Debug("调用数据库模块获取西门子PLC变量分组的数量");
                        int count = 0;
                        ServerClient.CreateRequest("/PLC/GetGroupCount", parentId)
                            .Success((countObject) =>
                            {
                                log.Debug("数据库模块成功获取西门子PLC变量分组的数量");
                                count = (int)countObject;
                            })
                            .Error((ex) =>
                            {
                                log.Error(ex, "数据库模块未能成功获取西门子PLC变量分组的数量");
                            })
                            .Request();

                        // 1.4 根据数量大小判断中是否能添加
                        if (count >= PLCConstantClass.MAX_GROUP)
                        {
                            addBtn.Enabled = false;
                            batchAddBtn.Enabled = false;
                        }
                        else
                        {
                            addBtn.Enabled = true;
                            batchAddBtn.Enabled = true;
                        }

                        #endregion
                    }

                    #endregion
                }

                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Deletes all selected rows after a confirmation that lists their names and a server check
        /// on the whole set. The delete request runs on a worker thread, and the rows leave the
        /// grid only after that request returns. If the check refuses, an error box is shown and
        /// nothing is removed.
        /// </summary>
        private void deleteBtn_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                // Without a parent token the button does nothing.
                JToken parentData = this.Tag as JToken;
                if (parentData != null)
                {
                    string parentId = parentData.Value<string>("Id");

                    // This collection is also captured by the delete worker, which copies it after
                    // the request returns.
                    DataGridViewSelectedRowCollection rowList = dataGridView.SelectedRows;
                    if (rowList != null && rowList.Count > 0)
                    {
                        #region A） 弹窗确认

                        // Rows without a token are left out of the confirmation, the check and the
                        // delete request.
                        List<JToken> variableJTokenList = new List<JToken>();
                        foreach (DataGridViewRow row in rowList)
                        {
                            JToken variableJToken = row.Tag as JToken;
                            if (variableJToken != null)
                            {
                                variableJTokenList.Add(variableJToken);
                            }
                        }

                        if (variableJTokenList.Count > 0)
                        {
                            // The text starts with a line break, so the names begin on their own
                            // line inside the translated question.
                            StringBuilder message = new StringBuilder("\r\n");

                            // At most five names are shown. For example, 3 selected rows list 3
                            // names, while 8 list the first 5 followed by a line with "...".
                            if (variableJTokenList.Count <= 5)
                            {
                                foreach (JToken variableJToken in variableJTokenList)
                                {
                                    string name = variableJToken.Value<string>("Name");

                                    message.Append(name);
                                    message.Append("\r\n");
                                }
                            }
                            else
                            {
                                for (int i = 0; i < 5; i++)
                                {
                                    JToken variableJToken = variableJTokenList[i];
                                    string name = variableJToken.Value<string>("Name");

                                    message.Append(name);
                                    message.Append("\r\n");
                                }

                                message.Append("...");
                                message.Append("\r\n");
                            }

                            // Title and question come from language keys, and the question text
                            // carries the placeholder that is filled below.
                            string title = LanguageHelper.Translate("${PLC.MessageType.Question}");
                            string questionMessage = LanguageHelper.Translate("${PLC.GUI.Variable.Question.DeleteList}");
                            string actualQuestionMessage = message.ToString();
                            // The joined names fill the format placeholder of the translated
                            // question.
                            string formatQuestionMessage = string.Format(questionMessage, actualQuestionMessage);
                            // Only Yes continues; any other answer leaves everything as it was.
                            DialogResult confirmResult = MessageBox.Show(formatQuestionMessage, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                            #endregion

                            if (confirmResult == DialogResult.Yes)
                            {
                                #region B） 先检查删除变量列表

                                // The check and the delete both receive this same array of full
                                // tokens, not just Ids.
                                JArray variableJArray = new JArray();
                                foreach (JToken variableJToken in variableJTokenList)
                                {
                                    variableJArray.Add(variableJToken);
                                }

                                // 1.3 让业务模块检查是否可以删除变量列表
                                log.Debug("调用业务模块检查是否能够删除西门子PLC变量列表");
                                // Defaults to true, so a failed check request lets the delete go
                                // ahead.
                                bool check = true;
                                ServerClient.CreateRequest("/Business/PLC/Siemens/CheckDeleteVariableList", variableJArray)
                                    .Success((checkObject) =>
                                    {
                                        log.Debug("业务模块成功检查是否能够删除西门子PLC变量列表");
                                        check = (bool)checkObject;
                                    })
                                    .Error((ex) =>
                                    {
                                        log.Error(ex, "业务模块未能成功检查是否能够删除西门子PLC变量列表");
                                    })
                                    .Request();

                                #endregion

                                #region C) 提交列表修改

                                if (check)
                                {
                                    // 让远程任务模块删除变量
                                    log.Debug("调用远程任务模块删除西门子PLC变量列表");
                                    // A copy of GUIStack, so the worker can still reach RootGUI if
                                    // CloseUI clears the field in the meantime.
                                    IGUIStack guiStack = GUIStack;
                                    // ShieldEvent is cleared as soon as this thread starts, while
                                    // the selected rows stay visible until the delete returns.
                                    Thread thread = new Thread(() =>
                                    {
                                        // Blocks only the worker thread, so the form stays usable
                                        // in the meantime.
                                        ServerClient.CreateRequest("/Actuator/PLC/Siemens/DeleteVariableList", variableJArray)
                                            .Success((_) =>
                                            {
                                                log.Debug("远程任务模块成功删除西门子PLC变量列表");
                                            })
                                            .Error((ex) =>
                                            {
                                                log.Error(ex, "远程任务模块未能成功删除西门子PLC变量列表");
                                            })
                                            .Request();

                                        // Copied into a list so the rows can be removed one by one
                                        // without walking SelectedRows, which shrinks as rows
                                        // leave the grid.
                                        List<DataGridViewRow> rowList2 = new List<DataGridViewRow>();
                                        foreach (DataGridViewRow row in rowList)
                                        {
                                            rowList2.Add(row);
                                        }

                                        // This marshals the grid changes and button updates onto
                                        // the UI thread through the root GUI.
                                        guiStack.RootGUI.Invoke(new MethodInvoker(() =>
                                        {
                                            // IsDisposed or a null ServerClient means the form has
                                            // closed since the worker started, so the grid is left
                                            // alone.
                                            if (IsDisposed || ServerClient == null)
                                            {
                                                return;
                                            }
                                            // All removals share one layout pass.
                                            dataGridView.SuspendLayout();
                                            foreach (DataGridViewRow row in rowList2)
                                            {
                                                dataGridView.Rows.Remove(row);
                                            }
                                            dataGridView.ResumeLayout(true);

                                            #region 根据数据库数量判断

                                            // 1.3 获取数据库中的组数
                                            log.Debug("调用数据库模块获取西门子PLC变量分组的数量");
                                            int count = 0;
                                            // The count is taken after the rows are removed,
                                            // inside the same UI callback.
                                            ServerClient.CreateRequest("/PLC/GetGroupCount", parentId)
                                                .Success((countObject) =>
                                                {
                                                    log.Debug("数据库模块成功获取西门子PLC变量分组的数量");
                                                    count = (int)countObject;
                                                })
                                                .Error((ex) =>
                                                {
                                                    log.Error(ex, "数据库模块未能成功获取西门子PLC变量分组的数量");
                                                })
                                                .Request();

                                            // 1.4 根据数量大小判断中是否能添加
                                            if (count >= PLCConstantClass.MAX_GROUP)
                                            {
                                                addBtn.Enabled = false;
                                                batchAddBtn.Enabled = false;
                                            }
                                            else
                                            {
                                                addBtn.Enabled = true;
                                                batchAddBtn.Enabled = true;
                                            }

                                            #endregion
                                        }));
                                    });
                                    thread.Start();
                                }
                                else
                                {
                                    // Reached when the server refuses the set, so no row is
                                    // removed.
                                    string title2 = LanguageHelper.Translate("${PLC.MessageType.Error}");
                                    string promptMessage = LanguageHelper.Translate("${PLC.GUI.Variable.Delete.CountError}");
                                    MessageBox.Show(this, promptMessage, title2, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }

                                #endregion
                            }
                        }
                    }
                }

                // Cleared on every path, including a No answer in the confirmation.
                ShieldEvent = false;
            }
        }
        #endregion

        #region 界面布局

        /// <summary>
        /// Designer container. InitializeComponent never assigns it, so it stays null and Dispose
        /// only passes the call on to the base.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Holds the buttons in the order delete, update, batch add, add; their placement comes
        /// from the resources.
        /// </summary>
        private FlowLayoutPanel buttonFLP;
        private Button deleteBtn;
        private Button updateBtn;
        private Button batchAddBtn;
        private Button addBtn;
        private DataGridView dataGridView;
        /// <summary>
        /// The column order fixes the cell indexes used throughout: name 0, PLC address 1, data
        /// type 2, IO type 3, OPC 4, description 5.
        /// </summary>
        private DataGridViewTextBoxColumn NameColumn;
        private DataGridViewTextBoxColumn PLCAddressColumn;
        private DataGridViewTextBoxColumn DataTypeColumn;
        private DataGridViewTextBoxColumn IOTypeColumn;
        private DataGridViewTextBoxColumn OPCColumn;
        private DataGridViewTextBoxColumn DescriptionColumn;

        /// <summary>
        /// Disposes the designer container when disposing, then lets Form dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the four buttons in a flow panel and the grid with six read-only text columns,
        /// wires every event handler of this form, and applies sizes, texts and positions from the
        /// form's resources. The grid is read-only, selects whole rows and has no new-row
        /// placeholder, and the description column fills the remaining width. Layout is suspended
        /// on the panel, the grid and the form during setup and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SiemensPLCVariableBrowsePageForm));
            this.buttonFLP = new FlowLayoutPanel();
            this.deleteBtn = new Button();
            this.updateBtn = new Button();
            this.batchAddBtn = new Button();
            this.addBtn = new Button();
            this.dataGridView = new DataGridView();
            this.NameColumn = new DataGridViewTextBoxColumn();
            this.PLCAddressColumn = new DataGridViewTextBoxColumn();
            this.DataTypeColumn = new DataGridViewTextBoxColumn();
            this.IOTypeColumn = new DataGridViewTextBoxColumn();
            this.OPCColumn = new DataGridViewTextBoxColumn();
            this.DescriptionColumn = new DataGridViewTextBoxColumn();
            this.buttonFLP.SuspendLayout();
            ((ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonFLP
            // 
            resources.ApplyResources(this.buttonFLP, "buttonFLP");
            this.buttonFLP.Controls.Add(this.deleteBtn);
            this.buttonFLP.Controls.Add(this.updateBtn);
            this.buttonFLP.Controls.Add(this.batchAddBtn);
            this.buttonFLP.Controls.Add(this.addBtn);
            this.buttonFLP.Name = "buttonFLP";
            // 
            // deleteBtn
            // 
            resources.ApplyResources(this.deleteBtn, "deleteBtn");
            this.deleteBtn.Name = "deleteBtn";
            this.deleteBtn.UseVisualStyleBackColor = true;
            this.deleteBtn.Click += new EventHandler(this.deleteBtn_Click);
            // 
            // updateBtn
            // 
            resources.ApplyResources(this.updateBtn, "updateBtn");
            this.updateBtn.Name = "updateBtn";
            this.updateBtn.UseVisualStyleBackColor = true;
            this.updateBtn.Click += new EventHandler(this.updateBtn_Click);
            // 
            // batchAddBtn
            // 
            resources.ApplyResources(this.batchAddBtn, "batchAddBtn");
            this.batchAddBtn.Name = "batchAddBtn";
            this.batchAddBtn.UseVisualStyleBackColor = true;
            this.batchAddBtn.Click += new EventHandler(this.batchAddBtn_Click);
            // 
            // addBtn
            // 
            resources.ApplyResources(this.addBtn, "addBtn");
            this.addBtn.Name = "addBtn";
            this.addBtn.UseVisualStyleBackColor = true;
            this.addBtn.Click += new EventHandler(this.addBtn_Click);
            // 
            // dataGridView
            // 
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new DataGridViewColumn[] {
                this.NameColumn,
                this.PLCAddressColumn,
                this.DataTypeColumn,
                this.IOTypeColumn,
                this.OPCColumn,
                this.DescriptionColumn});
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.CellDoubleClick += new DataGridViewCellEventHandler(this.dataGridView_CellDoubleClick);
            this.dataGridView.RowPostPaint += new DataGridViewRowPostPaintEventHandler(this.dataGridView_RowPostPaint);
            this.dataGridView.UserDeletingRow += new DataGridViewRowCancelEventHandler(this.dataGridView_UserDeletingRow);
            // 
            // NameColumn
            // 
            resources.ApplyResources(this.NameColumn, "NameColumn");
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            // 
            // PLCAddressColumn
            // 
            resources.ApplyResources(this.PLCAddressColumn, "PLCAddressColumn");
            this.PLCAddressColumn.Name = "PLCAddressColumn";
            this.PLCAddressColumn.ReadOnly = true;
            // 
            // DataTypeColumn
            // 
            resources.ApplyResources(this.DataTypeColumn, "DataTypeColumn");
            this.DataTypeColumn.Name = "DataTypeColumn";
            this.DataTypeColumn.ReadOnly = true;
            // 
            // IOTypeColumn
            // 
            resources.ApplyResources(this.IOTypeColumn, "IOTypeColumn");
            this.IOTypeColumn.Name = "IOTypeColumn";
            this.IOTypeColumn.ReadOnly = true;
            // 
            // OPCColumn
            // 
            resources.ApplyResources(this.OPCColumn, "OPCColumn");
            this.OPCColumn.Name = "OPCColumn";
            this.OPCColumn.ReadOnly = true;
            // 
            // DescriptionColumn
            // 
            this.DescriptionColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
            this.DescriptionColumn.Name = "DescriptionColumn";
            this.DescriptionColumn.ReadOnly = true;
            // 
            // SiemensPLCVariableBrowsePageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.buttonFLP);
            this.Name = "SiemensPLCVariableBrowsePageForm";
            this.FormClosing += new FormClosingEventHandler(this.SiemensPLCVariableBrowsePageForm_FormClosing);
            this.Load += new EventHandler(this.SiemensPLCVariableBrowsePageForm_Load);
            this.buttonFLP.ResumeLayout(false);
            ((ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }

    #endregion
}
