/*
 * Declares reading an MBS as a JToken, either by its own key or by a parent id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IMBSViewService
    {
        JToken GetMBS(string param);

        JToken GetMBSByParentId(string param);
    }
}
