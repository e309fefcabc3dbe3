/*
 * Declares one void update that takes its whole input as a single JToken.
 */
using Newtonsoft.Json.Linq;


namespace PelmeDor.Common.Service
{
    public interface IDataLinkSytavikMQTTVariableObserverService
    {
        
        void UpdateVariable(JToken param);
        
    }
}
