using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace PelmeDor
{
    /// <summary>
    /// Holds the agents of the open project by configuration and resource name.
    /// </summary>
    public interface ITRAgentManager : IEnumerable<ITRAgent>, System.IDisposable
    {
        List<string> GetConfigurationList();

        List<string> GetResourceList(string param);

        void AddInstance(JToken param, ITRInstance instance);

        ITRInstance RemoveInstance(JToken param);

        ITRAgent RemoveAgent(JToken param);

        ITRInstance GetInstance(JToken param);

        ITRAgent GetAgent(JToken param);
    }
}
