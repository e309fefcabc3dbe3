/*
 * Declares clearing a group identified by a string parameter.
 */
namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupDMemoryReleaser
    {
        void ClearGroup(string param);
    }
}
