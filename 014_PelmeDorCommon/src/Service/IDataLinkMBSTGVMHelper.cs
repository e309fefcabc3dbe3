/*
 * Declares one operation that adds a group from a single string parameter.
 */
namespace PelmeDor.Common.Service
{
    public interface IDataLinkMBSTGVMHelper
    {
        void AddGroup(string param);
    }
}
