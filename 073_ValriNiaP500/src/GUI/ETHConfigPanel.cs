/*
 * Edits one board's network settings, held as a JSON token in Tag. RenderUI fills five boxes from
 * the token. Edits in the IP, mask and gateway boxes are reported to the topmost form on the GUI
 * stack. Check copies those three boxes back into the same token in place. Name and MAC are only
 * shown and are never written back. ShieldEvent keeps the loading step from counting as an edit,
 * and ReadOnly switches only the three editable boxes.
 */
using System;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using System.Windows.Forms;
using NLog;
using Newtonsoft.Json;
using System.ComponentModel;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.GUI
{
    /// <summary>
    /// 底层板卡网络配置面板
    /// </summary>
    public partial class ETHConfigPanel : UserControl, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        private bool ShieldEvent = false;

        /// <summary>
        /// Backing value for ReadOnly. It holds only what was last assigned and is not read back
        /// from the boxes.
        /// </summary>
        private bool __ReadOnly = false;

        public ETHConfigPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hidden from the designer and not serialized, so it is set only from code at run time. It
        /// changes the three IP boxes and leaves name and MAC read-only, as the designer made them.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly
        {
            get
            {
                return __ReadOnly;
            }
            set
            {
                __ReadOnly = value;
                ipAddressTB.ReadOnly = __ReadOnly;
                maskAddressTB.ReadOnly = __ReadOnly;
                gatewayTB.ReadOnly = __ReadOnly;
            }
        }

        public void RenderUI()
        {
            // Set first so that the five Text assignments below do not report edits to the form.
            ShieldEvent = true;

            JToken ethConfig = this.Tag as JToken;
            if (ethConfig != null)
            {
                string name = ethConfig.Value<string>("Name");
                string ipAddress = ethConfig.Value<string>("IPAddress");
                string subnetMask = ethConfig.Value<string>("SubnetMask");
                string gateway = ethConfig.Value<string>("Gateway");
                string macAddress = ethConfig.Value<string>("MACAddress");

                nameTB.Text = name;
                ipAddressTB.Text = ipAddress;
                maskAddressTB.Text = subnetMask;
                gatewayTB.Text = gateway;
                macAddressTB.Text = macAddress;
            }
            else
            {
                nameTB.Text = "";
                ipAddressTB.Text = "";
                maskAddressTB.Text = "";
                gatewayTB.Text = "";
                macAddressTB.Text = "";
            }

            ShieldEvent = false;
        }

        /// <summary>
        /// 必须实现的方法
        /// </summary>
        public void CloseUI()
        {
            GUIStack = null;
        }

        /// <summary>
        /// The local named gateway holds the mask box's text and is stored under SubnetMask. The
        /// local named submask holds the gateway box's text and goes to Gateway. Text is stored as
        /// typed, with no format check, and nothing happens when Tag holds no token.
        /// </summary>
        public void Check()
        {
            string ipAddress = ipAddressTB.Text;
            string gateway = maskAddressTB.Text;
            string submask = gatewayTB.Text;

            JToken ethConfig = this.Tag as JToken;
            if (ethConfig != null)
            {
                ethConfig["IPAddress"] = ipAddress;
                ethConfig["SubnetMask"] = gateway;
                ethConfig["Gateway"] = submask;
            }
        }

        /// <summary>
        /// Needs GUIStack to be set and its top item to be a Form, because the cast throws
        /// otherwise. Raising ShieldEvent first stops any text change made during OnChanged from
        /// re-entering.
        /// </summary>
        private void ipAddressTB_TextChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                // Peek takes the topmost form on the GUI stack. Forms that do not implement
                // ISytavikEditingForm are ignored.
                Form activeForm = (Form)GUIStack.Peek();
                ISytavikEditingForm editingForm = activeForm as ISytavikEditingForm;
                if (editingForm != null)
                {
                    editingForm.OnChanged();
                }
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Reports mask edits the same way the IP box handler does.
        /// </summary>
        private void maskAddressTB_TextChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                Form activeForm = (Form)GUIStack.Peek();
                ISytavikEditingForm editingForm = activeForm as ISytavikEditingForm;
                if (editingForm != null)
                {
                    editingForm.OnChanged();
                }
                ShieldEvent = false;
            }
        }

        private void gatewayTB_TextChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                Form activeForm = (Form)GUIStack.Peek();
                ISytavikEditingForm editingForm = activeForm as ISytavikEditingForm;
                if (editingForm != null)
                {
                    editingForm.OnChanged();
                }
                ShieldEvent = false;
            }
        }

    }
}
