/*
 * Declares the same four group lookups as IMemoryGroupBusinessService, in a different order, as
 * its own type.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
    public interface IMemoryGroupService
    {
        JToken GetGroupByDataId(string param);
        JToken GetGroupByKey(JToken param);
        JArray GetGroupListByParentId(string param);
        JArray GetGroupListByDataId(string param);
    }
}
