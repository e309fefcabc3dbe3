/*
 * Declares one operation that deletes a group identified by a string.
 */
namespace PelmeDor.P600.Service
{
    public interface IDataLinkCPUCBMemoryReleaser
    {
        void DeleteGroup(string param);
    }
}
