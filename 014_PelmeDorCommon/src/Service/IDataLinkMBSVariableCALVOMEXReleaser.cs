/*
 * Declares one operation that deletes a variable by a data id string.
 */
namespace PelmeDor.Common.Service
{
    public interface IDataLinkMBSVariableCALVOMEXReleaser
    {
        void DeleteVariableByDataId(string param);
    }
}
