/*
 * Declares a group list lookup by string whose signature matches the business contract.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetArgumentGroupBService
    {
        JArray GetGroupList(string param);
    }
}
