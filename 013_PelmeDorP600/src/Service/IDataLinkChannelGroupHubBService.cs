/*
 * Declares deleting hubs by a parent id given as a string.
 */
namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupHubBService
    {
        void DeleteHubByParentId(string param);
    }
}
