/*
 * Operations behind the /Resource/Extend controller for adding, updating, deleting and reading
 * resource extension info, and for setting a hardware version.
 */
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Service
{
    public interface IResourceInfoExtendService
    {
        string AddInfo(JToken param);
        void UpdateInfo(JToken param);
        void DeleteInfo(string param);
        void UpdateHardwareVersion(JToken param);
        JToken GetInfo();
    }
}
