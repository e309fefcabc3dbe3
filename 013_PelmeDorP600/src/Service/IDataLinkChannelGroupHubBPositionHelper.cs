/*
 * Declares adding a position list named by a string parameter.
 */
namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupHubBPositionHelper
    {
        void AddPositionList(string param);
    }
}
