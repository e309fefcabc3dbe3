/*
 * Declares alias lookups: a parameterless JArray, a JArray for a string argument, and a string
 * prefix returned for an alias string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ISiemensPLCAddressPrefixAlias
    {
        JArray GetAllAliasList();
        JArray GetAliasList(string param);
        string GetAddressPrefixByAlias(string param);
    }
}
