/*
 * Declares a void deletion of a position list selected by a string parameter.
 */
namespace PelmeDor.Common.Service
{
    public interface IProfiNetSubModuleHubPositionReleaser
    {
        void DeletePositionList(string param);
    }
}
