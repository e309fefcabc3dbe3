/*
 * Contract for an object that exposes a settable, untyped data source for binding.
 */
namespace TorvoLin.Common.TATK
{
    public interface ITTDataBind
    {
        object DataSource { get; set; }
    }
}
