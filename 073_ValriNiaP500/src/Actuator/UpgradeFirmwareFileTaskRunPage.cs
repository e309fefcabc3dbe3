/*
 * Waiting dialog shown while an upgrade file is analyzed; it sets its prompt at construction from
 * the translated language key, fetched through the app's LanguageHelper service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.IO.INI;
using Newtonsoft.Json.Linq;
using NLog;
using System.Windows.Forms;
using ValriNia.Common.TATK;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;

namespace ValriNia.P500.Actuator
{
    public class UpgradeFirmwareFileTaskRunPage : WaitingBoxForm, ITTUI
    {
        /// <summary>
        /// Explicit implementation, so a task assigned through ITTUI is stored on the base form's
        /// Task.
        /// </summary>
        object ITTUI.Task
        {
            get => base.Task;
            set => base.Task = value;
        }
        public UpgradeFirmwareFileTaskRunPage()
        {
            SuspendLayout();

            string prompt = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.Firmware.Upgrade.AnalyzingFile}");
            base.Prompt = prompt;

            ResumeLayout();
        }


    }
}
