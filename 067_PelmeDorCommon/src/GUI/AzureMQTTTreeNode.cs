/*
 * Tree node for an Azure MQTT entry that opens the edit dialog for its MQTT data. Its label comes
 * from a translated resource key. A double-click and the inherited edit action both call
 * ShowEditMQTT, which passes the node's Tag to the dialog.
 */
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;
using PelmeDor;
using PelmeDor.Common;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    ///     微软MQTT树节点
    /// </summary>
    [AppUI(Name = "AzureMQTTTreeNode", Type = typeof(AzureMQTTTreeNode))]
    public class AzureMQTTTreeNode : DefaultMQTTTreeNode
    {
        /// <summary>
        ///     构造方法
        /// </summary>
        public AzureMQTTTreeNode()
        {
            String mqttName = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${MQTT.Azure.GUI.Name}");

            // 该节点的属性
            ExpandImageKey = "AzureMQTT";
            // Like ExpandImageKey above, every image key uses the same value, so the icon stays
            // the same whether the node is expanded, collapsed or selected.
            CollapseImageKey = "AzureMQTT";
            ImageKey = "AzureMQTT";
            SelectedImageKey = "AzureMQTT";
            Name = "AzureMQTTNode";

            Text = mqttName;
        }

        #region AbQuicClickActionImpl 成员
        /// <summary>
        ///     双击事件
        /// </summary>
        public override void OnDoubleClick()
        {
            ShowEditMQTT();
        }
        #endregion

        #region DefaultMQTTTreeNode 成员
        /// <summary>
        ///     编辑微软MQTT
        /// </summary>
        protected override void OnEditMQTT()
        {
            ShowEditMQTT();
        }

        /// <summary>
        ///     显示编辑微软MQTT界面
        /// </summary>
        private void ShowEditMQTT()
        {
            JToken mqtt = Tag as JToken;

            if (mqtt == null)
            {
                return;
            }

            // The dialog instance comes from the app session's bean registry and is shown modally,
            // with the top of GUIStack as its owner; nothing opens if Tag holds no JToken.
            UpdateAzureMQTTProtocolPageForm updateAzureMQTTProtocolPageForm = AppSession.GetAppBean("UpdateAzureMQTTProtocolPageForm").GetValue<UpdateAzureMQTTProtocolPageForm>();
            updateAzureMQTTProtocolPageForm.Tag = mqtt;
            updateAzureMQTTProtocolPageForm.ShowDialog(GUIStack.Peek());
        }
        #endregion
    }
}
