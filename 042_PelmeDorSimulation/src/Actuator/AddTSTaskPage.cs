/*
 * Waiting-box form shown by the add workflow; its prompt text is the translation of a language
 * key, set once in the constructor.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.UI.Local;

using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Simulation.Actuator {
	/// <summary>
	/// 添加模拟器页面
	/// </summary>
	public class AddTSTaskPage : WaitingBoxForm {

		public AddTSTaskPage() {
			SuspendLayout();

			string prompt = TATKConfiguration.LanguageHelper.Translate("${Simulator.Actuator.Add}");
			Prompt = prompt;

			ResumeLayout(true);
		}
	}
}
