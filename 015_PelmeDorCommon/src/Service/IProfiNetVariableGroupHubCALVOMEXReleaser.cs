/*
 * Declares a void group deletion selected by a string parameter.
 */
namespace PelmeDor.Common.Service
{
    public interface IProfiNetVariableGroupHubCALVOMEXReleaser
    {
        void DeleteGroup(string param);
    }
}
