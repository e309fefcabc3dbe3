/*
 * Groups five child panels for one device (language, display, ETH, password and database) in a
 * single control without buttons. RenderUI splits the JToken in Tag: the language, display and
 * password panels get the whole device, the ETH panel gets the ETHList array, and the database
 * panel gets the DataBase sub-object, each cleared when absent; then every child renders. When Tag
 * is not a JToken, no child Tag is touched and the children render with what they already held.
 * CloseUI forwards to each child in render order.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using System.Windows.Forms;

namespace ValriNia.P500.GUI
{
	/// <summary>
	/// 设备配置组Panel
	/// </summary>
	public class DeviceConfigGroupPanel : UserControl, IAppUI
	{
		// 语言配置组
		private GroupBox languageGB;
		private LanguageConfigPanel deviceLanguageConfigPanel;
		// 显示配置组
		private GroupBox deviceDisplayGB;
		private DisplayConfigPanel deviceDisplayConfigPanel;
		// ETH配置组
		private GroupBox ethConfigGroupGB;
		private ETHConfigGroupPanel ethConfigGroupPanel;
		// 密码配置组
		private GroupBox passwordGB;
		private PasswordConfigPanel passwordConfigPanel;
		// 数据库存储配置组
		private GroupBox databaseGB;
		private DatabaseConfigPanel databaseConfigPanel;

		/// <summary>
		/// Never assigned in InitializeComponent, so Dispose only reaches base.Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		//依赖注入：设备语言配置组
		[AppInjection]
		public LanguageConfigPanel LanguageConfigPanel
		{
			// Returns the designer-created child; the display and ETH panels have no such property
			// here.
			get => deviceLanguageConfigPanel;
		}
		//依赖注入：设备密码配置组
		[AppInjection]
		public PasswordConfigPanel PasswordConfigPanel
		{
			get => passwordConfigPanel;
		}
		//依赖注入：数据库配置GroupBox组
		[AppInjection]
		public DatabaseConfigPanel DatabaseConfigPanel
		{
			get => databaseConfigPanel;
		}
		//构造函数
		public DeviceConfigGroupPanel()
		{
			InitializeComponent();
		}
		#region 窗体设计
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceConfigGroupPanel));
			this.languageGB = new System.Windows.Forms.GroupBox();
			this.deviceLanguageConfigPanel = new ValriNia.P500.GUI.LanguageConfigPanel();
			this.deviceDisplayGB = new System.Windows.Forms.GroupBox();
			this.deviceDisplayConfigPanel = new ValriNia.P500.GUI.DisplayConfigPanel();
			this.ethConfigGroupGB = new System.Windows.Forms.GroupBox();
			this.ethConfigGroupPanel = new ValriNia.P500.GUI.ETHConfigGroupPanel();
			this.passwordGB = new System.Windows.Forms.GroupBox();
			this.passwordConfigPanel = new ValriNia.P500.GUI.PasswordConfigPanel();
			this.databaseGB = new System.Windows.Forms.GroupBox();
			this.databaseConfigPanel = new ValriNia.P500.GUI.DatabaseConfigPanel();
			this.languageGB.SuspendLayout();
			this.deviceDisplayGB.SuspendLayout();
			this.ethConfigGroupGB.SuspendLayout();
			this.passwordGB.SuspendLayout();
			this.databaseGB.SuspendLayout();
			this.SuspendLayout();
			// 
			// languageGB
			// 
			this.languageGB.Controls.Add(this.deviceLanguageConfigPanel);
			resources.ApplyResources(this.languageGB, "languageGB");
			this.languageGB.Name = "languageGB";
			this.languageGB.TabStop = false;
			// 
			// deviceLanguageConfigPanel
			// 
			resources.ApplyResources(this.deviceLanguageConfigPanel, "deviceLanguageConfigPanel");
			this.deviceLanguageConfigPanel.Name = "deviceLanguageConfigPanel";
			// 
			// deviceDisplayGB
			// 
			this.deviceDisplayGB.Controls.Add(this.deviceDisplayConfigPanel);
			resources.ApplyResources(this.deviceDisplayGB, "deviceDisplayGB");
			this.deviceDisplayGB.Name = "deviceDisplayGB";
			this.deviceDisplayGB.TabStop = false;
			// 
			// deviceDisplayConfigPanel
			// 
			resources.ApplyResources(this.deviceDisplayConfigPanel, "deviceDisplayConfigPanel");
			this.deviceDisplayConfigPanel.Name = "deviceDisplayConfigPanel";
			// 
			// ethConfigGroupGB
			// 
			this.ethConfigGroupGB.Controls.Add(this.ethConfigGroupPanel);
			resources.ApplyResources(this.ethConfigGroupGB, "ethConfigGroupGB");
			this.ethConfigGroupGB.Name = "ethConfigGroupGB";
			this.ethConfigGroupGB.TabStop = false;
			// 
			// ethConfigGroupPanel
			// 
			resources.ApplyResources(this.ethConfigGroupPanel, "ethConfigGroupPanel");
			this.ethConfigGroupPanel.Name = "ethConfigGroupPanel";
			// 
			// passwordGB
			// 
			this.passwordGB.Controls.Add(this.passwordConfigPanel);
			resources.ApplyResources(this.passwordGB, "passwordGB");
			this.passwordGB.Name = "passwordGB";
			this.passwordGB.TabStop = false;
			// 
			// passwordConfigPanel
			// 
			resources.ApplyResources(this.passwordConfigPanel, "passwordConfigPanel");
			this.passwordConfigPanel.Name = "passwordConfigPanel";
			// 
			// databaseGB
			// 
			this.databaseGB.Controls.Add(this.databaseConfigPanel);
			resources.ApplyResources(this.databaseGB, "databaseGB");
			this.databaseGB.Name = "databaseGB";
			this.databaseGB.TabStop = false;
			// 
			// databaseConfigPanel
			// 
			resources.ApplyResources(this.databaseConfigPanel, "databaseConfigPanel");
			this.databaseConfigPanel.Name = "databaseConfigPanel";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.databaseGB);
			this.Controls.Add(this.passwordGB);
			this.Controls.Add(this.ethConfigGroupGB);
			this.Controls.Add(this.deviceDisplayGB);
			this.Controls.Add(this.languageGB);
			this.Name = "DeviceConfigGroupPanel";
			this.languageGB.ResumeLayout(false);
			this.deviceDisplayGB.ResumeLayout(false);
			this.ethConfigGroupGB.ResumeLayout(false);
			this.passwordGB.ResumeLayout(false);
			this.databaseGB.ResumeLayout(false);
			this.ResumeLayout(false);

		}
        #endregion
        #endregion

		// 接口IAppUI的实现
		#region UI_Render的实现
		/// <summary>
		/// 根据Tag进行渲染
		/// </summary>
		public void RenderUI()
		{
			// 获取设备
			do
			{
				// When Tag is not a JToken, break leaves every child's Tag as it was before the
				// renders below.
				if (!(this.Tag is JToken def))
					break;
				deviceLanguageConfigPanel.Tag = def;
				deviceDisplayConfigPanel.Tag = def;
				// The ETH panel receives only the ETHList array, and only when it has at least one
				// entry. For an empty or missing list, the panel's Tag is cleared.
				var ethArr = def["ETHList"] as JArray;
				if (ethArr != null && ethArr.Count > 0)
				{
					ethConfigGroupPanel.Tag = ethArr;
				}
				else
				{
					ethConfigGroupPanel.Tag = null;
				}
				passwordConfigPanel.Tag = def;
				// The database panel gets the DataBase sub-object, not the whole device. When that
				// key is absent, its Tag is cleared.
				var dataBaseJT = def["DataBase"];
				// Any non-null token under DataBase is passed as is; DatabaseConfigPanel reads
				// Enable, SheetCount, MinTime and MaxTime from it.
				if (dataBaseJT != null)
				{
					databaseConfigPanel.Tag = dataBaseJT;
				}
				else
				{
					databaseConfigPanel.Tag = null;
				}
			} while (false);
			deviceLanguageConfigPanel.RenderUI();
			deviceDisplayConfigPanel.RenderUI();
			ethConfigGroupPanel.RenderUI();
			passwordConfigPanel.RenderUI();
			databaseConfigPanel.RenderUI();
		}
        #endregion

		#region UI_Close的实现
		/// <summary>
		/// 在关闭之前对UI进行处理, 方法实现要求至少能调用2次
		/// </summary>
		public void CloseUI()
		{
			// Holds no injected resources of its own, so closing is only forwarding; calling it
			// twice forwards twice to each child.
			deviceLanguageConfigPanel.CloseUI();
			deviceDisplayConfigPanel.CloseUI();
			ethConfigGroupPanel.CloseUI();
			passwordConfigPanel.CloseUI();
			databaseConfigPanel.CloseUI();
		}
        #endregion
    }
}
