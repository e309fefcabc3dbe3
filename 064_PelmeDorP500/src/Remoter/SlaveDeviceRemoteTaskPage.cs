/*
 * A wait-task form that, when constructed, sets its prompt to the translated getting-slave-device
 * text with layout suspended, then calls ResumeLayout(true) so pending layout is performed at
 * once.
 */
using System.Drawing;
using System.Windows.Forms;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TorvoLin.Common.TATK;

namespace PelmeDor.P500.Remoter
{
    public class SlaveDeviceRemoteTaskPage : WaitTaskForm
    {
        public SlaveDeviceRemoteTaskPage() : base()
        {
            this.SuspendLayout();

            /***
             初始化提示语句
             **/
            string prompt = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${P500.Remote.Slave.GettingSlaveDevice}");
            this.Prompt = prompt;

            this.ResumeLayout(true);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SlaveDeviceRemoteTaskPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.ClientSize = new System.Drawing.Size(400, 156);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "SlaveDeviceRemoteTaskPage";
            this.ResumeLayout(false);

        }
    }
}
