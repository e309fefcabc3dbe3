/*
 * Gives the time-sync toolbar button its placement: parent TMFSeparator, name TNTPButton, order
 * number 1. The button's click handler, in the designer part, disables the button for the 5000 ms
 * timer interval and reads the selected scan type and interface. It then posts
 * /Actuator/SynchronizationTime on a worker thread, with the devices listed in any existing list
 * view.
 */
using System;
using System.Runtime.ConstrainedExecution;

namespace ValriNia.Instance.GUI
{
    [Mimevan.Tools.App.Local.AppSingleton]
    [Mimevan.Tools.UI.Local.AppUI(Name = "TNTPButton", Type = typeof(ValriNia.Instance.GUI.TNTPButton))]
    public partial class TNTPButton : System.Windows.Forms.ToolStripButton, Mimevan.Tools.UI.Local.IAppUIRender, ValriNia.ITTSI
    {
        /// <summary>
        /// 获取父工具
        /// </summary>
        public string TParentName
        {
            get
            {
                return "TMFSeparator";
            }
        }

        /// <summary>
        /// 获取工具名称
        /// </summary>
        public string TName
        {
            get
            {
                return "TNTPButton";
            }
        }

        /// <summary>
        /// 获取工具顺序编号
        /// </summary>
        public int TOrderNumber
        {
            get
            {
                return 1;
            }
        }

        public void RenderUI()
        {
            
        }

        public void CloseUI()
        {
            // Only the server client reference is released here; AppSession stays assigned.
            ServerClient = null;
        }
    }
}
