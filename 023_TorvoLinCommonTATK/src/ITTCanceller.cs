/*
 * Contract for an object that decides whether a given task may be cancelled.
 */
namespace TorvoLin.Common.TATK
{
    public interface ITTCanceller
    {
        bool OnCancel(object task);
    }
}
