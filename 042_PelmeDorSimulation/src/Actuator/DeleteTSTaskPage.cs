/*
 * Waiting-box form shown by the delete workflow; its prompt is the translation of a language key,
 * set once in the constructor.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.UI.Local;

using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Simulation.Actuator {
	/// <summary>
	/// 删除模拟器页面
	/// </summary>
	public class DeleteTSTaskPage : WaitingBoxForm {

		public DeleteTSTaskPage() {
			SuspendLayout();

			string prompt = TATKConfiguration.LanguageHelper.Translate("${Simulator.Actuator.Delete}");
			Prompt = prompt;

			ResumeLayout(true);
		}
	}
}
