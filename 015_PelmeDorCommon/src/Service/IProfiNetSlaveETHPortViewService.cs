/*
 * Declares a lookup that fetches a port token by a parent id string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetSlaveETHPortViewService
    {
        JToken GetPortByParentId(string param);
    }
}
