/*
 * Shows a database storage section read-only. RenderUI reads Enable, SheetCount, MinTime and
 * MaxTime from the JToken in Tag into four text boxes, translating the Enable flag through
 * LanguageHelper, and blanks all four when Tag is not a JToken.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using System.Windows.Forms;


namespace ValriNia.P500.GUI
{
	public class DatabaseConfigPanel : UserControl, IAppUI
	{
		[AppResource("LanguageHelper")]
		public TorvoLin.ILanguageHelper LanguageHelper;

		/// <summary>
		/// Left null because InitializeComponent never assigns it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		//构造函数
		public DatabaseConfigPanel()
		{
			InitializeComponent();
		}

		//窗体设计器生成的代码		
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

		#region 组件设计器生成的代码

		/// <summary> 
		/// 设计器支持所需的方法 - 不要修改
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseConfigPanel));
			this.sheetNumberLB = new System.Windows.Forms.Label();
			this.sheetNumberTB = new System.Windows.Forms.TextBox();
			this.dataSaveGB = new System.Windows.Forms.GroupBox();
			this.dataMaxTimeUnitLB = new System.Windows.Forms.Label();
			this.dataMinTimeUnitLB = new System.Windows.Forms.Label();
			this.dataMaxTimeTB = new System.Windows.Forms.TextBox();
			this.dataMaxTimeLB = new System.Windows.Forms.Label();
			this.dataMinTimeTB = new System.Windows.Forms.TextBox();
			this.dataMinTimeLB = new System.Windows.Forms.Label();
			this.databaseStatusLB = new System.Windows.Forms.Label();
			this.databaseStatusTB = new System.Windows.Forms.TextBox();
			this.dataSaveGB.SuspendLayout();
			this.SuspendLayout();
			// 
			// sheetNumberLB
			// 
			resources.ApplyResources(this.sheetNumberLB, "sheetNumberLB");
			this.sheetNumberLB.Name = "sheetNumberLB";
			// 
			// sheetNumberTB
			// 
			resources.ApplyResources(this.sheetNumberTB, "sheetNumberTB");
			this.sheetNumberTB.Name = "sheetNumberTB";
			this.sheetNumberTB.ReadOnly = true;
			// 
			// dataSaveGB
			// 
			resources.ApplyResources(this.dataSaveGB, "dataSaveGB");
			this.dataSaveGB.Controls.Add(this.dataMaxTimeUnitLB);
			this.dataSaveGB.Controls.Add(this.dataMinTimeUnitLB);
			this.dataSaveGB.Controls.Add(this.dataMaxTimeTB);
			this.dataSaveGB.Controls.Add(this.dataMaxTimeLB);
			this.dataSaveGB.Controls.Add(this.dataMinTimeTB);
			this.dataSaveGB.Controls.Add(this.dataMinTimeLB);
			this.dataSaveGB.Name = "dataSaveGB";
			this.dataSaveGB.TabStop = false;
			// 
			// dataMaxTimeUnitLB
			// 
			resources.ApplyResources(this.dataMaxTimeUnitLB, "dataMaxTimeUnitLB");
			this.dataMaxTimeUnitLB.Name = "dataMaxTimeUnitLB";
			// 
			// dataMinTimeUnitLB
			// 
			resources.ApplyResources(this.dataMinTimeUnitLB, "dataMinTimeUnitLB");
			this.dataMinTimeUnitLB.Name = "dataMinTimeUnitLB";
			// 
			// dataMaxTimeTB
			// 
			resources.ApplyResources(this.dataMaxTimeTB, "dataMaxTimeTB");
			this.dataMaxTimeTB.Name = "dataMaxTimeTB";
			this.dataMaxTimeTB.ReadOnly = true;
			// 
			// dataMaxTimeLB
			// 
			resources.ApplyResources(this.dataMaxTimeLB, "dataMaxTimeLB");
			this.dataMaxTimeLB.Name = "dataMaxTimeLB";
			// 
			// dataMinTimeTB
			// 
			resources.ApplyResources(this.dataMinTimeTB, "dataMinTimeTB");
			this.dataMinTimeTB.Name = "dataMinTimeTB";
			this.dataMinTimeTB.ReadOnly = true;
			// 
			// dataMinTimeLB
			// 
			resources.ApplyResources(this.dataMinTimeLB, "dataMinTimeLB");
			this.dataMinTimeLB.Name = "dataMinTimeLB";
			// 
			// databaseStatusLB
			// 
			resources.ApplyResources(this.databaseStatusLB, "databaseStatusLB");
			this.databaseStatusLB.Name = "databaseStatusLB";
			// 
			// databaseStatusTB
			// 
			resources.ApplyResources(this.databaseStatusTB, "databaseStatusTB");
			this.databaseStatusTB.Name = "databaseStatusTB";
			this.databaseStatusTB.ReadOnly = true;
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.databaseStatusTB);
			this.Controls.Add(this.databaseStatusLB);
			this.Controls.Add(this.dataSaveGB);
			this.Controls.Add(this.sheetNumberTB);
			this.Controls.Add(this.sheetNumberLB);
			this.Name = "DatabaseConfigPanel";
			this.dataSaveGB.ResumeLayout(false);
			this.dataSaveGB.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// The four text boxes are ReadOnly and are written only by RenderUI.
		/// </summary>
		private System.Windows.Forms.Label sheetNumberLB;
		private System.Windows.Forms.TextBox sheetNumberTB;
		private System.Windows.Forms.GroupBox dataSaveGB;
		private System.Windows.Forms.TextBox dataMaxTimeTB;
		private System.Windows.Forms.Label dataMaxTimeLB;
		private System.Windows.Forms.TextBox dataMinTimeTB;
		private System.Windows.Forms.Label dataMinTimeLB;
		private System.Windows.Forms.Label dataMaxTimeUnitLB;
		private System.Windows.Forms.Label dataMinTimeUnitLB;
		private System.Windows.Forms.Label databaseStatusLB;
		private System.Windows.Forms.TextBox databaseStatusTB;
		#endregion

		//实现UI_Render接口
		public void RenderUI()
		{
			//获取数据库配置
			if (!(this.Tag is JToken def))
			{
				// Clearing all four keeps values from an earlier Tag from staying on screen.
				databaseStatusTB.Text = "";
				sheetNumberTB.Text = "";
				dataMinTimeTB.Text = "";
				dataMaxTimeTB.Text = "";
			}
			else
			{
				// Both labels are translated up front, so LanguageHelper must still be injected;
				// CloseUI sets it to null.
				string Enable_CH = LanguageHelper.Translate("${P500.DataBase.Enable}");
				string Disable_CH = LanguageHelper.Translate("${P500.DataBase.Disable}");
				bool enable = def.Value<bool>("Enable");
				// The values are read as strings and shown unchanged: a JSON number 30 under
				// MinTime appears as "30".
				string sheetCount = def.Value<string>("SheetCount");
				string minTime = def.Value<string>("MinTime");
				string maxTime = def.Value<string>("MaxTime");
				string enableStatus = enable ? Enable_CH : Disable_CH;
				//显示到GUI
				databaseStatusTB.Text = enableStatus;
				sheetNumberTB.Text = sheetCount;
				dataMinTimeTB.Text = minTime;
				dataMaxTimeTB.Text = maxTime;
			}
		}

		//实现UI_Close接口
		public void CloseUI()
		{
			LanguageHelper = null;
		}
	}
}
