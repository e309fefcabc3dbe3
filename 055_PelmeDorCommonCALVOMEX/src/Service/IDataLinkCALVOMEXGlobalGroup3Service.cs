/*
 * Declares the group writes behind the "/CALVOMEX" group controller. Data-id operations take
 * strings, and add and update take JTokens.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    public interface IDataLinkCALVOMEXGlobalGroup3Service
    {
        void AddGroup(JToken param);

        void UpdateGroup(JToken param);

        void DeleteGroupByDataId(string param);

        void ClearGroupByDataId(string param);

        void DeleteGroupList();
    }
}
