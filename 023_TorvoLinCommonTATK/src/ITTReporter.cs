/*
 * Contract for a reporter that holds a settable reference to its task object.
 */
namespace TorvoLin.Common.TATK
{
    public interface ITTReporter
    {
        object Task { get; set; }
    }
}
