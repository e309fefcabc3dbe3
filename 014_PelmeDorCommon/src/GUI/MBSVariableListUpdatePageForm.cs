/*
 * A dialog that edits a batch of variables given as a JArray in Tag. On Load, RenderUI takes one
 * MBSVariableUpdatePageControl per element from the session, renders it, adds it to the flow panel
 * and tracks it, then pushes the form onto GUIStack. OK checks every control, rejects duplicate
 * names, and sends the collected array to the server on a background thread, which then closes the
 * form on the UI thread. Every close goes through FormClosing to CloseUI, which closes the child
 * controls, pops GUIStack and drops the references.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false), AppUI(Name = nameof(MBSVariableListUpdatePageForm), Type = typeof(MBSVariableListUpdatePageForm))]
    public class MBSVariableListUpdatePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.App.Local.IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource(nameof(LanguageHelper))]
        public ILanguageHelper LanguageHelper;

        [AppResource(nameof(GUIStack))]
        public IGUIStack GUIStack;

        /// <summary>
        /// Blocks OK clicks while the controls are built and while a save is being prepared or
        /// running.
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        /// Holds the controls in the same order as the Tag array. CloseUI sets it to null, which
        /// CheckVariableList and okBtn_Click both test for.
        /// </summary>
        private List<MBSVariableUpdatePageControl> PageControlList = new List<MBSVariableUpdatePageControl>();

        private System.ComponentModel.IContainer components = null;
        private Panel buttonPanel;
        private TableLayoutPanel buttonTLP;
        private Button okBtn;
        private Button cancelBtn;
        private Panel contentPanel;
        private TableLayoutPanel contentTLP;
        private FlowLayoutPanel contentFLP;

        public void CloseUI()
        {
            if (this.PageControlList != null)
            {
                if (this.PageControlList.Count > 0)
                {
                    foreach (MBSVariableUpdatePageControl MBSVariableUpdatePageControl in this.PageControlList)
                    {
                        MBSVariableUpdatePageControl.CloseUI();
                    }
                    this.PageControlList.Clear();
                }

                this.PageControlList = null;
            }

            // Pairs with the Push at the end of RenderUI; nulling the field afterwards keeps a
            // second CloseUI call from popping again.
            if (this.GUIStack != null)
            {
                this.GUIStack.Pop();
                this.GUIStack = null;
            }

            this.AppSession = null;
            this.ServerClient = null;
            this.LanguageHelper = null;
        }

        public void RenderUI()
        {
            this.ShieldEvent = true;

            JArray jArray = this.Tag as JArray;
            // An empty or non-array Tag adds no controls, but the form is still pushed onto
            // GUIStack below.
            if (jArray != null && jArray.Count > 0)
            {
                this.contentFLP.SuspendLayout();

                foreach (JToken jToken in jArray)
                {
                    var _MBSVariableUpdatePageControl = AppSession.GetAppBean("MBSVariableUpdatePageControl");

                    MBSVariableUpdatePageControl MBSVariableUpdatePageControl = _MBSVariableUpdatePageControl.GetValue<MBSVariableUpdatePageControl>();
                    MBSVariableUpdatePageControl.Tag = jToken;
                    MBSVariableUpdatePageControl.RenderUI();

                    this.PageControlList.Add(MBSVariableUpdatePageControl);

                    this.contentFLP.Controls.Add(MBSVariableUpdatePageControl);
                }

                this.contentFLP.ResumeLayout(true);
            }

            this.ShieldEvent = false;

            // Pushed only after all controls exist, so the form is on the stack while it is shown.
            this.GUIStack.Push(this);
        }

        public MBSVariableListUpdatePageForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the validated variable tokens in control order, or null when there are no
        /// controls, when any control's CheckVariable returns null, or when a name repeats. For
        /// example, with names A, B, A the third control triggers the duplicate message for "A" and
        /// the method returns null.
        /// </summary>
        private JArray CheckVariableList()
        {
            JArray jArray = null;

            if (this.PageControlList == null) return null;

            if (this.PageControlList.Count < 1) return null;

            jArray = new JArray();

            var ErrorMessageTypeString = LanguageHelper.Translate("${MBS.MessageType.Error}");
            var NameRepeatString = LanguageHelper.Translate("${MBS.GUI.Variable.NameRepeat}");

            // Uses the default string comparer, so names that differ only in case count as
            // distinct.
            Dictionary<string, int> nameDictionary = new Dictionary<string, int>();
            foreach (MBSVariableUpdatePageControl MBSVariableUpdatePageControl in this.PageControlList)
            {
                JToken variableJToken = MBSVariableUpdatePageControl.CheckVariable();
                if (variableJToken == null)
                {
                    jArray.Clear();
                    jArray = null;

                    break;
                }

                var name = variableJToken.Value<string>("Name");
                if (nameDictionary.ContainsKey(name) == true)
                {
                    jArray.Clear();
                    jArray = null;

                    // The translated text is a format string, and the repeated name fills its
                    // first placeholder.
                    var message = string.Format(NameRepeatString, name);
                    MessageBox.Show(this, message, ErrorMessageTypeString, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                }
                else
                {
                    nameDictionary.Add(name, 1);
                }

                jArray.Add(variableJToken);
            }

            if (jArray != null && jArray.Count > 0)
            {
                return jArray;
            }
            else
            {
                return null;
            }
        }


        private void okBtn_Click(object sender, EventArgs e)
        {
            if (ShieldEvent == false)
            {
                ShieldEvent = true;
                if (this.PageControlList != null && this.PageControlList.Count > 0)
                {
                    var updateVariableListParam = CheckVariableList();
                    if (updateVariableListParam != null && updateVariableListParam.Count > 0)
                    {
                        log.Debug("调用远程任务模块修改MBS变量列表");
                        // The request runs off the UI thread, so the dialog does not freeze. Once
                        // Request() returns, after success or error, the close is marshalled back
                        // through Invoke, because the form may only be touched on its own thread.
                        Thread thread = new Thread(() =>
                        {
                            ServerClient.CreateRequest("/Actuator/MBS/UpdateVariableList", updateVariableListParam)
                            .Success(obj =>
                            {
                                log.Debug("远程任务模块成功修改MBS变量列表");
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "远程任务模块成功修改MBS变量列表");
                            })
                            .Request();

                            try
                            {
                                // The checks and the two empty catches cover the form being closed
                                // or disposed, for example by Cancel, while the request was still
                                // running.
                                if (!this.IsDisposed && this.IsHandleCreated)
                                {
                                    this.Invoke((MethodInvoker)delegate ()
                                    {
                                        this.Close();
                                    });
                                }
                            }
                            catch (ObjectDisposedException)
                            {
                            }
                            catch (InvalidOperationException)
                            {
                            }
                        });
                        thread.Start();
                        // Returning here skips the reset below, so the guard stays set while the
                        // save runs.
                        return;
                    }
                }

                // The flag is cleared only when no save was started; a running save keeps it set
                // until the form closes.
                ShieldEvent = false;
            }
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Closes without saving; FormClosing still runs CloseUI.
            this.Close();
        }

        private void MBSVariableListUpdatePageForm_Load(object sender, EventArgs e)
        {
            // Rendering happens on Load, so Tag must be set before the form is shown.
            this.RenderUI();
        }

        private void MBSVariableListUpdatePageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close path, including the one started by the save thread.
            this.CloseUI();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MBSVariableListUpdatePageForm));
            this.buttonPanel = new Panel();
            this.buttonTLP = new TableLayoutPanel();
            this.okBtn = new Button();
            this.cancelBtn = new Button();
            this.contentPanel = new Panel();
            this.contentTLP = new TableLayoutPanel();
            this.contentFLP = new FlowLayoutPanel();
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
            this.okBtn.Click += new EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new EventHandler(this.cancelBtn_Click);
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
            this.contentTLP.Controls.Add(this.contentFLP, 1, 0);
            this.contentTLP.Name = "contentTLP";
            // 
            // contentFLP
            // 
            resources.ApplyResources(this.contentFLP, "contentFLP");
            this.contentFLP.Name = "contentFLP";
            // 
            // MBSVariableListUpdatePageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.buttonPanel);
            this.Name = "MBSVariableListUpdatePageForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.MBSVariableListUpdatePageForm_FormClosing);
            this.Load += new EventHandler(this.MBSVariableListUpdatePageForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.contentTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
