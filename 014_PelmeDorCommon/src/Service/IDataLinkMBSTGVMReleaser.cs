/*
 * Declares one operation that deletes a group by a data id string.
 */
namespace PelmeDor.Common.Service
{
    public interface IDataLinkMBSTGVMReleaser
    {
        void DeleteGroupByDataId(string param);
    }
}
