/*
 * Works out which GSD slots a submodule may occupy, using two bus requests in sequence. The
 * caller's token goes to the project GSD reference endpoint. If the reply's AllowedInSubSlots
 * string is present and non-empty, it is sent on its own to the configuration service, which
 * returns the slot list. Each failure is logged, and any missing step or empty list gives null.
 */
using NLog;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetSubModuleBPositionConfigService", Type = typeof(IProfiNetSubModuleBPositionConfigService))]
    public class ProfiNetSubModuleBPositionConfigServiceImpl : IProfiNetSubModuleBPositionConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient = null;

        /// <summary>
        /// The submodule C service calls this with ParentId set to a TGSDId, plus GSDId, and param
        /// is forwarded untouched to the reference lookup.
        /// </summary>
        public JArray GetSlotList(JToken param)
        {
            log.Debug("获取GSD子模块插槽列表...");

            JArray slotJArray = null;

#pragma warning disable IDE0018 // 内联变量声明
            // Lives outside the callback so the reply can be read after Request(). It stays null
            // if the Error callback ran.
            JToken referenceJToken = null;
#pragma warning restore IDE0018 // 内联变量声明
            log.Debug("调用数据库模块获取项目的GSD子模块引用");
            ServerClient.CreateRequest("/Project/GSD/Sub/Module/GetReferenceByGSDId", param)
                .Success((object referenceObject) =>
                {
                    log.Debug("数据库模块成功获取项目的GSD子模块引用");

                    referenceJToken = referenceObject as JToken;
                }).Error((Exception ex) => {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD子模块引用");
                }).Request();

            if (referenceJToken == null)
            {
                log.Error("无法获取项目的GSD子模块引用");
            }
            else {
                //GSD子模块允许插在哪些GSD插槽中
                string allowedInSubSlots = referenceJToken.Value<string>("AllowedInSubSlots");
                // Null and empty strings are both refused, so no slot request is sent without a
                // slot filter.
                if (string.IsNullOrEmpty(allowedInSubSlots))
                {
                    log.Error("无法获取GSD子模块插槽列表");
                }
                else
                {
                    log.Debug("调用配置模块获取GSD槽列表");
                    // The payload is the bare string, not wrapped in a JSON object.
                    ServerClient.CreateRequest("/Config/Project/GSD/GetSlotList", allowedInSubSlots)
                        .Success((object slotListObject) =>
                        {
                            log.Debug("配置模块成功获取GSD槽列表");

                            slotJArray = slotListObject as JArray;
                        }).Error((Exception ex) => {
                            log.Error(ex, "配置模块未能成功获取GSD槽列表");
                        }).Request();
                }
            }

            log.Debug("获取完成");
            // Returning null for an empty list lets the C service treat no slots the same as a
            // failed lookup.
            if (slotJArray != null && slotJArray.Count > 0){
                return slotJArray;
            }
            return null;
        }
    }
}
