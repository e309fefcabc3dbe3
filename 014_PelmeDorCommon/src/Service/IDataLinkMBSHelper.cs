/*
 * Declares one lookup that returns an MBS as a JToken for a string key.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkMBSHelper
    {
        JToken GetMBS(string param);
    }
}
