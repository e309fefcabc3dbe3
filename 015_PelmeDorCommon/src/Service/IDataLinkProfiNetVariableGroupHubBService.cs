/*
 * Declares one void operation that deletes hubs by parent id, passed as a string.
 */
namespace PelmeDor.Common.Service
{
    public interface IDataLinkProfiNetVariableGroupHubBService
    {
        void DeleteHubByParentId(string param);
    }
}
