/*
 * Declares one operation that deletes a list of positions identified by a string.
 */
namespace PelmeDor.P600.Service
{
    public interface IDataLinkCPUAPositionReleaser
    {
        void DeletePositionList(string param);
    }
}
