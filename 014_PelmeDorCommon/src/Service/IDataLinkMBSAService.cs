/*
 * Declares one operation that deletes MBS entries by a parent id string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkMBSAService
    {
        void DeleteMBSByParentId(string param);
    }
}
