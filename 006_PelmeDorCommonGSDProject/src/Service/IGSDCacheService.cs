/*
 * Declares storing a buffer from a JToken, then reading or deleting it by a string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDCacheService
    {
        void AddBuffer(JToken param);
        void DeleteBuffer(string param);
        JToken GetBuffer(string param);
    }
}
