/*
 * Declares one update operation that takes its MBS data as a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationMBSBusinessService
    {
        void UpdateMBS(JToken param);
    }
}
