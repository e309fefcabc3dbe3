/*
 * Shows SIM card details taken from a JSON object stored in the control's Tag, putting them in
 * read-only text boxes. RenderUI reads Signal, Name, Type, ICCId and IMEI, and sends Name and Type
 * through ServerClient to be turned into display strings. When Tag holds no JSON, it clears every
 * box. CloseUI drops the client, so it belongs after the last render.
 */
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.App.Local;
using NLog;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;
namespace ValriNia.P500.GUI
{
    public class SIMInfoPanel : System.Windows.Forms.UserControl, IAppUI
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set from outside the class; RenderUI dereferences it whenever Name or Type is non-empty,
        /// so it must be assigned before then.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label signalLB;
        private System.Windows.Forms.TextBox signalTB;
        private System.Windows.Forms.Label operatorLB;
        private System.Windows.Forms.TextBox operatorTB;
        private System.Windows.Forms.Label simSignalTypeLB;
        private System.Windows.Forms.TextBox simSignalTypeTB;
        private System.Windows.Forms.Label iccIdLB;
        private System.Windows.Forms.TextBox iccIdTB;
        private System.Windows.Forms.Label imeiLB;
        private System.Windows.Forms.TextBox imeiTB;
        private System.Windows.Forms.Label signalUnitLB;

        public SIMInfoPanel()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            // A missing or non-JSON Tag makes this null and sends control to the clearing branch.
            JToken json = Tag as JToken;

            string signal, simName, simType, iccId, imei;

            if (json != null)
            {
                signal = json.Value<string>("Signal");

                simName = json.Value<string>("Name");
                simType = json.Value<string>("Type");

                iccId = json.Value<string>("ICCId");
                imei = json.Value<string>("IMEI");

                // An empty or absent Name skips the lookup and is shown as it came in the JSON.
                if (simName != null && simName.Length > 0)
                {
                    log.Debug("调用配置模块获取SIM卡名称");
                    // The Success callback overwrites the local simName with the returned string,
                    // or with null if the result is not a string.
                    ServerClient.CreateRequest("/SIM/GetName", simName).Success(nameObject =>
                    {
                        log.Debug("配置模块成功获取SIM卡名称");
                        simName = nameObject as string;
                    }).Error(ex =>
                    {
                        log.Error(ex, "配置模块未能成功获取SIM卡名称");
                    }).Request();
                }
                //SIM卡获取类型显示
                if (simType != null && simType.Length > 0)
                {
                    log.Debug("调用配置模块获取SIM卡类型");
                    ServerClient.CreateRequest("/SIM/GetSIMType", simType).Success(simTypeObject =>
                    {
                        log.Debug("配置模块成功获取SIM卡类型");
                        simType = simTypeObject as string;
                    }).Error(ex =>
                    {
                        log.Error(ex, "配置模块未能成功获取SIM卡类型");
                    }).Request();
                }


                // These copy whatever the locals hold now, so a callback that runs after this
                // point changes nothing on screen.
                signalTB.Text = signal;
                operatorTB.Text = simName;
                simSignalTypeTB.Text = simType;
                iccIdTB.Text = iccId;
                imeiTB.Text = imei;
            }
            else
            {
                signalTB.Text = "";
                operatorTB.Text = "";
                simSignalTypeTB.Text = "";
                iccIdTB.Text = "";
                imeiTB.Text = "";
            }
        }

        public void CloseUI()
        {
            // After this, RenderUI with a non-empty Name or Type throws a NullReferenceException.
            ServerClient = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The base call disposes the child controls held in Controls.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Position, size and label text come from the resource file through ApplyResources; only
        /// the read-only flags and the names are set in code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SIMInfoPanel));
            this.signalLB = new System.Windows.Forms.Label();
            this.signalTB = new System.Windows.Forms.TextBox();
            this.operatorLB = new System.Windows.Forms.Label();
            this.operatorTB = new System.Windows.Forms.TextBox();
            this.simSignalTypeLB = new System.Windows.Forms.Label();
            this.simSignalTypeTB = new System.Windows.Forms.TextBox();
            this.iccIdLB = new System.Windows.Forms.Label();
            this.iccIdTB = new System.Windows.Forms.TextBox();
            this.imeiLB = new System.Windows.Forms.Label();
            this.imeiTB = new System.Windows.Forms.TextBox();
            this.signalUnitLB = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // signalLB
            // 
            resources.ApplyResources(this.signalLB, "signalLB");
            this.signalLB.Name = "signalLB";
            // 
            // signalTB
            // 
            resources.ApplyResources(this.signalTB, "signalTB");
            this.signalTB.Name = "signalTB";
            this.signalTB.ReadOnly = true;
            // 
            // operatorLB
            // 
            resources.ApplyResources(this.operatorLB, "operatorLB");
            this.operatorLB.Name = "operatorLB";
            // 
            // operatorTB
            // 
            resources.ApplyResources(this.operatorTB, "operatorTB");
            this.operatorTB.Name = "operatorTB";
            this.operatorTB.ReadOnly = true;
            // 
            // simSignalTypeLB
            // 
            resources.ApplyResources(this.simSignalTypeLB, "simSignalTypeLB");
            this.simSignalTypeLB.Name = "simSignalTypeLB";
            // 
            // simSignalTypeTB
            // 
            resources.ApplyResources(this.simSignalTypeTB, "simSignalTypeTB");
            this.simSignalTypeTB.Name = "simSignalTypeTB";
            this.simSignalTypeTB.ReadOnly = true;
            // 
            // iccIdLB
            // 
            resources.ApplyResources(this.iccIdLB, "iccIdLB");
            this.iccIdLB.Name = "iccIdLB";
            // 
            // iccIdTB
            // 
            resources.ApplyResources(this.iccIdTB, "iccIdTB");
            this.iccIdTB.Name = "iccIdTB";
            this.iccIdTB.ReadOnly = true;
            // 
            // imeiLB
            // 
            resources.ApplyResources(this.imeiLB, "imeiLB");
            this.imeiLB.Name = "imeiLB";
            // 
            // imeiTB
            // 
            resources.ApplyResources(this.imeiTB, "imeiTB");
            this.imeiTB.Name = "imeiTB";
            this.imeiTB.ReadOnly = true;
            // 
            // signalUnitLB
            // 
            resources.ApplyResources(this.signalUnitLB, "signalUnitLB");
            this.signalUnitLB.Name = "signalUnitLB";
            // 
            // SIMInfoPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.signalUnitLB);
            this.Controls.Add(this.imeiTB);
            this.Controls.Add(this.iccIdTB);
            this.Controls.Add(this.simSignalTypeTB);
            this.Controls.Add(this.operatorTB);
            this.Controls.Add(this.signalTB);
            this.Controls.Add(this.imeiLB);
            this.Controls.Add(this.iccIdLB);
            this.Controls.Add(this.simSignalTypeLB);
            this.Controls.Add(this.operatorLB);
            this.Controls.Add(this.signalLB);
            this.Name = "SIMInfoPanel";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
