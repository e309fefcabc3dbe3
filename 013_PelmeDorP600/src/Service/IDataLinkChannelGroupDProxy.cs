/*
 * Declares deleting a group list named by a string parameter.
 */
namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupDProxy
    {
        void DeleteGroupList(string param);
    }
}
