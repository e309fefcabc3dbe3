/*
 * A WinForms user control that carries only a tooltip and the argument page interfaces: its render
 * and close hooks do nothing and its GetArgument yields no argument. RenderUI and CloseUI are
 * virtual, so a derived control can give them real work.
 */
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    [System.ComponentModel.ToolboxItem(false)]
    public partial class BaseProfiNetArgumentPageControl : UserControl, IProfiNetArgumentPageControl, IAppUI, IAppUIRender, IAppUICloser
    {
        public BaseProfiNetArgumentPageControl() => InitializeComponent();

        #region IAppUI 成员

        /// <summary>
        /// 将用户界面进行初始化
        /// </summary>
        public virtual void RenderUI()
        {
        }

        /// <summary>
        /// 对用户界面进行释放，若InnerSystem拥有.Net Framwork的IDispose接口，可采用Dispose的方法
        /// </summary>
        public virtual void CloseUI()
        {
        }

        #endregion IAppUI 成员

        #region IArgumentEditor 成员

        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The interface's Tag maps straight onto the control's own Tag, so the host and the
        /// control share one stored object.
        /// </summary>
        object IProfiNetArgumentPageControl.Tag { get => Tag; set => Tag = value; }

        /// <summary>
        /// Always returns null, whatever Tag holds.
        /// </summary>
        public JToken GetArgument()
        {
            return null;
        }

        #endregion IArgumentEditor 成员
    }
}
