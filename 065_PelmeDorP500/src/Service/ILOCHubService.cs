/*
 * Hub operations: add returns a string, update takes JSON, and delete or get works by hub id or by
 * parent id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ILOCHubService
    {
        string AddHub(JToken param);
        void UpdateHub(JToken param);
        void DeleteHub(string param);
        void DeleteHubByParentId(string param);
        JToken GetHub(string param);
        JToken GetHubByParentId(string param);
    }
}
