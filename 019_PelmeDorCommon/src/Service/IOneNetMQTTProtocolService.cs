/*
 * Contract for adding, updating, deleting and reading protocol records. Delete and read each come
 * in a by-id form and a by-parent-id form.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IOneNetMQTTProtocolService
    {
        string AddProtocol(JToken param);
        void UpdateProtocol(JToken param);
        void DeleteProtocol(string param);
        void DeleteProtocolByParentId(string param);

        JToken GetProtocol(string param);
        JToken GetProtocolByParentId(string param);
    }
}
