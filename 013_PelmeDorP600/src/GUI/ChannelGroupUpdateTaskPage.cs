/*
 * Sets the inherited WaitingBoxForm prompt to the translated update-group text between
 * SuspendLayout and ResumeLayout, so the form's layout is recalculated once, after the prompt has
 * changed.
 */
using Mimevan.Tools.App.Local;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.P600.GUI
{
    [ToolboxItem(false)]
    public class ChannelGroupUpdateTaskPage : WaitingBoxForm
    {
        public ChannelGroupUpdateTaskPage() : base()
        {
            this.SuspendLayout();

            string prompt = TATKConfiguration.LanguageHelper.Translate("${P600.Channel.GUI.Actuator.UpdateGroup}");

            base.Prompt = prompt;
            
            this.ResumeLayout(true);
        }

        

    }
}
