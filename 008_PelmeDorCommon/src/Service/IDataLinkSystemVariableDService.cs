/*
 * Declares a single void DeleteVariable that takes its input as a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSystemVariableDService
    {
        void DeleteVariable(JToken param);

    }
}
