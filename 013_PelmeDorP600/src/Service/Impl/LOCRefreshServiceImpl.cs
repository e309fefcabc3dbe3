/*
 * Applies controller name and description changes through the LOC refresh mapper. A controller is
 * addressed either by its own id or by its parent module id.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.P600.Dao;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "LOCRefreshService", Type = typeof(ILOCRefreshService))]
    public class LOCRefreshServiceImpl : ILOCRefreshService
    {
        [AppResource("LOCRefreshMapper")]
        public ILOCRefreshMapper LOCMapper;

        /// <summary>
        /// The controller ID is read from LOCId, which matches the data
        /// DataLinkLOCRefreshService sends on.
        /// </summary>
        public void UpdateLOC(JToken param)
        {
            //通道控制器ID
            string locId = param.Value<string>("LOCId");
            //名称
            string name = param.Value<string>("Name");
            //描述
            string description = param.Value<string>("Description");

            // Absent keys reach the mapper as null.
            LOCMapper.UpdateLOC(locId, name, description);
        }

        /// <summary>
        /// Reads ParentId instead of LOCId, so the mapper receives a module id rather than a
        /// controller id. No lookup or group update happens here.
        /// </summary>
        public void UpdateLOCByParentId(JToken param)
        {
            //通道模块ID
            string moduleId = param.Value<string>("ParentId");
            //名称
            string name = param.Value<string>("Name");
            //描述
            string description = param.Value<string>("Description");

            LOCMapper.UpdateLOCByParentId(moduleId, name, description);
        }
    }
}
