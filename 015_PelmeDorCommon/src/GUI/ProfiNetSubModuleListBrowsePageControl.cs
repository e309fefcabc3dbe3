/*
 * Shows the PROFINET submodules of one module in a read-only grid with five columns. RenderUI
 * takes the module Id from Tag and passes it straight to the submodule list request, with no hub
 * lookup in between. It then adds one row per returned entry, with translated yes or no text for
 * the virtual and fixed flags. The result reaches RenderUI only through the Success callback, and
 * a failure leaves the grid cleared. CloseUI drops the injected server client and language helper.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Newtonsoft.Json.Linq;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI;
using Mimevan.Tools.UI.Local;

using TorvoLin;

namespace PelmeDor.Common.GUI {
	#region 实现Hub页面控件类 ProfiNetSubModuleListBrowsePageControl

	[ToolboxItem(false), AppUI(Name = "ProfiNetSubModuleListBrowsePageControl", Type = typeof(ProfiNetSubModuleListBrowsePageControl))]
	public class ProfiNetSubModuleListBrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser {

		#region AppResource

		[AppResource]
		public IEventServerClient ServerClient;

		[AppResource("LanguageHelper")]
		public ILanguageHelper LanguageHelper;

		#endregion

		/// <summary>
		/// Guards RenderUI against re-entry: a nested call returns without clearing or refilling
		/// the grid.
		/// </summary>
		private bool ShieldEvent = false;

		public void RenderUI() {
			if(!ShieldEvent) {

				// 屏蔽事件
				ShieldEvent = true;

				// 暂停布局器
				dataGridView.SuspendLayout();

				// 清空表格
				dataGridView.Rows.Clear();

				// 类型转换
				if(Tag is JToken moduleJToken) {

					string moduleId = moduleJToken.Value<string>("Id");

					log.Debug("调用业务模块获取PROFINET子模块列表");

					// 获取子模块列表
					JArray moduleJArray = null;
					// moduleJArray stays null unless Success has set it to a JArray by the time
					// Request() returns. Errors and other result types both leave the grid empty.
					ServerClient.CreateRequest("/Business/ProfiNet/Sub/GetModuleList", moduleId).Success(moduleListObject => {
						log.Debug("业务模块成功获取PROFINET子模块列表");
						moduleJArray = moduleListObject as JArray;
					}).Error(ex => {
						log.Error(ex, "业务模块未能成功获取PROFINET子模块列表");
					}).Request();

					if(moduleJArray != null && moduleJArray.Count > 0) {

						// 获取语言翻译
						string yes = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Yes}");
						// Translated once and shared by every row's two flag cells.
						string no = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.No}");

						// 添加行
						foreach(JToken moduleJToken0 in moduleJArray) {
							DataGridViewRow row = new DataGridViewRow();

							// 模块名称
							string name = moduleJToken0.Value<string>("Name");
							bool isVirtual = moduleJToken0.Value<bool>("IsVirtual");
							bool isFixed = moduleJToken0.Value<bool>("IsFixed");
							string positionName = moduleJToken0.Value<string>("PositionName");
							string info = moduleJToken0.Value<string>("Info");

							DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
							nameCell.Value = name;
							// Insert indexes 0 to 4 must match the column order added in
							// InitializeComponent, or values land under the wrong headers.
							row.Cells.Insert(0, nameCell);

							DataGridViewTextBoxCell virtualCell = new DataGridViewTextBoxCell();
							if(isVirtual) {
								virtualCell.Value = yes;
							} else {
								virtualCell.Value = no;
							}
							row.Cells.Insert(1, virtualCell);

							DataGridViewTextBoxCell fixedCell = new DataGridViewTextBoxCell();
							if(isFixed) {
								fixedCell.Value = yes;
							} else {
								fixedCell.Value = no;
							}
							row.Cells.Insert(2, fixedCell);

							DataGridViewTextBoxCell positionCell = new DataGridViewTextBoxCell();
							positionCell.Value = positionName;
							row.Cells.Insert(3, positionCell);

							DataGridViewTextBoxCell infoCell = new DataGridViewTextBoxCell();
							infoCell.Value = info;
							row.Cells.Insert(4, infoCell);

							dataGridView.Rows.Add(row);
						}
					}
				}

				// 释放布局器
				dataGridView.ResumeLayout(true);

				// 释放事件
				ShieldEvent = false;
			}
		}

		/// <summary>
		/// RenderUI dereferences both fields, so rendering after this needs them set again.
		/// </summary>
		public void CloseUI() {

			// 释放变量
			LanguageHelper = null;
			ServerClient = null;
		}

		private IContainer components = null;

		public ProfiNetSubModuleListBrowsePageControl() {
			InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfiNetSubModuleListBrowsePageControl));
			this.dataGridView = new System.Windows.Forms.DataGridView();
			this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.VirtualColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.FixedColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.PositionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.InfoColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGridView
			// 
			resources.ApplyResources(this.dataGridView, "dataGridView");
			this.dataGridView.AllowUserToAddRows = false;
			this.dataGridView.AllowUserToDeleteRows = false;
			this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.VirtualColumn,
            this.FixedColumn,
            this.PositionColumn,
            this.InfoColumn});
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.RowTemplate.Height = 23;
			// 
			// NameColumn
			// 
			resources.ApplyResources(this.NameColumn, "NameColumn");
			this.NameColumn.Name = "NameColumn";
			this.NameColumn.ReadOnly = true;
			// 
			// VirtualColumn
			// 
			resources.ApplyResources(this.VirtualColumn, "VirtualColumn");
			this.VirtualColumn.Name = "VirtualColumn";
			this.VirtualColumn.ReadOnly = true;
			// 
			// FixedColumn
			// 
			resources.ApplyResources(this.FixedColumn, "FixedColumn");
			this.FixedColumn.Name = "FixedColumn";
			this.FixedColumn.ReadOnly = true;
			// 
			// PositionColumn
			// 
			resources.ApplyResources(this.PositionColumn, "PositionColumn");
			this.PositionColumn.Name = "PositionColumn";
			this.PositionColumn.ReadOnly = true;
			// 
			// InfoColumn
			// 
			this.InfoColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.InfoColumn, "InfoColumn");
			this.InfoColumn.Name = "InfoColumn";
			this.InfoColumn.ReadOnly = true;
			// 
			// ProfiNetSubModuleListBrowsePageControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.dataGridView);
			this.Name = "ProfiNetSubModuleListBrowsePageControl";
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			this.ResumeLayout(false);

		}

		private System.Windows.Forms.DataGridView dataGridView;
		private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn VirtualColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn FixedColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn PositionColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn InfoColumn;

		#region Logger

		/// <summary>
		/// Static, so one logger serves every instance of this page.
		/// </summary>
		private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

		#endregion
    }

    #endregion
}
