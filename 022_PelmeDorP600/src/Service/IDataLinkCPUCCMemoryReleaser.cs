/*
 * Declares one operation that deletes a pointer list identified by a string.
 */
namespace PelmeDor.P600.Service
{
    public interface IDataLinkCPUCCMemoryReleaser
    {
        void DeletePointerList(string param);
    }
}
