/*
 * Waiting form shown while the global variable table is refreshed. The constructor sets a
 * translated prompt while layout is suspended. The explicit ITTReporter.Task property reads and
 * writes the base form's Task, so task code that holds only an ITTReporter reference can attach
 * itself to this form.
 */
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.CALVOMEX.Actuator
{
    /// <summary>
    /// 刷新全局变量表的等待作业面板
    /// </summary>
    public class RefreshVariableListTaskRunPage : WaitingBoxForm, ILoggerGUI, ITTReporter
    {
        #region 构造器

        /// <summary>
        /// 初始化面板
        /// </summary>
        public RefreshVariableListTaskRunPage() : base()
        {
            //挂起布局
            base.SuspendLayout();

            //设置文本
            string prompt = TATKConfiguration.LanguageHelper.Translate("${Common.CALVOMEX.RefreshingGlobalVariableList}");
            base.Prompt = prompt;
            //恢复布局
            base.ResumeLayout(true);
        }

        #endregion
        #region 属性

        /// <summary>
        /// 作业
        /// </summary>
        object ITTReporter.Task
        {
            get
            {
                return base.Task;
            }
            set
            {
                base.Task = value;
            }
        }

        #endregion
    }
}
