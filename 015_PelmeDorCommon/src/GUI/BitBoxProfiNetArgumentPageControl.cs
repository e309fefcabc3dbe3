/*
 * Shows one on/off argument described by a JSON token stored in Tag. RenderUI fills the label,
 * tooltip and check box from that token, and GetArgument turns the check state back into a JSON
 * result. Tag must be set before either call, and both return early when it is not a JToken.
 */
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    [System.ComponentModel.ToolboxItem(false)]
    [AppUI(Name = "BitBoxProfiNetArgumentPageControl", Type = typeof(BitBoxProfiNetArgumentPageControl))]
    public partial class BitBoxProfiNetArgumentPageControl : UserControl, IProfiNetArgumentPageControl, IAppUI, IAppUIRender, IAppUICloser
    {
        public BitBoxProfiNetArgumentPageControl() => InitializeComponent();

        #region IAppUI 成员

        /// <summary>
        /// 将用户界面进行初始化
        /// </summary>
        public void RenderUI()
        {
            JToken jTag = Tag as JToken;
            if (jTag == null) return;

            string name = jTag.Value<string>("Name");
            if (string.IsNullOrEmpty(name)) name = "Argument";
            nameLB.Text = name;

            JToken jValueItem = jTag["ValueItem"];
            if (jValueItem is not null)
            {
                string help = jValueItem.Value<string>("Help");
                if (!string.IsNullOrEmpty(help))
                {
                    toolTip.SetToolTip(nameLB, help);
                }
            }

            // Only the exact string "1" checks the box; null, empty, "0", "true" or any other text
            // leaves it unchecked.
            string value = jTag.Value<string>("Value");
            if (string.IsNullOrEmpty(value))
            {
                checkBox.Checked = false;
            }
            else if (value == "1")
            {
                checkBox.Checked = true;
            }
            else
            {
                checkBox.Checked = false;
            }

            // A missing Changeable key reads as false, so the box is disabled unless the token
            // says it may change.
            bool changeable = jTag.Value<bool>("Changeable");
            if (changeable) return;
            checkBox.Enabled = false;
        }

        /// <summary>
        /// 对用户界面进行释放，若InnerSystem拥有.Net Framwork的IDispose接口，可采用Dispose的方法
        /// </summary>
        public void CloseUI()
        {
        }

        #endregion IAppUI 成员

        #region IArgumentEditor 成员

        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        object IProfiNetArgumentPageControl.Tag { get => Tag; set => Tag = value; }

        /// <summary>
        /// Returns null when Tag is not a JToken or the argument is read-only, so read-only
        /// arguments add nothing to the result. Otherwise Check is always true, because a check box
        /// cannot hold an invalid value.
        /// </summary>
        public JToken GetArgument()
        {
            JToken resultJT = null;
            JToken jTag = Tag as JToken;
            if (jTag == null) return null;
            bool changeable = jTag.Value<bool>("Changeable");
            if (!changeable) return null;

            string id = jTag.Value<string>("Id");
            bool value = checkBox.Checked;
            // Checked gives Value "1" and unchecked gives "0", the same encoding RenderUI reads.
            string tValue = "0";
            if (value) tValue = "1";

            resultJT = new JObject();
            resultJT["Check"] = true;
            resultJT["ArgumentId"] = id;
            resultJT["Value"] = tValue;
            return resultJT;
        }

        #endregion IArgumentEditor 成员
    }
}
