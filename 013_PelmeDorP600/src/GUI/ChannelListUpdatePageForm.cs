/*
 * Shows a Windows Forms dialog for editing a channel list. It loads the channels into a
 * five-column grid, lets the user pick each channel's type from a per-channel list and toggle its
 * OPC flag, then sends the edited list back in one update request. The form's Tag must hold a
 * JToken with Id and ModuleType. Load calls RenderUI, which fetches the channels and, for each
 * one, its allowed types, keeping the channel token on the row's Tag. Changing a type cell fetches
 * that type's description into the same row, and Save turns every row into a
 * ChannelId/ChannelType/OPC object before closing. The ShieldEvent flag is shared by all handlers
 * so that cell changes made by code, and handlers entered while another is running, are ignored.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PelmeDor.P600.GUI
{
	[Obsolete]
	[ToolboxItem(false)]
	[AppUI(Name = "ChannelListUpdatePageForm",
		Type = typeof(ChannelListUpdatePageForm))]
	public class ChannelListUpdatePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
	{
		private static readonly Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Carries every request this form makes: the channel list, the type lists, a single type
		/// and the update. CloseUI clears it, so no request can follow once the form starts
		/// closing.
		/// </summary>
		[AppResource]
		public IEventServerClient ServerClient;

		/// <summary>
		/// Set while code is changing the grid or a handler is running; CellValueChanged and
		/// saveBtn_Click return at once while it is true.
		/// </summary>
		private bool ShieldEvent = false;

		public void RenderUI()
		{// 渲染界面，所有要输出的界面内容都在该方法中进行
			// Raised before any grid change so that setting combo values below does not run
			// CellValueChanged; every exit passes the SkipRender label, which clears it.
			ShieldEvent = true;

			if (!(Tag is JToken param)) goto SkipRender;

			string id = param.Value<string>("Id");
			string moduleType = param.Value<string>("ModuleType");

			//获取通道列表
			log.Debug("调用数据库模块获取通道列表");
			JArray channelJArray = null;
			// channelJArray is filled only inside the Success callback. The null check after
			// Request() sees a list only if that callback has run by the time Request() returns;
			// otherwise nothing is rendered.
			ServerClient.CreateRequest("/View/Channel/GetChannelList", id)
				.Success((object channelListObject) =>
				{
					log.Debug("数据库模块成功获取通道列表");
					channelJArray = channelListObject as JArray;
				}).Error((Exception ex) =>
				{
					log.Error(ex, "数据库模块未能成功获取通道列表");
				}).Request();

			// A failed, non-array or empty reply leaves the grid empty.
			if (channelJArray == null) goto SkipRender;
			if (channelJArray.Count < 1) goto SkipRender;

			//遍历数据项
			foreach (JToken channelItemJToken in channelJArray)
			{
				string iocType = channelItemJToken.Value<string>("IOType");
				string channelType = channelItemJToken.Value<string>("ChannelType");

				//组装行数据
				DataGridViewRow rowItem = new DataGridViewRow();
				// The channel token stays on the row: CheckRow reads its Id on save, and
				// CellValueChanged reads ModuleType and IOType from it.
				rowItem.Tag = channelItemJToken;

				//加入名称列
				string name = channelItemJToken.Value<string>("Name");
				DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
				nameCell.Value = name;
				// Cells go to fixed positions that match the column order in InitializeComponent:
				// 0 name, 1 data type, 2 channel type, 3 OPC, 4 description.
				rowItem.Cells.Insert(0, nameCell);

				//加入数据类型列
				string dataType = channelItemJToken.Value<string>("DataType");
				DataGridViewTextBoxCell dataTypeCell = new DataGridViewTextBoxCell();
				dataTypeCell.Value = dataType;
				rowItem.Cells.Insert(1, dataTypeCell);

				//加入通道类型筛选列
				JToken currentChannelTypeJToken = null;
				DataGridViewComboBoxCell channelTypeCell = new DataGridViewComboBoxCell();
				// The combo shows each type's Name but stores its Value, so the cell's Value is
				// the Value string that is compared with ChannelType here and read back by
				// CheckRow.
				channelTypeCell.ValueMember = "Value";
				channelTypeCell.DisplayMember = "Name";

				log.Debug("调用配置模块获取通道类型列表");
				JArray channelTypeJArray = null;
				JToken channelTypeJToken = new JObject();
				channelTypeJToken["ModuleType"] = moduleType;
				channelTypeJToken["IOType"] = iocType;
				channelTypeJToken["ChannelType"] = channelType;
				// One request per channel; the query carries the module type, the channel's IO
				// type and its current type.
				ServerClient.CreateRequest("/Config/Channel/GetChannelTypeList", channelTypeJToken)
					.Success((object channelTypeListObject) =>
					{
						log.Debug("配置模块成功获取通道类型列表");
						channelTypeJArray = channelTypeListObject as JArray;
					}).Error((Exception ex) =>
					{
						log.Error(ex, "配置模块未能成功获取通道类型列表");
					}).Request();

				// With no type list the combo cell is still inserted, but it has no data source or
				// value and the description stays null.
				if (channelTypeJArray == null) goto SkipRenderChannelType;
				if (channelTypeJArray.Count < 1) goto SkipRenderChannelType;

				DataTable supporteChannelTypeDataTable = new DataTable();
				supporteChannelTypeDataTable.Columns.Add("OrderNumber");
				supporteChannelTypeDataTable.Columns.Add("Name");
				supporteChannelTypeDataTable.Columns.Add("Value");
				supporteChannelTypeDataTable.Columns.Add("Description");
				foreach (JToken channelTypeItemJToken in channelTypeJArray)
				{
					DataRow channelTypeItemRow = supporteChannelTypeDataTable.NewRow();
					string supporteChannelTypeName = channelTypeItemJToken.Value<string>("Name");
					string supporteChannelTypeValue = channelTypeItemJToken.Value<string>("Value");

					channelTypeItemRow["OrderNumber"] = channelTypeItemJToken.Value<int>("OrderNumber");
					channelTypeItemRow["Name"] = supporteChannelTypeName;
					channelTypeItemRow["Value"] = supporteChannelTypeValue;
					channelTypeItemRow["Description"] = channelTypeItemJToken.Value<string>("Description");
					supporteChannelTypeDataTable.Rows.Add(channelTypeItemRow);

					// If several entries share the channel's value, the last one supplies the
					// description; if none matches, the description stays null.
					if (supporteChannelTypeValue == channelType)
					{
						currentChannelTypeJToken = channelTypeItemJToken;
					}
				}

				channelTypeCell.DataSource = supporteChannelTypeDataTable;
				channelTypeCell.Value = channelType;
				SkipRenderChannelType:
				rowItem.Cells.Insert(2, channelTypeCell);

				//加入是否转为OPC列
				bool opc = channelItemJToken.Value<bool>("OPC");
				DataGridViewCheckBoxCell opcCell = new DataGridViewCheckBoxCell();
				opcCell.Value = opc;
				rowItem.Cells.Insert(3, opcCell);

				//加入描述列
				string description = null;
				if (currentChannelTypeJToken != null)
				{
					description = currentChannelTypeJToken.Value<string>("Description");
				}
				DataGridViewTextBoxCell descriptionCell = new DataGridViewTextBoxCell();
				descriptionCell.Value = description;
				rowItem.Cells.Insert(4, descriptionCell);

				//将行数据加入表格
				dataGridView.Rows.Add(rowItem);
			}

			SkipRender:
			ShieldEvent = false;
		}

		public void CloseUI()
		{// 关闭界面时释放的资源，所有与界面绑定的资源都应在该方法中进行释放
			// Called from FormClosing, so the client reference is dropped whether the form closes
			// through Save or Cancel.
			ServerClient = null;
		}

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ChannelListUpdatePageForm()
		{
			// Keeps handlers quiet while the designer code adds columns and wires events.
			ShieldEvent = true;
			InitializeComponent();
			ShieldEvent = false;
		}

		/// <summary>
		/// Builds the update object for one row, or returns null for a null row, the new-row
		/// placeholder or a row without a JToken Tag. ChannelType is the combo cell's Value (null
		/// when nothing is selected), and OPC is the check cell's Value cast straight to bool.
		/// </summary>
		private JToken CheckRow(DataGridViewRow row)
		{
			JToken result = null;

			if (row == null) goto OutCheckRow;
			if (row.IsNewRow) goto OutCheckRow;
			JToken param = row.Tag as JToken;
			if (param == null) goto OutCheckRow;
			string channelId = param.Value<string>("Id");
			string channelType = null;
			bool opc = false;
			DataGridViewCell channelTypeCell = row.Cells[2];
			channelType = channelTypeCell.Value as string;
			DataGridViewCell opcCell = row.Cells[3];
			opc = (bool)opcCell.Value;

			result = new JObject();
			result["ChannelId"] = channelId;
			result["ChannelType"] = channelType;
			result["OPC"] = opc;
			OutCheckRow:
			return result;
		}

		/// <summary>
		/// All or nothing: returns null if any row fails CheckRow or the grid has no rows,
		/// otherwise one object per row. Example: with three rows where the second lacks a Tag, it
		/// returns null rather than a one-item array, so nothing is sent.
		/// </summary>
		private JArray CheckChannelList()
		{
			JArray result = new JArray();
			bool pass = true;
			int rowCount = dataGridView.Rows.Count;
			if (rowCount < 1) goto SkipCheckChannelList;

			JToken rowParam;
			foreach (DataGridViewRow row in dataGridView.Rows)
			{
				if (row.IsNewRow) continue;

				rowParam = CheckRow(row);
				if (rowParam == null)
				{
					pass = false;
					result.Clear();
					break;
				}

				result.Add(rowParam);
			}

			SkipCheckChannelList:
			if (pass)
			{
				if (result.Count > 0)
				{
					return result;
				}
				else
				{
					return null;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Draws the 1-based row number, centred, in the row header after each row paints; row
		/// index 0 shows "1".
		/// </summary>
		private void dataGridView_RowPostPaint(object sender,
			DataGridViewRowPostPaintEventArgs e)
		{
			DataGridView dataGridView = sender as DataGridView;
			string rowIdx = (e.RowIndex + 1).ToString();

			StringFormat centerFormat = new StringFormat()
			{
				Alignment = StringAlignment.Center,
				LineAlignment = StringAlignment.Center
			};
			// The rectangle spans only the row-header width, so the number never overlaps the name
			// cell.
			Rectangle rectangle = new Rectangle(
				e.RowBounds.Left, e.RowBounds.Top,
				dataGridView.RowHeadersWidth, e.RowBounds.Height);

			e.Graphics.DrawString(rowIdx, Font,
				SystemBrushes.ControlText, rectangle,
				centerFormat);
		}

		private void saveBtn_Click(object sender, EventArgs e)
		{
			if (ShieldEvent) return;

			ShieldEvent = true;

			// Saving requires the form's Tag to be a JToken, as rendering does.
			if ((Tag is JToken param) == false) goto SkipDataGridViewCellPaint;

			JArray channelListParam = CheckChannelList();
			// A null list (no rows or an unusable row) skips both the request and Close, leaving
			// the form open with ShieldEvent cleared.
			if (channelListParam == null) goto SkipDataGridViewCellPaint;

			log.Debug("调用业务模块修改通道列表");
			ServerClient.CreateRequest("/Business/Channel/UpdateChannelList", channelListParam)
				.Success((object _) =>
				{
					log.Debug("业务模块成功修改通道列表");
				}).Error((Exception ex) =>
				{
					log.Error(ex, "业务模块未能成功修改通道列表");
				}).Request();

			// The form closes once Request() returns, whatever the outcome; the callbacks only
			// log.
			Close();

			SkipDataGridViewCellPaint:
			ShieldEvent = false;
		}

		private void cancelBtn_Click(object sender, EventArgs e)
		{
			// Closes without saving; FormClosing still runs CloseUI.
			Close();
		}

		private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (ShieldEvent == true) return;

			// Raised before the description is written, so the change event that write raises for
			// column 4 returns at once instead of re-entering.
			ShieldEvent = true;

			if ((Tag is JToken param) == false) goto SkipCellValueChanged;

			//检查改变的列索引
			int rowIndex = e.RowIndex;
			if (rowIndex < 0) goto SkipCellValueChanged;
			int cellIndex = e.ColumnIndex;
			// Only the channel-type column triggers a lookup; OPC toggles in column 3 are read
			// only on save.
			if (cellIndex == 2)//检查当前列是否通道类型列
			{
				DataGridViewRow changedRow = dataGridView.Rows[e.RowIndex];
				if (changedRow == null) goto SkipCellValueChanged;
				if (changedRow.IsNewRow) goto SkipCellValueChanged;
				JToken changedRowParam = changedRow.Tag as JToken;
				if (changedRowParam == null) goto SkipCellValueChanged;

				// ModuleType and IOType come from the channel token on the row's Tag, not from the
				// form's Tag.
				string moduleType = changedRowParam.Value<string>("ModuleType");
				string ioType = changedRowParam.Value<string>("IOType");

				DataGridViewComboBoxCell changedCell = changedRow.Cells[cellIndex]
					as DataGridViewComboBoxCell;
				if (changedCell == null) goto SkipCellValueChanged;
				string channelType = changedCell.Value as string;

				//获取通道类型的描述
				log.Debug("调用配置模块获取通道类型");
				JToken channelTypeParam = new JObject();
				channelTypeParam["ModuleType"] = moduleType;
				channelTypeParam["IOType"] = ioType;
				channelTypeParam["ChannelType"] = channelType;
				JToken channelTypeJToken = null;
				// As in RenderUI, channelTypeJToken is set only if Success has run by the time
				// Request() returns; otherwise the old description stays.
				ServerClient.CreateRequest("/Config/Channel/GetChannelType", channelTypeParam)
					.Success((object channelTypeObject) =>
					{
						log.Debug("配置模块成功获取通道类型");
						channelTypeJToken = channelTypeObject as JToken;
					}).Error((Exception ex) =>
					{
						log.Error(ex, "配置模块未能成功获取通道类型");
					}).Request();
				if (channelTypeJToken == null) goto SkipCellValueChanged;

				// cellIndex + 2 is the description column: 2 + 2 = 4.
				DataGridViewTextBoxCell descriptionCell = changedRow.Cells[cellIndex + 2]
					as DataGridViewTextBoxCell;
				if (descriptionCell == null) goto SkipCellValueChanged;
				string description = channelTypeJToken.Value<string>("Description");
				descriptionCell.Value = description;
			}

			SkipCellValueChanged:
			ShieldEvent = false;
		}

		private void ChannelListPageForm_Load(object sender, EventArgs e)
		{
			RenderUI();
		}

		private void ChannelListPageForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			CloseUI();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		/// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows 窗体设计器生成的代码

		/// <summary>
		/// 设计器支持所需的方法 - 不要修改
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelListUpdatePageForm));
			this.saveBtn = new System.Windows.Forms.Button();
			this.dataGridView = new System.Windows.Forms.DataGridView();
			this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DataTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ChannelTypeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.OPCColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
			this.cancelBtn = new System.Windows.Forms.Button();
			this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
			this.buttonPanel = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			this.buttonTLP.SuspendLayout();
			this.centerTLP.SuspendLayout();
			this.buttonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// saveBtn
			// 
			resources.ApplyResources(this.saveBtn, "saveBtn");
			this.saveBtn.Name = "saveBtn";
			this.saveBtn.UseVisualStyleBackColor = true;
			this.saveBtn.Click += new System.EventHandler(this.saveBtn_Click);
			// 
			// dataGridView
			// 
			resources.ApplyResources(this.dataGridView, "dataGridView");
			this.dataGridView.AllowUserToAddRows = false;
			this.dataGridView.AllowUserToDeleteRows = false;
			this.dataGridView.AllowUserToResizeColumns = false;
			this.dataGridView.AllowUserToResizeRows = false;
			this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.DataTypeColumn,
            this.ChannelTypeColumn,
            this.OPCColumn,
            this.DescriptionColumn});
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.RowTemplate.Height = 23;
			this.dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellValueChanged);
			this.dataGridView.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridView_RowPostPaint);
			// 
			// NameColumn
			// 
			this.NameColumn.Frozen = true;
			resources.ApplyResources(this.NameColumn, "NameColumn");
			this.NameColumn.Name = "NameColumn";
			this.NameColumn.ReadOnly = true;
			this.NameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// DataTypeColumn
			// 
			resources.ApplyResources(this.DataTypeColumn, "DataTypeColumn");
			this.DataTypeColumn.Name = "DataTypeColumn";
			this.DataTypeColumn.ReadOnly = true;
			this.DataTypeColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// ChannelTypeColumn
			// 
			resources.ApplyResources(this.ChannelTypeColumn, "ChannelTypeColumn");
			this.ChannelTypeColumn.Name = "ChannelTypeColumn";
			// 
			// OPCColumn
			// 
			resources.ApplyResources(this.OPCColumn, "OPCColumn");
			this.OPCColumn.Name = "OPCColumn";
			// 
			// DescriptionColumn
			// 
			this.DescriptionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
			this.DescriptionColumn.Name = "DescriptionColumn";
			this.DescriptionColumn.ReadOnly = true;
			this.DescriptionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// buttonTLP
			// 
			resources.ApplyResources(this.buttonTLP, "buttonTLP");
			this.buttonTLP.Controls.Add(this.saveBtn, 1, 0);
			this.buttonTLP.Controls.Add(this.cancelBtn, 3, 0);
			this.buttonTLP.Name = "buttonTLP";
			// 
			// cancelBtn
			// 
			resources.ApplyResources(this.cancelBtn, "cancelBtn");
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.UseVisualStyleBackColor = true;
			this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
			// 
			// centerTLP
			// 
			resources.ApplyResources(this.centerTLP, "centerTLP");
			this.centerTLP.Controls.Add(this.dataGridView, 0, 0);
			this.centerTLP.Controls.Add(this.buttonPanel, 0, 1);
			this.centerTLP.Name = "centerTLP";
			// 
			// buttonPanel
			// 
			resources.ApplyResources(this.buttonPanel, "buttonPanel");
			this.buttonPanel.Controls.Add(this.buttonTLP);
			this.buttonPanel.Name = "buttonPanel";
			// 
			// ChannelListUpdatePageForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.centerTLP);
			this.Name = "ChannelListUpdatePageForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ChannelListPageForm_FormClosing);
			this.Load += new System.EventHandler(this.ChannelListPageForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			this.buttonTLP.ResumeLayout(false);
			this.centerTLP.ResumeLayout(false);
			this.buttonPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Button saveBtn;
		private System.Windows.Forms.DataGridView dataGridView;
		/// <summary>
		/// The order of these columns in AddRange fixes the cell indices 0 to 4 that RenderUI,
		/// CheckRow and CellValueChanged use.
		/// </summary>
		private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn DataTypeColumn;
		private System.Windows.Forms.DataGridViewComboBoxColumn ChannelTypeColumn;
		private System.Windows.Forms.DataGridViewCheckBoxColumn OPCColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn DescriptionColumn;
		private System.Windows.Forms.TableLayoutPanel buttonTLP;
		private System.Windows.Forms.TableLayoutPanel centerTLP;
		private System.Windows.Forms.Panel buttonPanel;
		private System.Windows.Forms.Button cancelBtn;
	}
}
