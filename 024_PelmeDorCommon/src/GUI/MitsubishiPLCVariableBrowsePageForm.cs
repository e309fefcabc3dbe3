/*
 * Shows the PLC variables that belong to the parent item held in the form's Tag, and lets the user
 * add, batch add, edit and delete them through request paths on the event server client. Each
 * action either opens a modal dialog or asks the server first. Afterwards it re-reads the affected
 * variables by Id and rewrites only their grid rows, turning the raw IO type into a display name
 * through a config lookup and the OPC flag into translated yes/no text. Every row's Tag keeps that
 * variable's JSON, which later actions read for its Id. After each change the parent's group count
 * is fetched again, and the add and batch add buttons are disabled at the limit. ShieldEvent stops
 * the handlers from re-entering, and deletions run their server call on a worker thread that
 * marshals grid changes back through the root GUI.
 */
using Mimevan.Tools.UI.Local;
using TorvoLin;
using System;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.Drawing;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GUI {
	[AppUI(Name = "MitsubishiPLCVariableBrowsePageForm", Type = typeof(MitsubishiPLCVariableBrowsePageForm))]
	public partial class MitsubishiPLCVariableBrowsePageForm : Form, IAppUI, IAppUIRender, IAppUICloser {
		#region 全局变量
		/// <summary>
		/// Static, so one logger is shared by every instance of this form.
		/// </summary>
		private static Logger log = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Static, so it serializes the single-row delete threads of all instances; the thread
		/// started by the delete button does not take it.
		/// </summary>
		private static object locker = new object();
		/// <summary>
		/// The four [AppResource] fields start as null and every handler dereferences them with !,
		/// so they must be set before Load runs RenderUI; CloseUI sets them back to null.
		/// </summary>
		[AppResource]
		public IAppSession? AppSession = null;
		[AppResource]
		public IEventServerClient? ServerClient = null;
		[AppResource("LanguageHelper")]
		public ILanguageHelper? LanguageHelper = null;
		[AppResource("GUIStack")]
		public IGUIStack? GUIStack = null;
		/// <summary>
		/// Re-entry guard: each grid and button handler sets it on entry and clears it at the end,
		/// and while it is true a second handler returns without doing anything.
		/// </summary>
		private bool ShieldEvent = false;
		#endregion

		#region 构造函数
		/// <summary>
		/// Only builds the designer controls; rows are loaded later, when Load calls RenderUI, once
		/// the Tag and the injected resources are in place.
		/// </summary>
		public MitsubishiPLCVariableBrowsePageForm() {
			InitializeComponent();
		}
		#endregion

		#region 实现接口
		/// <summary>
		/// Rebuilds the whole grid from the server for the parent in Tag, then sets the add buttons
		/// from the group count and pushes this form onto the GUI stack.
		/// </summary>
		public void RenderUI() {
			// Yes/no are translated once per render and reused for the OPC cell of every row.
			string yes = LanguageHelper!.Translate("${PLC.GUI.Variable.Yes}");
			string no = LanguageHelper!.Translate("${PLC.GUI.Variable.No}");
			dataGridView.SuspendLayout();
			// Clearing first keeps a repeated call from duplicating rows.
			dataGridView.Rows.Clear();
			// When Tag is not a JToken the grid stays empty and both add buttons keep their
			// current state, but the form is still pushed below.
			if (this.Tag is JToken parent) {
				string parentId = parent.Value<string>("Id")!;
				log.Debug("调用数据库模块获取三菱PLC变量列表");
				JArray? variableJArray = null;
				// The result is read right after Request() returns, so this code relies on the
				// success or error callback having run by then; on error variableJArray stays
				// null.
				ServerClient!
					.CreateRequest("/PLC/GetVariableList", parentId)
					.Success<object?>(variableListObject => {
						log.Debug("数据库模块成功获取三菱PLC变量列表");
						variableJArray = variableListObject as JArray;
					})
					.Error(ex => {
						log.Error(ex,"数据库模块未能成功获取三菱PLC变量列表");
					})
					.Request();
				// A failed request, a result that is not a JArray, or an empty array all produce
				// no rows.
				if (variableJArray != null && variableJArray.Count > 0) {
					foreach (JToken variableJToken in variableJArray) {
						string name = variableJToken.Value<string>("Name")!;
						string plcAddress = variableJToken.Value<string>("PLCAddress")!;
						string storageArea = variableJToken.Value<string>("StorageArea")!;
						string dataType = variableJToken.Value<string>("DataType")!;
						string ioValue = variableJToken.Value<string>("IOType")!;
						bool opcBool = variableJToken.Value<bool>("OPC");
						string? description = variableJToken.Value<string>("Description");
						// The cell falls back to the raw IO type value and is replaced by the
						// lookup's Name only when the lookup returns a token; a failed lookup
						// shows the raw value and logs it.
						string ioType = ioValue;
						log.Debug("调用配置模块获取三菱PLC读写类型");
						JToken? ioTypeJToken = null;
						// The lookup is keyed by both the storage area and the raw IO type value
						// of this variable.
						JToken arg = new JObject();
						arg["StorageArea"] = storageArea;
						arg["IOType"] = ioValue;
						ServerClient!
							.CreateRequest("/Config/PLC/Mitsubishi/GetIOTypeByValue", arg)
							.Success<object?>(ioTypeObject => {
								log.Debug("配置模块成功获取三菱PLC读写类型");
								ioTypeJToken = ioTypeObject as JToken;
							})
							.Error(ex => {
								log.Error(ex, "配置模块未能成功获取三菱PLC读写类型");
							})
							.Request();
						if (ioTypeJToken == null) {
                            log.Error("无法获取读写类型：" + ioValue);
						} else {
							ioType = ioTypeJToken.Value<string>("Name")!;
						}
						// The boolean OPC flag is shown as the translated yes or no text, e.g.
						// true shows the "${PLC.GUI.Variable.Yes}" translation.
						string opc = no;
						if (opcBool) {
							opc = yes;
						}
						// The JSON is kept in row.Tag because double-click, update and delete all
						// read the variable's Id from it.
						DataGridViewRow row = new DataGridViewRow();
						row.Tag = variableJToken;
						DataGridViewTextBoxCell dataGridViewTextBoxCell1 = new DataGridViewTextBoxCell();
						dataGridViewTextBoxCell1.Value = name;
						// Cells are inserted at 0 to 5 in the same order as the designer columns
						// (name, address, data type, IO type, OPC, description); the update paths
						// write row.Cells[0..5] by these same positions, so a column reorder must
						// change both.
						row.Cells.Insert(0, dataGridViewTextBoxCell1);
						DataGridViewTextBoxCell dataGridViewTextBoxCell2 = new DataGridViewTextBoxCell();
						dataGridViewTextBoxCell2.Value = plcAddress;
						row.Cells.Insert(1, dataGridViewTextBoxCell2);
						DataGridViewTextBoxCell dataGridViewTextBoxCell3 = new DataGridViewTextBoxCell();
						dataGridViewTextBoxCell3.Value = dataType;
						row.Cells.Insert(2, dataGridViewTextBoxCell3);
						DataGridViewTextBoxCell dataGridViewTextBoxCell4 = new DataGridViewTextBoxCell();
						dataGridViewTextBoxCell4.Value = ioType;
						row.Cells.Insert(3, dataGridViewTextBoxCell4);
						DataGridViewTextBoxCell dataGridViewTextBoxCell5 = new DataGridViewTextBoxCell();
						dataGridViewTextBoxCell5.Value = opc;
						row.Cells.Insert(4, dataGridViewTextBoxCell5);
						DataGridViewTextBoxCell dataGridViewTextBoxCell6 = new DataGridViewTextBoxCell();
						dataGridViewTextBoxCell6.Value = description;
						row.Cells.Insert(5, dataGridViewTextBoxCell6);
						dataGridView.Rows.Add(row);
					}
				}
				log.Debug("调用数据库模块获取三菱PLC变量分组的数量");
				// count stays 0 when the request fails, which leaves both add buttons enabled.
				int count = 0;
				ServerClient!
					.CreateRequest("/PLC/GetGroupCount", parentId)
					.Success<object?>(countObject => {
						log.Debug("数据库模块成功获取三菱PLC变量分组的数量");
						count = (int)countObject!;
					})
					.Error(ex => {
						log.Error(ex,"数据库模块未能成功获取三菱PLC变量分组的数量");
					})
					.Request();
				// A device holds at most MAX_GROUP (100) variable groups. At 100 or more, both single and batch add
				// are disabled. For example, 99 keeps them enabled and 100 disables them.
				if (count >= PLCConstantClass.MAX_GROUP) {
					addBtn.Enabled = false;
					batchAddBtn.Enabled = false;
				} else {
					addBtn.Enabled = true;
					batchAddBtn.Enabled = true;
				}
			}
			dataGridView.ResumeLayout(true);
			// Pushed on every render; CloseUI performs the matching Pop.
			GUIStack!.Push(this);
		}
        /// <summary>
        /// Releases the injected resources when the form closes; GUIStack is popped before it is
        /// cleared, since the Pop needs the reference.
        /// </summary>
        public void CloseUI() {
            AppSession = null;
            ServerClient = null;
            LanguageHelper = null;
            GUIStack!.Pop();
            GUIStack = null;
        }
        #endregion

        #region 事件处理
        /// <summary>
        /// Draws each row's 1-based number centred in its row header, e.g. RowIndex 0 paints "1"
        /// and RowIndex 9 paints "10", using the form's font and the grid's RowHeadersWidth as the
        /// box width.
        /// </summary>
        private void dataGridView_RowPostPaint(object? sender, DataGridViewRowPostPaintEventArgs e) {
			var dataGridView = sender as DataGridView;
			var rowIdx = (e.RowIndex + 1).ToString();
			var centerFormat = new StringFormat() {
				Alignment = StringAlignment.Center,
				LineAlignment = StringAlignment.Center
			};
			var headerBounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, dataGridView!.RowHeadersWidth, e.RowBounds.Height);
			e.Graphics!.DrawString(rowIdx, this.Font!, SystemBrushes.ControlText, headerBounds, centerFormat);
        }

        /// <summary>
        /// Loading the form is the only place in this class that triggers RenderUI.
        /// </summary>
        private void MitsubishiPLCVariableBrowsePageForm_Load(object? sender, EventArgs e) {
			RenderUI();
		}

        /// <summary>
        /// Closing runs CloseUI, which leaves ServerClient null; the delete button's UI callback
        /// checks for that.
        /// </summary>
        private void MitsubishiPLCVariableBrowsePageForm_FormClosing(object? sender, FormClosingEventArgs e) {
            CloseUI();
        }

        /// <summary>
        /// Double-clicking a row opens the single-variable edit dialog, then refreshes that row
        /// from the server and the add buttons from the group count.
        /// </summary>
        private void dataGridView_CellDoubleClick(object? sender, DataGridViewCellEventArgs e) {
			if (!ShieldEvent) {
				ShieldEvent = true;
				int rowIndex = e.RowIndex;
				// A header double-click arrives with RowIndex -1 and is ignored.
				if (rowIndex >= 0) {
					DataGridViewRow? row = dataGridView.Rows[rowIndex];
					if (row != null) {
						JToken? variableJToken = row.Tag as JToken;
						if (variableJToken != null) {
							string variableId = variableJToken.Value<string>("Id")!;
							// The dialog is obtained from the session by bean name and receives
							// the row's current JSON through its Tag; ShowDialog blocks until it
							// closes.
							UpdateMitsubishiPLCVariablePageForm form = AppSession!.GetAppBean("UpdateMitsubishiPLCVariablePageForm").GetValue<UpdateMitsubishiPLCVariablePageForm>();
							form.Tag = variableJToken;
							form.ShowDialog(this);
							// The row is refreshed whatever the dialog result, because this code
							// has no way to tell from the dialog whether anything was saved.
							string yes = LanguageHelper!.Translate("${PLC.GUI.Variable.Yes}");
							string no = LanguageHelper!.Translate("${PLC.GUI.Variable.No}");
							log.Debug("调用数据库模块获取PLC变量");
							// Reset to null so that a failed fetch is detectable below and the row
							// is left exactly as it was.
							variableJToken = null;
							ServerClient!
								.CreateRequest("/PLC/GetVariable", variableId)
								.Success<object?>(variableObject => {
									log.Debug("数据库模块成功获取PLC变量");
									variableJToken = variableObject as JToken;
								})
								.Error(ex => {
									log.Error(ex,"数据库模块未能成功获取PLC变量");
								})
								.Request();
							// Only a successful fetch replaces the row's Tag and cell values.
							if (variableJToken != null) {
								row.Tag = variableJToken;
								string name = variableJToken.Value<string>("Name")!;
								string plcAddress = variableJToken.Value<string>("PLCAddress")!;
								string storageArea = variableJToken.Value<string>("StorageArea")!;
								string dataType = variableJToken.Value<string>("DataType")!;
								string ioValue = variableJToken.Value<string>("IOType")!;
								bool opcBool = variableJToken.Value<bool>("OPC");
								string? description = variableJToken.Value<string>("Description");
								string ioType = ioValue;
								log.Debug("调用配置模块获取三菱PLC读写类型");
								JToken? ioTypeJToken = null;
								JToken arg = new JObject();
								arg["StorageArea"] = storageArea;
								arg["IOType"] = ioValue;
								ServerClient!
									.CreateRequest("/Config/PLC/Mitsubishi/GetIOTypeByValue", arg)
									.Success<object?>(ioTypeObject => {
										log.Debug("配置模块成功获取三菱PLC读写类型");
										ioTypeJToken = ioTypeObject as JToken;
									})
									.Error(ex => {
										log.Error(ex, "配置模块未能成功获取三菱PLC读写类型");
									})
									.Request();
								// A failed IO type lookup here is not logged separately; the cell
								// simply shows the raw value.
								if (ioTypeJToken != null) {
									ioType = ioTypeJToken.Value<string>("Name")!;
								}
								string opc = no;
								if (opcBool) {
									opc = yes;
								}
								dataGridView.SuspendLayout();
								// Existing cells are updated in place by column position rather
								// than rebuilding the row, so the row keeps its index and
								// selection.
								if (row.Cells[0] is DataGridViewTextBoxCell dataGridViewTextBoxCell1) {
									dataGridViewTextBoxCell1.Value = name;
								}
								if (row.Cells[1] is DataGridViewTextBoxCell dataGridViewTextBoxCell2) {
									dataGridViewTextBoxCell2.Value = plcAddress;
								}
								if (row.Cells[2] is DataGridViewTextBoxCell dataGridViewTextBoxCell3) {
									dataGridViewTextBoxCell3.Value = dataType;
								}
								if (row.Cells[3] is DataGridViewTextBoxCell dataGridViewTextBoxCell4) {
									dataGridViewTextBoxCell4.Value = ioType;
								}
								if (row.Cells[4] is DataGridViewTextBoxCell dataGridViewTextBoxCell5) {
									dataGridViewTextBoxCell5.Value = opc;
								}
								if (row.Cells[5] is DataGridViewTextBoxCell dataGridViewTextBoxCell6) {
									dataGridViewTextBoxCell6.Value = description;
								}
								dataGridView.ResumeLayout(true);
							}
							// The group count is checked again after the edit, the same as after
							// every other change on this page.
							if (this.Tag is JToken parent) {
								string parentId = parent.Value<string>("Id")!;
								log.Debug("调用数据库模块获取三菱PLC变量分组的数量");
								int count = 0;
								ServerClient!
									.CreateRequest("/PLC/GetGroupCount", parentId)
									.Success<object?>(countObject => {
										log.Debug("数据库模块成功获取三菱PLC变量分组的数量");
										count = (int)countObject!;
									})
									.Error(ex => {
										log.Error(ex,"数据库模块未能成功获取三菱PLC变量分组的数量");
									})
									.Request();
								if (count >= PLCConstantClass.MAX_GROUP) {
									addBtn.Enabled = false;
									batchAddBtn.Enabled = false;
								} else {
									addBtn.Enabled = true;
									batchAddBtn.Enabled = true;
								}
							}
						}
					}
				}
				ShieldEvent = false;
			}
		}
        /// <summary>
        /// Runs before the grid removes a row the user deletes from the keyboard; leaving e.Cancel
        /// false lets the grid remove the row, setting it true keeps the row.
        /// </summary>
        private void dataGridView_UserDeletingRow(object? sender, DataGridViewRowCancelEventArgs e) {
			if (!ShieldEvent) {
				ShieldEvent = true;
				DataGridViewRow? row = e.Row;
				if (row != null) {
					JToken? variableJToken = row.Tag as JToken;
					if (variableJToken != null) {
						string variableId = variableJToken.Value<string>("Id")!;
						log.Debug("调用业务模块检查是否能够删除三菱PLC变量");
						// Starts true, so if the check request fails the deletion still goes
						// ahead.
						bool check = true;
						ServerClient!
							.CreateRequest("/Business/PLC/Mitsubishi/CheckDeleteVariable", variableId)
							.Success<object?>(checkObject => {
								log.Debug("业务模块成功检查是否能够删除三菱PLC变量");
								check = (bool)checkObject!;
							})
							.Error(ex => {
								log.Error(ex,"业务模块未能成功检查是否能够删除三菱PLC变量");
							})
							.Request();
						// When the check approves, the grid drops the row as soon as this handler
						// returns, while the server-side delete runs on a new thread so the UI
						// does not wait for it.
						if (check) {
							log.Debug("调用异步任务模块删除三菱PLC变量");
							// Copied into locals so the thread keeps working references even if
							// CloseUI clears the fields before it runs.
							IEventServerClient serverClient = ServerClient!;
							IGUIStack guiStack = GUIStack!;
							Thread thread = new Thread(() => {
								// Holding locker lets only one single-row delete talk to the
								// server at a time across all instances of this form.
								lock (locker) {
									serverClient
										.CreateRequest("/Actuator/PLC/Mitsubishi/DeleteVariable", variableId)
										.Success<object?>(_ => {
											log.Debug("异步任务模块成功删除三菱PLC变量");
										})
										.Error(ex => {
											log.Error(ex,"异步任务模块未能成功删除三菱PLC变量");
										})
										.Request();
									// Invoke runs the count refresh on the root GUI's thread and
									// blocks this worker, still holding locker, until it finishes.
									guiStack.RootGUI!.Invoke(new MethodInvoker(() => {
										if (this.Tag is JToken parent) {
											string parentId = parent.Value<string>("Id")!;
											log.Debug("调用数据库模块获取三菱PLC变量分组的数量");
											int count = 0;
											serverClient
												.CreateRequest("/PLC/GetGroupCount", parentId)
												.Success<object?>(countObject => {
													log.Debug("数据库模块成功获取三菱PLC变量分组的数量");
													count = (int)countObject!;
												})
												.Error(ex => {
													log.Error(ex,"数据库模块未能成功获取三菱PLC变量分组的数量");
												})
												.Request();
											if (count >= PLCConstantClass.MAX_GROUP) {
												addBtn.Enabled = false;
												batchAddBtn.Enabled = false;
											} else {
												addBtn.Enabled = true;
												batchAddBtn.Enabled = true;
											}
										}
									}));
								}
							});
							thread.Start();
						} else {
							// A rejected check cancels the removal, so the row stays and no
							// message is shown.
							e.Cancel = true;
						}
					}
				}
				ShieldEvent = false;
			}
		}
		/// <summary>
		/// Opens the add dialog for the parent and, if it reports a new Id, fetches that variable
		/// and appends it as the only selected row, scrolled into view.
		/// </summary>
		private void addBtn_Click(object? sender, EventArgs e) {
			if (!ShieldEvent) {
				ShieldEvent = true;
				if (this.Tag is JToken parent) {
					AddMitsubishiPLCVariablePageForm form = AppSession!.GetAppBean("AddMitsubishiPLCVariablePageForm").GetValue<AddMitsubishiPLCVariablePageForm>();
					form.Tag = parent;
					form.ShowDialog(this);
					string? variableId = form.NewVariableId;
					// A null or empty NewVariableId means the dialog created nothing, and the grid
					// is not touched.
					if (variableId != null && variableId.Length > 0) {
						log.Debug("调用数据库模块获取三菱PLC变量");
						JToken? variableJToken = null;
						ServerClient!
							.CreateRequest("/PLC/GetVariable", variableId)
							.Success<object?>(variableObject => {
								log.Debug("数据库模块成功获取三菱PLC变量");
								variableJToken = variableObject as JToken;
							})
							.Error(ex => {
								log.Error(ex,"数据库模块未能成功获取三菱PLC变量");
							})
							.Request();
						// If the new variable cannot be fetched, no row is added and the buttons
						// are not re-evaluated.
						if (variableJToken != null) {
							string yes = LanguageHelper!.Translate("${PLC.GUI.Variable.Yes}");
							string no = LanguageHelper!.Translate("${PLC.GUI.Variable.No}");
							string name = variableJToken.Value<string>("Name")!;
							string plcAddress = variableJToken.Value<string>("PLCAddress")!;
							string storageArea = variableJToken.Value<string>("StorageArea")!;
							string dataType = variableJToken.Value<string>("DataType")!;
							string ioValue = variableJToken.Value<string>("IOType")!;
							bool opcBool = variableJToken.Value<bool>("OPC");
							string? description = variableJToken.Value<string>("Description");
							string ioType = ioValue;
							log.Debug("调用配置模块获取三菱PLC读写类型");
							JToken? ioTypeJToken = null;
							JToken arg = new JObject();
							arg["StorageArea"] = storageArea;
							arg["IOType"] = ioValue;
							ServerClient!
								.CreateRequest("/Config/PLC/Mitsubishi/GetIOTypeByValue", arg)
								.Success<object?>(ioTypeObject => {
									log.Debug("配置模块成功获取三菱PLC读写类型");
									ioTypeJToken = ioTypeObject as JToken;
								})
								.Error(ex => {
									log.Error(ex, "配置模块未能成功获取三菱PLC读写类型");
								})
								.Request();
							if (ioTypeJToken != null) {
								ioType = ioTypeJToken.Value<string>("Name")!;
							}
							string opc = no;
							if (opcBool) {
								opc = yes;
							}
							dataGridView.SuspendLayout();
							DataGridViewRow row = new DataGridViewRow();
							row.Tag = variableJToken;
							DataGridViewTextBoxCell dataGridViewTextBoxCell1 = new DataGridViewTextBoxCell();
							dataGridViewTextBoxCell1.Value = name;
							row.Cells.Insert(0, dataGridViewTextBoxCell1);
							DataGridViewTextBoxCell dataGridViewTextBoxCell2 = new DataGridViewTextBoxCell();
							dataGridViewTextBoxCell2.Value = plcAddress;
							row.Cells.Insert(1, dataGridViewTextBoxCell2);
							DataGridViewTextBoxCell dataGridViewTextBoxCell3 = new DataGridViewTextBoxCell();
							dataGridViewTextBoxCell3.Value = dataType;
							row.Cells.Insert(2, dataGridViewTextBoxCell3);
							DataGridViewTextBoxCell dataGridViewTextBoxCell4 = new DataGridViewTextBoxCell();
							dataGridViewTextBoxCell4.Value = ioType;
							row.Cells.Insert(3, dataGridViewTextBoxCell4);
							DataGridViewTextBoxCell dataGridViewTextBoxCell5 = new DataGridViewTextBoxCell();
							dataGridViewTextBoxCell5.Value = opc;
							row.Cells.Insert(4, dataGridViewTextBoxCell5);
							DataGridViewTextBoxCell dataGridViewTextBoxCell6 = new DataGridViewTextBoxCell();
							dataGridViewTextBoxCell6.Value = description;
							row.Cells.Insert(5, dataGridViewTextBoxCell6);
							dataGridView.Rows.Add(row);
							// The selected rows are first copied into a list so that clearing
							// Selected does not change the collection being looped over.
							DataGridViewSelectedRowCollection rowList = dataGridView.SelectedRows;
							if (rowList != null && rowList.Count > 0) {
								List<DataGridViewRow> rowList2 = new List<DataGridViewRow>();
								foreach (DataGridViewRow selectedRow in rowList) {
									rowList2.Add(selectedRow);
								}
								foreach (DataGridViewRow selectedRow in rowList2) {
									selectedRow.Selected = false;
								}
							}
							// Only the new row ends up selected, and the scroll index is the last
							// row, e.g. 12 rows give index 11.
							row.Selected = true;
							dataGridView.FirstDisplayedScrollingRowIndex = dataGridView.Rows.Count - 1;
							dataGridView.ResumeLayout(true);
							// Adding a variable can change the group count, so the add buttons are
							// re-evaluated here.
							string parentId = parent.Value<string>("Id")!;
							log.Debug("调用数据库模块获取三菱PLC变量分组的数量");
							int count = 0;
							ServerClient!
								.CreateRequest("/PLC/GetGroupCount", parentId)
								.Success<object?>(countObject => {
									log.Debug("数据库模块成功获取三菱PLC变量分组的数量");
									count = (int)countObject!;
								})
								.Error(ex => {
									log.Error(ex,"数据库模块未能成功获取三菱PLC变量分组的数量");
								})
								.Request();
							if (count >= PLCConstantClass.MAX_GROUP) {
								addBtn.Enabled = false;
								batchAddBtn.Enabled = false;
							} else {
								addBtn.Enabled = true;
								batchAddBtn.Enabled = true;
							}
						}
					}
				}
				ShieldEvent = false;
			}
		}
		/// <summary>
		/// Opens the batch add dialog for the parent, fetches each returned Id in order and appends
		/// the successful ones, leaving exactly those new rows selected.
		/// </summary>
		private void batchAddBtn_Click(object? sender, EventArgs e) {
			if (!ShieldEvent) {
				ShieldEvent = true;
				if (this.Tag is JToken parent) {
					AddMitsubishiPLCVariableListPageForm form = AppSession!.GetAppBean("AddMitsubishiPLCVariableListPageForm").GetValue<AddMitsubishiPLCVariableListPageForm>();
					form.Tag = parent;
					form.ShowDialog(this);
					List<string>? variableIdList = form.NewVariableIdList;
					// A null or empty Id list leaves the grid and buttons untouched.
					if (variableIdList != null && variableIdList.Count > 0) {
						dataGridView.SuspendLayout();
						// The existing selection is cleared before the loop so that only rows
						// added by this batch stay selected, each selected as it is appended.
						DataGridViewSelectedRowCollection rowList = dataGridView.SelectedRows;
						if (rowList != null && rowList.Count > 0) {
							List<DataGridViewRow> rowList2 = new List<DataGridViewRow>();
							foreach (DataGridViewRow row in rowList) {
								rowList2.Add(row);
							}
							foreach (DataGridViewRow row in rowList2) {
								row.Selected = false;
							}
						}
						string yes = LanguageHelper!.Translate("${PLC.GUI.Variable.Yes}");
						string no = LanguageHelper!.Translate("${PLC.GUI.Variable.No}");
						foreach (string variableId in variableIdList) {
                            log.Debug("调用数据库模块获取三菱PLC变量");
							JToken? variableJToken = null;
							ServerClient!
								.CreateRequest("/PLC/GetVariable", variableId)
								.Success<object?>(variableObject => {
									log.Debug("数据库模块成功获取三菱PLC变量");
									variableJToken = variableObject as JToken;
								})
								.Error(ex => {
									log.Error(ex,"数据库模块未能成功获取三菱PLC变量");
								})
								.Request();
							// An Id whose fetch fails is skipped, so e.g. 5 Ids with 1 failure add
							// 4 rows.
							if (variableJToken != null) {
								string name = variableJToken.Value<string>("Name")!;
								string plcAddress = variableJToken.Value<string>("PLCAddress")!;
								string storageArea = variableJToken.Value<string>("StorageArea")!;
								string dataType = variableJToken.Value<string>("DataType")!;
								string ioValue = variableJToken.Value<string>("IOType")!;
								bool opcBool = variableJToken.Value<bool>("OPC");
								string? description = variableJToken.Value<string>("Description");
								string ioType = ioValue;
								log.Debug("调用配置模块获取三菱PLC读写类型");
								JToken? ioTypeJToken = null;
								JToken arg = new JObject();
								arg["StorageArea"] = storageArea;
								arg["IOType"] = ioValue;
								ServerClient!
									.CreateRequest("/Config/PLC/Mitsubishi/GetIOTypeByValue", arg)
									.Success<object?>(ioTypeObject => {
										log.Debug("配置模块成功获取三菱PLC读写类型");
										ioTypeJToken = ioTypeObject as JToken;
									})
									.Error(ex => {
										log.Error(ex,"配置模块未能成功获取三菱PLC读写类型");
									})
									.Request();
								if (ioTypeJToken != null) {
									ioType = ioTypeJToken.Value<string>("Name")!;
								}
								string opc = no;
								if (opcBool) {
									opc = yes;
								}
								DataGridViewRow row = new DataGridViewRow();
								row.Tag = variableJToken;
								DataGridViewTextBoxCell dataGridViewTextBoxCell1 = new DataGridViewTextBoxCell();
								dataGridViewTextBoxCell1.Value = name;
								row.Cells.Insert(0, dataGridViewTextBoxCell1);
								DataGridViewTextBoxCell dataGridViewTextBoxCell2 = new DataGridViewTextBoxCell();
								dataGridViewTextBoxCell2.Value = plcAddress;
								row.Cells.Insert(1, dataGridViewTextBoxCell2);
								DataGridViewTextBoxCell dataGridViewTextBoxCell3 = new DataGridViewTextBoxCell();
								dataGridViewTextBoxCell3.Value = dataType;
								row.Cells.Insert(2, dataGridViewTextBoxCell3);
								DataGridViewTextBoxCell dataGridViewTextBoxCell4 = new DataGridViewTextBoxCell();
								dataGridViewTextBoxCell4.Value = ioType;
								row.Cells.Insert(3, dataGridViewTextBoxCell4);
								DataGridViewTextBoxCell dataGridViewTextBoxCell5 = new DataGridViewTextBoxCell();
								dataGridViewTextBoxCell5.Value = opc;
								row.Cells.Insert(4, dataGridViewTextBoxCell5);
								DataGridViewTextBoxCell dataGridViewTextBoxCell6 = new DataGridViewTextBoxCell();
								dataGridViewTextBoxCell6.Value = description;
								row.Cells.Insert(5, dataGridViewTextBoxCell6);
								dataGridView.Rows.Add(row);
								row.Selected = true;
							}
						}
						// With no rows there is no index to scroll to, so the scroll is skipped.
						if (dataGridView.Rows.Count > 0) {
							dataGridView.FirstDisplayedScrollingRowIndex = dataGridView.Rows.Count - 1;
						}
						dataGridView.ResumeLayout(true);
						string parentId = parent.Value<string>("Id")!;
						log.Debug("调用数据库模块获取三菱PLC变量分组的数量");
						int count = 0;
						ServerClient!
							.CreateRequest("/PLC/GetGroupCount", parentId)
							.Success<object?>(countObject => {
								log.Debug("数据库模块成功获取三菱PLC变量分组的数量");
								count = (int)countObject!;
							})
							.Error(ex => {
								log.Error(ex,"数据库模块未能成功获取三菱PLC变量分组的数量");
							})
							.Request();
						if (count >= PLCConstantClass.MAX_GROUP) {
							addBtn.Enabled = false;
							batchAddBtn.Enabled = false;
						} else {
							addBtn.Enabled = true;
							batchAddBtn.Enabled = true;
						}
					}
				}
			ShieldEvent = false;
			}
		}
		/// <summary>
		/// Sends the JSON of every selected row to the bulk edit dialog, then re-reads each of
		/// those rows by Id and rewrites its cells, and finally re-evaluates the add buttons.
		/// </summary>
		private void updateBtn_Click(object? sender, EventArgs e) {
			if (!ShieldEvent) {
				ShieldEvent = true;
				DataGridViewSelectedRowCollection rowList = dataGridView.SelectedRows;
				if (rowList != null && rowList.Count > 0) {
					JArray variableJArray = new JArray();
					// Rows without a JSON Tag are left out of the array passed to the dialog.
					foreach (DataGridViewRow row in rowList) {
						JToken? variableJToken = row.Tag as JToken;
						if (variableJToken != null) {
							variableJArray.Add(variableJToken);
						}
					}
					UpdateMitsubishiPLCVariableListPageForm form = AppSession!.GetAppBean("UpdateMitsubishiPLCVariableListPageForm").GetValue<UpdateMitsubishiPLCVariableListPageForm>();
					form.Tag = variableJArray;
					form.ShowDialog(this);
					string yes = LanguageHelper!.Translate("${PLC.GUI.Variable.Yes}");
					string no = LanguageHelper!.Translate("${PLC.GUI.Variable.No}");
					dataGridView.SuspendLayout();
					// The same SelectedRows collection is walked again after the dialog closes to
					// refresh each edited row.
					foreach (DataGridViewRow row in rowList) {
						JToken? variableJToken = row.Tag as JToken;
						if (variableJToken != null) {
							string variableId = variableJToken.Value<string>("Id")!;
							log.Debug("调用数据库模块获取三菱PLC变量");
							// The success callback overwrites variableJToken; on a failed request
							// it still holds the row's old JSON, so the row is rewritten with its
							// previous values.
							ServerClient!
								.CreateRequest("/PLC/GetVariable", variableId)
								.Success<object?>(variableObject => {
									log.Debug("数据库模块成功获取三菱PLC变量");
									variableJToken = variableObject as JToken;
								})
								.Error(ex => {
									log.Error(ex,"数据库模块未能成功获取三菱PLC变量");
								})
								.Request();
							row.Tag = variableJToken;
							string name = variableJToken!.Value<string>("Name")!;
							string plcAddress = variableJToken.Value<string>("PLCAddress")!;
							string storageArea = variableJToken.Value<string>("StorageArea")!;
							string dataType = variableJToken.Value<string>("DataType")!;
							string ioValue = variableJToken.Value<string>("IOType")!;
							bool opcBool = variableJToken.Value<bool>("OPC");
							string? description = variableJToken.Value<string>("Description");
							string ioType = ioValue;
							log.Debug("调用配置模块获取三菱PLC读写类型");
							JToken? ioTypeJToken = null;
							JToken arg = new JObject();
							arg["StorageArea"] = storageArea;
							arg["IOType"] = ioValue;
							ServerClient!
								.CreateRequest("/Config/PLC/Mitsubishi/GetIOTypeByValue", arg)
								.Success<object?>(ioTypeObject => {
									log.Debug("配置模块成功获取三菱PLC读写类型");
									ioTypeJToken = ioTypeObject as JToken;
								})
								.Error(ex => {
									log.Error(ex,"配置模块未能成功获取三菱PLC读写类型");
								})
								.Request();
							if (ioTypeJToken != null) {
								ioType = ioTypeJToken.Value<string>("Name")!;
							}
							string opc = no;
							if (opcBool) {
								opc = yes;
							}
							// Each row's inner SuspendLayout/ResumeLayout(false) pair nests inside
							// the outer pair, so layout is performed once, at the final
							// ResumeLayout(true).
							dataGridView.SuspendLayout();
							if (row.Cells[0] is DataGridViewTextBoxCell dataGridViewTextBoxCell1) {
								dataGridViewTextBoxCell1.Value = name;
							}
							if (row.Cells[1] is DataGridViewTextBoxCell dataGridViewTextBoxCell2) {
								dataGridViewTextBoxCell2.Value = plcAddress;
							}
							if (row.Cells[2] is DataGridViewTextBoxCell dataGridViewTextBoxCell3) {
								dataGridViewTextBoxCell3.Value = dataType;
							}
							if (row.Cells[3] is DataGridViewTextBoxCell dataGridViewTextBoxCell4) {
								dataGridViewTextBoxCell4.Value = ioType;
							}
							if (row.Cells[4] is DataGridViewTextBoxCell dataGridViewTextBoxCell5) {
								dataGridViewTextBoxCell5.Value = opc;
							}
							if (row.Cells[5] is DataGridViewTextBoxCell dataGridViewTextBoxCell6) {
								dataGridViewTextBoxCell6.Value = description;
							}
							dataGridView.ResumeLayout(false);
						}
					}
					dataGridView.ResumeLayout(true);
					if (this.Tag is JToken parent) {
						string parentId = parent.Value<string>("Id")!;
						log.Debug("调用数据库模块获取三菱PLC变量分组的数量");
						int count = 0;
						ServerClient!
							.CreateRequest("/PLC/GetGroupCount", parentId)
							.Success<object?>(countObject => {
								log.Debug("数据库模块成功获取三菱PLC变量分组的数量");
								count = (int)countObject!;
							})
							.Error(ex => {
								log.Error(ex,"数据库模块未能成功获取三菱PLC变量分组的数量");
							})
							.Request();
						if (count >= PLCConstantClass.MAX_GROUP) {
							addBtn.Enabled = false;
							batchAddBtn.Enabled = false;
						} else {
							addBtn.Enabled = true;
							batchAddBtn.Enabled = true;
						}
					}
				}
				ShieldEvent = false;
			}
		}
		/// <summary>
		/// Asks for confirmation listing the selected variables, asks the server whether they may
		/// be deleted, then deletes them on a worker thread and removes their rows on the UI
		/// thread.
		/// </summary>
		private void deleteBtn_Click(object? sender, EventArgs e) {
			if (!ShieldEvent) {
				ShieldEvent = true;
				if (this.Tag is JToken parent) {
					string parentId = parent.Value<string>("Id")!;
					DataGridViewSelectedRowCollection rowList = dataGridView.SelectedRows;
					if (rowList != null && rowList.Count > 0) {
						List<JToken> variableJTokenList = new List<JToken>();
						foreach (DataGridViewRow row in rowList) {
							if (row.Tag is JToken variableJToken) {
								variableJTokenList.Add(variableJToken);
							}
						}
						if (variableJTokenList.Count > 0) {
							// The list starts with a line break so the names begin on their own
							// line inside the translated question.
							StringBuilder nameBuilder = new StringBuilder("\r\n");
							// At most five names are listed, e.g. seven selected rows show the
							// first five names followed by a "..." line.
							if (variableJTokenList.Count <= 5) {
								foreach (JToken variableJToken in variableJTokenList) {
									string name = variableJToken.Value<string>("Name")!;
									nameBuilder.Append(name);
									nameBuilder.Append("\r\n");
								}
							} else {
								for (int i = 0; i < 5; i++) {
									JToken variableJToken = variableJTokenList[i];
									string name = variableJToken.Value<string>("Name")!;
									nameBuilder.Append(name);
									nameBuilder.Append("\r\n");
								}
								nameBuilder.Append("...");
								nameBuilder.Append("\r\n");
							}
							string msgType = LanguageHelper!.Translate("${PLC.MessageType.Question}");
							string question = LanguageHelper.Translate("${PLC.GUI.Variable.Question.DeleteList}");
							string names = nameBuilder.ToString();
							// The translated question is used as a format string, with the name
							// list passed in as {0}.
							string msg = string.Format(question, names);
							DialogResult result = MessageBox.Show(msg, msgType, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
							if (result == DialogResult.Yes) {
								JArray variableJArray = new JArray();
								foreach (JToken variableJToken in variableJTokenList) {
									variableJArray.Add(variableJToken);
								}
								log.Debug("调用业务模块检查是否能够删除三菱PLC变量列表");
								// Starts true, so a failed check request lets the deletion go
								// ahead.
								bool check = true;
								ServerClient!
									.CreateRequest("/Business/PLC/Mitsubishi/CheckDeleteVariableList", variableJArray)
									.Success<object?>(checkObject => {
										log.Debug("业务模块成功检查是否能够删除三菱PLC变量列表");
										check = (bool)checkObject!;
									})
									.Error(ex => {
										log.Error(ex,"业务模块未能成功检查是否能够删除三菱PLC变量列表");
									})
									.Request();
								if (check) {
									log.Debug("调用远程任务模块删除三菱PLC变量列表");
									// Locals keep the client and stack usable on the worker thread
									// after CloseUI clears the fields.
									IEventServerClient serverClient = ServerClient!;
									IGUIStack guiStack = GUIStack!;
									Thread thread = new Thread(() => {
										serverClient
											.CreateRequest("/Actuator/PLC/Mitsubishi/DeleteVariableList", variableJArray)
											.Success<object?>(_ => {
												log.Debug("远程任务模块成功删除三菱PLC变量列表");
											})
											.Error(ex => {
												log.Error(ex,"远程任务模块未能成功删除三菱PLC变量列表");
											})
											.Request();
										// The rows to remove are copied out of the captured
										// selection before the UI-thread callback removes them one
										// by one.
										List<DataGridViewRow> rowList2 = new List<DataGridViewRow>();
										foreach (DataGridViewRow row in rowList) {
											rowList2.Add(row);
										}
										// Grid and button changes are made back on the UI thread
										// through the root GUI; a form closed meanwhile is left as
										// it is.
										guiStack.RootGUI!.Invoke(new MethodInvoker(() => {
											// ServerClient is null once CloseUI has run, and
											// IsDisposed is true once the form has been disposed.
											if (IsDisposed || ServerClient == null) {
												return;
											}
											// Rows are removed after the delete request returns,
											// whichever of its callbacks ran.
											dataGridView.SuspendLayout();
											foreach (DataGridViewRow row in rowList2) {
												dataGridView.Rows.Remove(row);
											}
											dataGridView.ResumeLayout(true);
											log.Debug("调用数据库模块获取三菱PLC变量分组的数量");
											int count = 0;
											// The group count is read again after the removal so
											// the add buttons reflect the smaller set.
											ServerClient!
												.CreateRequest("/PLC/GetGroupCount", parentId)
												.Success<object?>(countObject => {
													log.Debug("数据库模块成功获取三菱PLC变量分组的数量");
													count = (int)countObject!;
												})
												.Error(ex => {
													log.Error(ex,"数据库模块未能成功获取三菱PLC变量分组的数量");
												})
												.Request();
											if (count >= PLCConstantClass.MAX_GROUP) {
												addBtn.Enabled = false;
												batchAddBtn.Enabled = false;
											} else {
												addBtn.Enabled = true;
												batchAddBtn.Enabled = true;
											}
										}));
									});
									thread.Start();
								} else {
									// A rejected check shows an error box owned by this form, and
									// no rows are removed.
									string msgType2 = LanguageHelper!.Translate("${PLC.MessageType.Error}");
									string alert = LanguageHelper.Translate("${PLC.GUI.Variable.Delete.CountError}");
									MessageBox.Show(this, alert, msgType2, MessageBoxButtons.OK, MessageBoxIcon.Hand);
								}
							}
						}
					}
				}
				ShieldEvent = false;
			}
		}
		#endregion
	}
}
