/*
 * Adapts three task-page bases to ITTUI by forwarding each interface member to the base member
 * with the same role, so task workers can drive any of them alike.
 */
using ValriNia.Common.TATK;

namespace ValriNia.P500
{
    // The task pages' bases (TorvoLin.Common.TATK's WaitingBoxForm, ValriNia.Common.TATK's WaitTaskForm and
    // ProgressTaskForm) with the members of ValriNia.Common.TATK's ITTUI, whose task workers (TTUIWorkerImpl,
    // TTTimeoutCheckWorkerImpl) drive these pages.

    public class WaitingBoxForm : TorvoLin.Common.TATK.WaitingBoxForm, ITTUI
    {
        /// <summary>
        /// CanCancle holds no state of its own; reads and writes go straight to the base's
        /// CanCancel.
        /// </summary>
        public bool CanCancle { get => CanCancel; set => CanCancel = value; }
        /// <summary>
        /// The explicit ITTUI members only forward to the base members of the same name; the other
        /// two classes repeat the same four forwards.
        /// </summary>
        object ITTUI.Task { get => Task; set => Task = value; }
        void ITTUI.OnTimeout(object param) => OnTimeout(param);
        void ITTUI.OnError(object param) => OnError(param);
    }

    public class WaitTaskForm : ValriNia.Common.TATK.WaitTaskForm, ITTUI
    {
        public bool CanCancle { get => CanCancel; set => CanCancel = value; }
        object ITTUI.Task { get => Task; set => Task = value; }
        void ITTUI.OnTimeout(object param) => OnTimeout(param);
        void ITTUI.OnError(object param) => OnError(param);
    }

    public class ProgressTaskForm : ValriNia.Common.TATK.ProgressTaskForm, ITTUI
    {
        public bool CanCancle { get => CanCancel; set => CanCancel = value; }
        object ITTUI.Task { get => Task; set => Task = value; }
        void ITTUI.OnTimeout(object param) => OnTimeout(param);
        void ITTUI.OnError(object param) => OnError(param);
    }
}
