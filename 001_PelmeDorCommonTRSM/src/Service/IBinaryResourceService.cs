/*
 * IBinaryResourceService bundles all five operations the controller forwards to, and the smaller
 * interfaces each repeat one of its signatures, so one class could satisfy several of them with
 * the same methods.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{

    public interface IBinaryResourceService
    {
        string AddResource(JToken param);

        void DeleteResource(string param);

        JArray GetResourceList(string param);

        JToken GetResourceByParentId(string param);

        /// <summary>
        /// This is the only read that takes a JToken instead of a string, so the key can be any
        /// JSON value.
        /// </summary>
        JToken GetResourceByKey(JToken param);
    }

    public interface IBinaryResourceBCService
    {
        JArray GetResourceList(string param);
    }

    public interface IBinaryResourceCCService
    {
        JToken GetResourceByParentId(string param);
    }

    public interface IBinaryResourceCCBusinessService
    {
        JToken GetResourceByParentId(string param);
    }

    public interface IBinaryResourceBDService
    {
        JToken GetResourceByParentId(string param);
    }

    public interface IBinaryResourceBEService
    {
        JToken GetResourceByKey(JToken param);
    }

    public interface IBinaryResourceCDService
    {
        JToken GetResourceByKey(JToken param);
    }
    public interface IBinaryResourceCDBusinessService
    {
        JToken GetResourceByKey(JToken param);
    }
}
