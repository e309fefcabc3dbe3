/*
 * Defines the three waiting box windows that the export, import and analyse actuator tasks create
 * through their UI workers. The classes differ only in the language key that each translates into
 * its prompt. Each sets the prompt between SuspendLayout and ResumeLayout, so the layout is
 * recalculated once after the text changes.
 */
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 导出变量异步任务GUI
    /// </summary>
    public class ExportModBusVariableAyncTaskPage : WaitingBoxForm
    {
        #region Constructor

        /// <summary>
        /// 创建导出变量异步任务GUI
        /// </summary>
        public ExportModBusVariableAyncTaskPage()
        {
            // Suspends layout so that setting the prompt does not cause a relayout before
            // ResumeLayout(true) below.
            SuspendLayout();

            //获得并设置提示信息
            string prompt = TATKConfiguration.LanguageHelper
                                             .Translate("${ModBus.Actuator.ExportVariableList}");
            // The translated text becomes the message shown while the export task runs.
            this.Prompt = prompt;

            // Passing true applies the pending layout at once.
            ResumeLayout(true);
        }

        #endregion    //Constructor
    }

    /// <summary>
    /// 导入变量异步任务GUI
    /// </summary>
    public class ImportModBusVariableAyncTaskPage : WaitingBoxForm
    {
        #region Constructor

        /// <summary>
        /// 创建导入变量异步任务GUI
        /// </summary>
        public ImportModBusVariableAyncTaskPage()
        {
            SuspendLayout();

            //获得并设置提示信息
            string prompt = TATKConfiguration.LanguageHelper
                                             .Translate("${ModBus.Actuator.ImportVariableList}");
            // The translated text becomes the message shown while the import task runs.
            this.Prompt = prompt;

            ResumeLayout(true);
        }

        #endregion    //Constructor
    }

    /// <summary>
    /// 分析将要添加的变量异步任务GUI
    /// </summary>
    public class AnalyseAddModBusVariableAyncTaskPage : WaitingBoxForm
    {
        #region Constructor

        /// <summary>
        /// 创建分析将要添加的变量异步任务GUI
        /// </summary>
        public AnalyseAddModBusVariableAyncTaskPage()
        {
            SuspendLayout();

            //获得并设置提示信息
            string prompt = TATKConfiguration.LanguageHelper
                                             .Translate("${ModBus.Actuator.AnalyseAddModBusVariableList}");
            // The translated text becomes the message shown while the analysis of added variables
            // runs.
            this.Prompt = prompt;

            // Passing true applies the pending layout at once.
            ResumeLayout(true);
        }

        #endregion    //Constructor
    }
}
