/*
 * Has the same void DeleteVariable(JToken) shape as the D interface, declared separately.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSystemVariableEService
    {
        void DeleteVariable(JToken param);
    }
}
