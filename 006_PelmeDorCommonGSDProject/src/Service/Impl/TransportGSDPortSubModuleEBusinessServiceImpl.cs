/*
 * Returns a project's GSD port sub-module list for a reference id. It reads the list first from a
 * cache reached through ServerClient and asks the port sub-module E service only on a miss. A
 * non-null answer from the service is then written back to the cache under the same key. Cache
 * read and write errors are only logged, so a broken cache makes every call fall back to the
 * service.
 */
using System;
using System.Text;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    ///  GSD端口子模块E程序服务接口的调用服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDPortSubModuleEBusinessService", Type = typeof(ITransportGSDPortSubModuleEBusinessService))]
    public class TransportGSDPortSubModuleEBusinessServiceImpl : ITransportGSDPortSubModuleEBusinessService
    {
        /// <summary>
        /// CSS交换件客户端接口
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// GSD端口子模块E程序服务
        /// </summary>
        [AppResource("Project.TransportGSDPortSubModuleEService")]
        public ITransportGSDPortSubModuleEService ModuleService;

        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取项目的GSD端口子模块列表
        /// </summary>
        /// <param name="param">引用编号</param>
        /// <returns>端口子模块E列表</returns>
        public JToken GetModuleListByReference(string param)
        {
            log.Debug("获取GSD端口子模块列表...");
            JToken moduleList = null;

            // The key is the fixed prefix plus the reference id: reference "42" gives
            // "PortSubModuleList42". A null id appends nothing and yields just the prefix.
            StringBuilder builder = new StringBuilder("PortSubModuleList");
            builder.Append(param);
            string cacheId = builder.ToString();

            //调用缓存模块获取项目的GSD缓存
            log.Debug("调用缓存模块获取项目的GSD缓存");
            JToken bufferJToken = null;
            this.ServerClient.CreateRequest("/Project/GSD/Cacher/GetBuffer", cacheId).Success((bufferObject) =>
            {
                log.Debug("缓存模块成功获取项目的GSD缓存");
                bufferJToken = bufferObject as JToken;
            }).Error((ex) =>
            {
                log.Error(ex, "缓存模块未能成功获取项目的GSD缓存");
            }).Request();

            // A failed read or a non-JToken result also counts as a miss and sends the call to the
            // service.
            if (bufferJToken != null)
            {
                //获取到项目的GSD缓存，返回结果
                moduleList = bufferJToken;
            }
            else
            {
                //未获取到项目的GSD缓存，调用GSD端口子模块E程序服务获取列表
                moduleList = this.ModuleService.GetModuleListByReference(param);

                //调用缓存模块添加项目的GSD缓存
                if (moduleList != null)
                {
                    // Only a non-null list is cached, so a reference with no list goes to the
                    // service again on every call.
                    log.Debug("调用缓存模块添加项目的GSD缓存");
                    JToken bufferParam = new JObject();
                    bufferParam["Id"] = cacheId;
                    bufferParam["Data"] = moduleList;
                    this.ServerClient.CreateRequest("/Project/GSD/Cacher/AddBuffer", bufferParam).Success((_) =>
                    {
                        log.Debug("缓存模块成功添加项目的GSD缓存");
                    }).Error((ex) =>
                    {
                        log.Error(ex, "缓存模块未能成功添加项目的GSD缓存");
                    }).Request();
                }
            }


            log.Debug("获取完成");
            // The list is returned even if writing it to the cache failed.
            return moduleList;

        }
    }
}
