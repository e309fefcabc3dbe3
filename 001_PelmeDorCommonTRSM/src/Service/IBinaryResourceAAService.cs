/*
 * Four single-method interfaces for adding resources: one takes an id and a JSON array, one
 * returns a string, and two return nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{

    public interface IBinaryResourceAAService
    {
        void AddResource(string resourceId, JArray jarray);
    }

    public interface IBinaryResourceBAService
    {
        string AddResource(JToken param);
    }

    public interface IBinaryResourceCAService
    {
        void AddResource(JToken param);
    }

    public interface IBinaryResourceCABusinessService
    {
        void AddResource(JToken param);
    }
}
