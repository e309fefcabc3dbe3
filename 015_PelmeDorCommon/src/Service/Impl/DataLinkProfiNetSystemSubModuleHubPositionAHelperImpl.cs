/*
 * Registers one sub-slot position with the position resource endpoint. The caller's fields are
 * copied, and a fixed category and a generated description are added to the copy before it is
 * posted. A failure is only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Text;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetSystemSubModuleHubPositionAHelper", Type = typeof(IDataLinkProfiNetSystemSubModuleHubPositionAHelper))]
    public class DataLinkProfiNetSystemSubModuleHubPositionAHelperImpl : IDataLinkProfiNetSystemSubModuleHubPositionAHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        public void AddPosition(JToken param)
        {
            log.Debug("添加PROFINET系统子模块位置...");

            // The description is a fixed prefix plus Name, e.g. Name "1" gives "ProfiNet System
            // Sub Module Position 1"; a null Name leaves only the prefix.
            string name = param.Value<string>("Name");
            StringBuilder descriptionBuilder = new StringBuilder("ProfiNet System Sub Module Position ");
            descriptionBuilder.Append(name);
            string description = descriptionBuilder.ToString();

            log.Debug("调用位置资源管理模块添加位置");
            // DeepClone keeps the caller's object unchanged. Other fields such as ParentId, Name
            // and OrderNumber pass through into the request as they are.
            JToken addResourceParam = param.DeepClone();
            // Category and Description overwrite any keys of the same name that came from the
            // caller.
            addResourceParam["Category"] = "ProfiNetSubSlot";
            addResourceParam["Description"] = description;
            ServerClient.CreateRequest("/Position/AddResource", addResourceParam)
                .Success(_ =>
                {
                    log.Debug("位置资源管理模块成功添加位置");
                })
                .Error(ex =>
                {
                    log.Error(ex, "位置资源管理模块未能成功添加位置");
                })
                .Request();

            log.Debug("添加完成");
        }
    }
}
