/*
 * Builds an IO data record with an optional input side and an optional output side. AddData first
 * creates the IO record through the database module and uses the returned identifier as the parent
 * for both sides. For each side that is present, it adds that side through its service. It then
 * reads back the side's length, filtered by Category, and records a data-length reference that
 * links the IO record to the caller's parent. The input side continues into the input, data-item
 * and bit-data adds, so one call can create a whole tree. The result is null when the IO record
 * could not be created.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDIODataAService", Type = typeof(IDataLinkGSDIODataAService))]
    public class DataLinkGSDIODataAServiceImpl: IDataLinkGSDIODataAService
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("Project.DataLinkGSDInputAService")]
        public IDataLinkGSDInputAService InputService;

        [AppResource("Project.DataLinkGSDOutputAService")]
        public IDataLinkGSDOutputAService OutputService;

        [AppResource("Project.TransportGSDDataLengthReferenceBService")]
        public ITransportGSDDataLengthReferenceBService TransportDataLengthReferenceService;

        [AppResource("Project.DataLinkGSDDataLengthReferenceAService")]
        public IDataLinkGSDDataLengthReferenceAService DataLinkDataLengthReferenceService;

        /// <summary>
        /// 添加GSD读写数据。
        /// </summary>
        /// <param name="addDataParam">添加GSD读写数据参数</param>
        /// <param name="dataJToken">GSD读写数据Json对象</param>
        /// <returns>GSD读写数据标识</returns>
        public string AddData(JToken addDataParam, JToken dataJToken)
        {

            log.Debug("添加项目的GSD读写数据...");

            //添加GSD读写数据
            string dataId = null;
            do {
                string parentId = addDataParam.Value<string>("ParentId");
                string fileId = addDataParam.Value<string>("FileId");
                // The JObject indexer yields null for a missing key, so Input and Output are each
                // optional and handled independently.
                JToken inputJToken = dataJToken["Input"]; //GSD输入
                JToken outputJToken = dataJToken["Output"]; //GSD输出

                //调用数据库模块
                log.Debug("调用数据库模块添加项目的GSD读写数据");
                JToken p = new JObject();
                p["ParentId"] = parentId;
                // Only ParentId is stored for the IO record itself. FileId is passed on to the
                // children.
                ServerClient.CreateRequest("/Project/GSD/IO/AddData", p)
                .Success((dataIdObject) => {
                    log.Debug("数据库模块成功添加项目的GSD读写数据");
                    dataId = dataIdObject as string;
                })
                .Error((ex) => {
                    log.Error(ex, "数据库模块未能成功添加项目的GSD读写数据");
                })
                .Request();
                // Nothing is added for either side without the IO record's identifier. The method
                // then returns null.
                if (String.IsNullOrEmpty(dataId)) {
                    log.Error("无法添加项目的GSD读写数据");
                    break;
                }

                //添加GSD输入
                if (inputJToken != null) {
                    {
                        JToken p0 = new JObject();
                        p0["ParentId"] = dataId;
                        p0["FileId"] = fileId;
                        // The returned input identifier is not used. The later length lookup finds
                        // the input through dataId and Category instead.
                        InputService.AddInput(p0, inputJToken); //调用本地服务：添加GSD输入
                    }

                    //计算数据长度
                    int dataLength = 0;
                    {
                        JToken p0 = new JObject();
                        p0["ParentId"] = dataId;
                        // Category limits the lookup to the input side, so the input and output
                        // lengths are read separately under the same dataId.
                        p0["Category"] = "Input";
                        dataLength = TransportDataLengthReferenceService.GetLengthByCategory(p0);
                    }

                    //添加数据长度参照
                    {
                        JToken p0 = new JObject();
                        p0["ParentId"] = parentId;
                        p0["DataId"] = dataId;
                        p0["Category"] = "Input";
                        p0["Length"] = dataLength;
                        // Both side references use OrderNumber 0 and are told apart only by
                        // Category.
                        p0["OrderNumber"] = 0;
                        DataLinkDataLengthReferenceService.AddReference(p0); //调用本地服务：添加数据长度参照
                    }
                }

                //添加GSD输出
                if (outputJToken != null) {
                    
                    {
                        JToken p0 = new JObject();
                        p0["ParentId"] = dataId;
                        p0["FileId"] = fileId;
                        // The output goes through the same three steps as the input, with Category
                        // Output.
                        OutputService.AddOutput(p0, outputJToken); //调用本地服务：添加GSD输出
                    }

                    //计算数据长度
                    int dataLength = 0;
                    {
                        JToken p0 = new JObject();
                        p0["ParentId"] = dataId;
                        p0["Category"] = "Output";
                        dataLength = TransportDataLengthReferenceService.GetLengthByCategory(p0);
                    }

                    //添加数据长度参照
                    {
                        JToken p0 = new JObject();
                        p0["ParentId"] = parentId;
                        p0["DataId"] = dataId;
                        p0["Category"] = "Output";
                        p0["Length"] = dataLength;
                        p0["OrderNumber"] = 0;
                        // The output's length reference sits next to the input's, under the same
                        // parent and DataId.
                        DataLinkDataLengthReferenceService.AddReference(p0); //调用本地服务：添加数据长度参照
                    }
                }

            } while(false);

            log.Debug("添加完成");

            // This is the IO record identifier. It is returned even when a side's own add failed
            // and was only logged.
            return dataId;
        
        }

    }
}
