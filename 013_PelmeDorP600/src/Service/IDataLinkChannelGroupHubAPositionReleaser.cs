/*
 * Declares deleting a position list named by a string parameter.
 */
namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupHubAPositionReleaser
    {
        void DeletePositionList(string param);
    }
}
