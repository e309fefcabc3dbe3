/*
 * Declares one operation that adds an MBS from a parameter token and an MBS token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkMBSBService
    {
        void AddMBS(JToken addMBSParam, JToken mbsJToken);
    }
}
