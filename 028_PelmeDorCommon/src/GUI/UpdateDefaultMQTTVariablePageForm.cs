/*
 * Modal dialog that edits one default MQTT variable. Loading it hosts the injected page control,
 * filled from Tag, and pushes the form onto GUIStack; closing pops it and releases the control. OK
 * validates through CheckVariable and, when that returns parameters, sends the update on a
 * background thread and closes the form once the request returns.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using NLog;

namespace PelmeDor.Common.GUI
{
	[AppUI(Name = "UpdateDefaultMQTTVariablePageForm", Type = typeof(UpdateDefaultMQTTVariablePageForm))]
	public class UpdateDefaultMQTTVariablePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
	{
		[AppResource]
		public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

		[AppResource("GUIStack")]
		public TorvoLin.IGUIStack GUIStack;

		[AppResource("UpdateDefaultMQTTVariablePageControl")]
		public UpdateDefaultMQTTVariablePageControl PageControl;

		/// <summary>
		/// Blocks repeated OK clicks.
		/// </summary>
		private bool ShieldEvent;

		private Panel buttonPanel;

		private TableLayoutPanel buttonTLP;

		private Button okBtn;

		private Button cancelBtn;

		private Panel contentPanel;

		private TableLayoutPanel contentTLP;

		private Panel markPanel;
		/// <summary>
		/// The form is pushed onto GUIStack even when Tag is not a JToken, so CloseUI's Pop always
		/// has a matching entry.
		/// </summary>
		public void RenderUI()
		{
			if (Tag is Newtonsoft.Json.Linq.JToken jToken)
			{
				PageControl.Tag = jToken;
				PageControl.RenderUI();
				PageControl.Dock = DockStyle.Fill;
				markPanel.Controls.Add(PageControl);
			}
			GUIStack.Push(this);
		}

		/// <summary>
		/// Nulling each field makes a repeat call a no-op: cancel calls this and then Close, whose
		/// FormClosing handler calls it again.
		/// </summary>
		public void CloseUI()
		{
			if (PageControl != null)
			{
				PageControl.CloseUI();
				PageControl = null;
			}
			if (GUIStack != null)
			{
				GUIStack.Pop();
				GUIStack = null;
			}
			ServerClient = null;
		}
		public UpdateDefaultMQTTVariablePageForm()
		{
			InitializeComponent();
		}

		private void UpdateDefaultMQTTVariablePageForm_Load(object sender, EventArgs e)
		{
			RenderUI();
		}

		private void UpdateDefaultMQTTVariablePageForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			CloseUI();
		}

		private void cancelBtn_Click(object sender, EventArgs e)
		{
			CloseUI();
			Close();
		}

		private void okBtn_Click(object sender, EventArgs e)
		{
			log.Debug("修改MQTT变量按钮点击事件...");
			// Guards against re-entry; it stays set once the worker thread starts, since the
			// form closes when that request ends.
			if (!ShieldEvent)
			{
				ShieldEvent = true;
				if (Tag is Newtonsoft.Json.Linq.JToken jToken)
				{
					// A null result means the input was rejected; the flag is cleared below so the
					// user can correct it and press OK again.
					Newtonsoft.Json.Linq.JToken updateVariableParam = PageControl.CheckVariable();
					if (updateVariableParam != null)
					{
						log.Debug("调用异步任务模块修改默认MQTT变量");
						new System.Threading.Thread((System.Threading.ThreadStart)delegate
						{
							ServerClient.CreateRequest("/Actuator/MQTT/Default/UpdateVariable", updateVariableParam).Success(delegate
							{
								log.Debug("异步任务模块成功修改默认MQTT变量");
							}).Error(delegate (Exception ex)
							{
								log.Error(ex, "异步任务模块未能成功修改默认MQTT变量");
							})
							.Request();
							try
							{
								// Close must run on the UI thread, so it is marshalled with Invoke
								// from the worker thread.
								Invoke(new MethodInvoker(delegate
								{
									Close();
								}));
							}
							catch (InvalidOperationException)
							{
								// The user closed the form while the request was running.
							}
						}).Start();
						log.Debug("事件完成");
						return;
					}
				}
				ShieldEvent = false;
			}
			log.Debug("事件完成");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PelmeDor.Common.GUI.UpdateDefaultMQTTVariablePageForm));
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
			this.okBtn = new System.Windows.Forms.Button();
			this.cancelBtn = new System.Windows.Forms.Button();
			this.contentPanel = new System.Windows.Forms.Panel();
			this.contentTLP = new System.Windows.Forms.TableLayoutPanel();
			this.markPanel = new System.Windows.Forms.Panel();
			this.buttonPanel.SuspendLayout();
			this.buttonTLP.SuspendLayout();
			this.contentPanel.SuspendLayout();
			this.contentTLP.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonPanel
			// 
			resources.ApplyResources(this.buttonPanel, "buttonPanel");
			this.buttonPanel.Controls.Add(this.buttonTLP);
			this.buttonPanel.Name = "buttonPanel";
			// 
			// buttonTLP
			// 
			resources.ApplyResources(this.buttonTLP, "buttonTLP");
			this.buttonTLP.Controls.Add(this.okBtn, 1, 0);
			this.buttonTLP.Controls.Add(this.cancelBtn, 3, 0);
			this.buttonTLP.Name = "buttonTLP";
			// 
			// okBtn
			// 
			resources.ApplyResources(this.okBtn, "okBtn");
			this.okBtn.Name = "okBtn";
			this.okBtn.UseVisualStyleBackColor = true;
			this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
			// 
			// cancelBtn
			// 
			resources.ApplyResources(this.cancelBtn, "cancelBtn");
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.UseVisualStyleBackColor = true;
			this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
			// 
			// contentPanel
			// 
			resources.ApplyResources(this.contentPanel, "contentPanel");
			this.contentPanel.Controls.Add(this.contentTLP);
			this.contentPanel.Name = "contentPanel";
			// 
			// contentTLP
			// 
			resources.ApplyResources(this.contentTLP, "contentTLP");
			this.contentTLP.Controls.Add(this.markPanel, 1, 1);
			this.contentTLP.Name = "contentTLP";
			// 
			// markPanel
			// 
			resources.ApplyResources(this.markPanel, "markPanel");
			this.markPanel.Name = "markPanel";
			// 
			// UpdateDefaultMQTTVariablePageForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.contentPanel);
			this.Controls.Add(this.buttonPanel);
			this.Name = "UpdateDefaultMQTTVariablePageForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateDefaultMQTTVariablePageForm_FormClosing);
			this.Load += new System.EventHandler(this.UpdateDefaultMQTTVariablePageForm_Load);
			this.buttonPanel.ResumeLayout(false);
			this.buttonTLP.ResumeLayout(false);
			this.contentPanel.ResumeLayout(false);
			this.contentTLP.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private IContainer components = null;

		private static Logger log = LogManager.GetCurrentClassLogger();
	}
}
