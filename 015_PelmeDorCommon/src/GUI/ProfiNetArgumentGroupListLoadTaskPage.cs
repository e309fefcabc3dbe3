/*
 * A waiting box for loading the PROFINET argument group list. Its constructor sets Prompt to the
 * translated text between SuspendLayout and ResumeLayout(true), so the box is laid out once with
 * the new text.
 */
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.GUI
{
    public class ProfiNetArgumentGroupListLoadTaskPage : WaitingBoxForm
    {

        /// <summary>
        /// 构造函数
        /// </summary>
        public ProfiNetArgumentGroupListLoadTaskPage()
        {
            string prompt = TATKConfiguration.LanguageHelper.Translate("${ProfiNet.GUI.Argument.GetGroupList}");
            SuspendLayout();
            Prompt = prompt;
            ResumeLayout(true);
        }
    }
}
