/*
 * Deletes the input stored under a parent, together with everything beneath it. The database
 * module returns a single input for the given parent identifier. The method then deletes that
 * input's data items, which in turn remove their bit data and references. Next it removes the
 * data-length references that name the input as data, and finally deletes the input record.
 * Failures are only logged, and the method reports no result.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDInputBService", Type = typeof(IDataLinkGSDInputBService))]
    public class DataLinkGSDInputBServiceImpl: IDataLinkGSDInputBService
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("Project.DataLinkGSDDataItemBService")]
        public IDataLinkGSDDataItemBService DataItemService;

        [AppResource("Project.DataLinkGSDDataLengthReferenceBService")]
        public IDataLinkGSDDataLengthReferenceBService DataLengthReferenceService;

        /// <summary>
        /// 删除项目的GSD输入。
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteInputByParentId(string param)
        {

            log.Debug("删除项目的GSD输入...");

            do {
                //调用数据库服务
                log.Debug("调用数据库模块获取需要删除的项目的GSD输入");
                JToken inputJToken = null;
                // The reply is taken as a single token, so the method handles at most one input
                // per parent.
                ServerClient.CreateRequest("/Project/GSD/GetInputByParentId", param)
                .Success((inputObject) => {
                    log.Debug("数据库模块成功获取需要删除的项目的GSD输入");
                    inputJToken = inputObject as JToken;
                })
                .Error((ex) => {
                    log.Error(ex, "数据库模块未能成功获取需要删除的项目的GSD输入");
                })
                .Request();
                // A failed lookup, or no input, ends the method before any deletion.
                if (inputJToken == null) {
                    break;
                }

                string inputId = inputJToken.Value<string>("Id");

                //调用数据项服务
                DataItemService.DeleteItemList(inputId);
                
                //调用数据长度参照服务
                DataLengthReferenceService.DeleteReferenceByDataId(inputId);

                //调用数据库服务
                log.Debug("调用数据库模块删除项目的GSD输入");
                // The input record is deleted last. A failure here is only logged, after its
                // children and references are already gone.
                ServerClient.CreateRequest("/Project/GSD/DeleteInput", inputId)
                .Success((_) => {
                    log.Debug("数据库模块成功删除项目的GSD输入");
                })
                .Error((ex) => {
                    log.Error(ex, "数据库模块未能成功删除项目的GSD输入");
                })
                .Request();

            } while(false);

            log.Debug("删除完成");

        }
    }
}
