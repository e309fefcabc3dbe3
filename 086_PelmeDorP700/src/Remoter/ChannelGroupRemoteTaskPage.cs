using TorvoLin.Common.TATK;

namespace PelmeDor.P700.Remoter
{
    /// <summary>
    /// Waiting dialog shown while channel groups are read from a device.
    /// </summary>
    public class ChannelGroupRemoteTaskPage : WaitTaskForm
    {
        public ChannelGroupRemoteTaskPage() : base()
        {
            this.SuspendLayout();
            this.Prompt = TATKConfiguration.LanguageHelper.Translate("${P700.Remote.ChannelGroup.Getting}");
            this.ResumeLayout(true);
        }
    }
}
