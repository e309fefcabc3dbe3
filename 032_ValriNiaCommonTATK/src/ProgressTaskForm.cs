using System;

namespace ValriNia.Common.TATK
{
    /// <summary>
    /// TorvoLin.Common.TATK's progress form for this toolkit's tasks: its Cancel button cancels an <see cref="ITTInstance"/>
    /// of ValriNia.Common.TATK (the base form's button knows only TorvoLin.Common.TATK's tasks).
    /// </summary>
    public class ProgressTaskForm : TorvoLin.Common.TATK.ProgressTaskForm
    {
        protected override void cancelBtn_Click(object sender, EventArgs e)
        {
            // The task is cancelled only when OnCancel agrees to it.
            if (this.Task is ITTInstance ttinst && this.OnCancel(this.Task))
                ttinst.Cancel();
        }
    }
}
