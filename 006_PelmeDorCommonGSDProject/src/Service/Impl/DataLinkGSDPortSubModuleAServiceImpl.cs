/*
 * Stores a project's GSD port submodules through the event server and then attaches their
 * dependent records. AddModuleList numbers the submodules in array order and passes each one to
 * AddModule. AddModule sends the submodule's core fields to the database route and gets back the
 * new record's id. That id becomes the ParentId for the device info or the name text reference,
 * and also for the MAU type list, which the injected services store. If no id comes back, none of
 * the dependent records are written.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDPortSubModuleAService", Type = typeof(IDataLinkGSDPortSubModuleAService))]
    public class DataLinkGSDPortSubModuleAServiceImpl : IDataLinkGSDPortSubModuleAService
    {
        // 日志文件
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("Project.DataLinkGSDTextReferenceAService")]
        public IDataLinkGSDTextReferenceAService TextReferenceService;

        [AppResource("Project.DataLinkGSDModuleInfoAService")]
        public IDataLinkGSDModuleInfoAService InfoService;

        [AppResource("Project.DataLinkGSDMAUTypeListAService")]
        public IDataLinkGSDMAUTypeListAService MAUTypeListService;

        /// <summary>
        /// 添加GSD端口子模块列表
        /// </summary>
        /// <param name="addModuleListParam"></param>
        /// <param name="moduleJArray"></param>
        public void AddModuleList(JToken addModuleListParam, JArray moduleJArray)
        {
            log.Debug("添加项目的GSD端口子模块列表...");

            // A null or empty array only logs, and no request is sent.
            if (moduleJArray != null && moduleJArray.Count > 0)
            {
                // 顺序标识
                int orderNumber = 0;

                foreach (JToken moduleJToken in moduleJArray)
                {
                    // OrderNumber is written into the caller's own token before AddModule reads it
                    // back, so the first element gets 0, the second 1, and so on. The caller's
                    // array keeps these numbers afterwards.
                    moduleJToken["OrderNumber"] = orderNumber;

                    orderNumber++;

                    this.AddModule(addModuleListParam, moduleJToken);
                }
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加GSD端口子模块
        /// </summary>
        /// <param name="addModuleParam"></param>
        /// <param name="moduleJToken"></param>
        public string AddModule(JToken addModuleParam, JToken moduleJToken)
        {
            log.Debug("添加项目的GSD端口子模块...");

            // Only the Success callback sets this. If the Error callback runs instead, it stays
            // null and every dependent write below is skipped.
            string moduleId = null;

            /** 获取需要的参数 */
            // 父级ID
            string parentId = addModuleParam.Value<string>("ParentId");

            // 文件ID
            string fileId = addModuleParam.Value<string>("FileId");

            // GSD的ID
            string gsdId = moduleJToken.Value<string>("GSDId");

            // 模块标识
            string identNumber = moduleJToken.Value<string>("SubModuleIdentNumber");

            // 插槽号
            string subSlotNumber = moduleJToken.Value<string>("SubSlotNumber");

            // 文本ID
            string textId = moduleJToken.Value<string>("TextId");

            // 顺序标识
            int orderNumber = moduleJToken.Value<int>("OrderNumber");

            // MAU类型列表
            JToken mauTypeListJToken = moduleJToken["MAUTypeList"];

            // 设备信息
            JToken infoJToken = moduleJToken["ModuleInfo"];

            log.Debug("调用数据库模块添加项目的GSD端口子模块");

            // 创建参数
            JToken param = new JObject();

            // FileId is not sent with the database request. It is only forwarded to the info and
            // text reference services once the submodule exists.
            param["ParentId"] = parentId;
            param["GSDId"] = gsdId;
            param["SubModuleIdentNumber"] = identNumber;
            param["SubSlotNumber"] = subSlotNumber;
            param["TextId"] = textId;
            param["OrderNumber"] = orderNumber;

            // 调用数据库模块
            ServerClient
                .CreateRequest("/Project/GSD/Port/Sub/AddModule", param)
                .Success(moduleIdObject =>
                {
                    log.Debug("数据库模块成功添加项目的GSD端口子模块");

                    // 强转为值对象
                    moduleId = moduleIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功添加GSD端口子模块");
                })
                .Request();

            // Null and empty ids are treated alike: the failure is logged and the method returns
            // that value without writing info, text or MAU records.
            if (string.IsNullOrEmpty(moduleId))
            {
                log.Error("无法添加项目的GSD端口子模块");
            }
            else
            {
                /** 添加设备信息 */
                if (null != infoJToken)
                {
                    // 创建参数
                    JToken addInfoParam = new JObject();

                    addInfoParam["ParentId"] = moduleId;
                    addInfoParam["FileId"] = fileId;

                    // 调用模块
                    this.InfoService.AddInfo(addInfoParam, infoJToken);
                }
                else
                {
                    /** 添加文本引用 */
                    if (!string.IsNullOrEmpty(textId))
                    {
                        log.Debug("添加项目的GSD名称文本引用");

                        // 创建参数
                        JToken textParam = new JObject();

                        textParam["ParentId"] = moduleId;
                        textParam["Category"] = "Name";
                        textParam["FileId"] = fileId;
                        textParam["TextId"] = textId;

                        // 调用模块
                        this.TextReferenceService.AddReference(textParam);
                    }
                }

                /** 添加MAU类型列表 */
                if (null != mauTypeListJToken)
                {
                    // 创建参数
                    JToken addListParam = new JObject();

                    addListParam["ParentId"] = moduleId;

                    // 调用模块
                    this.MAUTypeListService.AddList(addListParam, mauTypeListJToken);
                }
            }

            log.Debug("添加完成");

            // Null when the database add did not produce an id, so callers can detect failure by
            // checking for null.
            return moduleId;
        }
    }
}
