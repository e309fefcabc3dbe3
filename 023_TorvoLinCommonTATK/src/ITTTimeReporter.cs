/*
 * Contract for receiving time notifications, passed as an integer value.
 */
namespace TorvoLin.Common.TATK
{
    public interface ITTTimeReporter
    {
        void OnTime(int time);
    }
}
