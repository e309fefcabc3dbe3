/*
 * Declares deleting the variables that are given together as a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkMBSVariableJService
    {
        void DeleteVariableList(JArray param);
    }
}
