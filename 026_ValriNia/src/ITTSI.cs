/*
 * Exposes a read-only parent name, a name and an integer order number.
 */
namespace ValriNia
{
    public interface ITTSI
    {
        string TParentName { get; }
        string TName { get; }
        int TOrderNumber { get; }
    }
}
