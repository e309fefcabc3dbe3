/*
 * Shows the PROFINET submodules of one module in a read-only grid with five columns. RenderUI
 * reads the module Id from Tag and asks the server for the submodule hub whose parent is that
 * module. It then asks for that hub's submodule list and adds one row per entry. Each request
 * hands its result out through a Success callback into a local, and a failed or empty step leaves
 * the grid cleared. CloseUI drops the injected server client and language helper, both of which
 * RenderUI needs.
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
	#region 实现Hub页面控件类 ProfiNetSubModuleList2BrowsePageControl

	[ToolboxItem(false), AppUI(Name = "ProfiNetSubModuleList2BrowsePageControl", Type = typeof(ProfiNetSubModuleList2BrowsePageControl))]
	public class ProfiNetSubModuleList2BrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser {

		#region AppResource

		[AppResource]
		public IEventServerClient ServerClient;

		[AppResource("LanguageHelper")]
		public ILanguageHelper LanguageHelper;

		#endregion

		/// <summary>
		/// Guards RenderUI against re-entry: a call made while a render is running returns at once
		/// without touching the grid.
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
					// Here the module Id is only the parent key for the hub lookup, not the key of
					// the list request.
					string moduleId = moduleJToken.Value<string>("Id");

					log.Debug("调用数据库模块获取PROFIENT子模块集线器");

					// 获取Hub
					JToken hubJToken = null;
					// hubJToken stays null unless the Success callback has set it by the time
					// Request() returns. An Error outcome or a result that is not a JToken leaves
					// it null, and the grid stays empty.
					ServerClient.CreateRequest("/ProfiNet/Sub/Module/GetHubByParentId", moduleId).Success(subModuleHubObject => {
						log.Debug("数据库模块成功获取PROFIENT子模块集线器");
						hubJToken = subModuleHubObject as JToken;
					}).Error(ex => {
						log.Error(ex, "数据库模块未能成功获取PROFIENT子模块集线器");
					}).Request();

					if(hubJToken != null) {

						// The list is fetched by the hub's Id, so a module without a hub shows no
						// rows.
						string hubId = hubJToken.Value<string>("Id");

						log.Debug("调用业务模块获取PROFINET子模块列表");

						// 获取子模块列表
						JArray subModuleJArray = null;
						ServerClient.CreateRequest("/Business/ProfiNet/Sub/GetModuleList", hubId).Success(subModuleListObject => {
							log.Debug("业务模块成功获取PROFINET子模块列表");
							subModuleJArray = subModuleListObject as JArray;
						}).Error(ex => {
							log.Error(ex, "业务模块未能成功获取PROFINET子模块列表");
						}).Request();

						// Null covers both a failed request and a result that is not a JArray. An
						// empty array also skips the translation lookups.
						if(subModuleJArray != null && subModuleJArray.Count > 0) {

							// 获取语言翻译
							string yes = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.Yes}");
							// Yes and no are translated once before the loop and reused for both
							// flag cells of every row.
							string no = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.No}");

							// 添加行
							foreach(JToken subModuleJToken in subModuleJArray) {
								DataGridViewRow row = new DataGridViewRow();

								// 模块名称
								string gsdName = subModuleJToken.Value<string>("GSDName");
								// This page fills the name and info cells from GSDName and
								// GSDInfo, while ProfiNetSubModuleListBrowsePageControl reads Name
								// and Info.
								bool isVirtual = subModuleJToken.Value<bool>("IsVirtual");
								bool isFixed = subModuleJToken.Value<bool>("IsFixed");
								string positionName = subModuleJToken.Value<string>("PositionName");
								string gsdInfo = subModuleJToken.Value<string>("GSDInfo");

								DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
								nameCell.Value = gsdName;
								// Cell indexes 0 to 4 follow the column order Name, Virtual,
								// Fixed, Position, Info set in InitializeComponent.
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
								infoCell.Value = gsdInfo;
								row.Cells.Insert(4, infoCell);

								dataGridView.Rows.Add(row);
							}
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
		/// RenderUI dereferences both fields, so it must not run after this unless they are set
		/// again.
		/// </summary>
		public void CloseUI() {

			// 释放变量
			LanguageHelper = null;
			ServerClient = null;
		}

		private IContainer components = null;

		public ProfiNetSubModuleList2BrowsePageControl() {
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
			// ProfiNetSubModuleList2BrowsePageControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.dataGridView);
			this.Name = "ProfiNetSubModuleList2BrowsePageControl";
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			this.ResumeLayout(false);

		}

		private System.Windows.Forms.DataGridView dataGridView;
		private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn VirtualColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn FixedColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn PositionColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn InfoColumn;

		/// <summary>
		/// Shared by all instances; it records each request and its outcome.
		/// </summary>
		private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }

    #endregion
}
