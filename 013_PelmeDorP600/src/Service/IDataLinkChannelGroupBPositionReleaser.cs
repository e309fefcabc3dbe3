/*
 * Declares freeing a position identified by a string parameter.
 */
namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupBPositionReleaser
    {
        void FreePosition(string param);
    }
}
