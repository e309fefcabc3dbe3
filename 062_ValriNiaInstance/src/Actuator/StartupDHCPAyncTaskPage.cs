/*
 * A waiting box that shows the translated "starting DHCP" prompt. Its explicit ITTReporter.Task
 * property forwards both get and set to the base WaitingBoxForm Task, so reporter callers and the
 * form share one task object.
 */
using System.Threading.Tasks;

namespace ValriNia.Instance.Actuator
{
    public class StartupDHCPAyncTaskPage : TorvoLin.Common.TATK.WaitingBoxForm, TorvoLin.Common.TATK.ITTUI
    {
        public StartupDHCPAyncTaskPage()
        {
            SuspendLayout();
            Prompt = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${Instance.DHCP.StartingDHCP}");
            ResumeLayout(false);
        }

        object TorvoLin.Common.TATK.ITTReporter.Task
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
    }
}
