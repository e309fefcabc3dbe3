/*
 * Declares read access to global variables: fetch a list selected by a string argument, or fetch
 * one variable from a JSON query.
 */
using Newtonsoft.Json.Linq;
using System.Runtime.Remoting.Messaging;

namespace PelmeDor.Common.CALVOMEX.Service
{
    public interface IDataLinkCALVOMEXGlobalVariable4Service
    {
        JArray GetVariableList(string param);

        JToken GetVariable(JToken param);
    }
}
