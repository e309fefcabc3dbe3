/*
 * Builds the input and output variable groups for a GSD entry. GetGroupList first fetches the IO
 * data record under param. Using that record's Id, it then fetches its input and its output from
 * the business module. Each side is tagged with a tab name, IO type, size and order number, and
 * gets its variable list from VariableService. A side is added only when its variable list is not
 * empty, and the method returns null when neither side is added.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetVariableGroupHardwareService", Type = typeof(IProfiNetVariableGroupHardwareService))]
    public class ProfiNetVariableGroupHardwareServiceImpl : IProfiNetVariableGroupHardwareService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ProfiNetVariableHardwareService")]
        public IProfiNetVariableHardwareService VariableService;

        public JArray GetGroupList(String param)
        {
            log.Debug("获取PROFINET变量分组列表...");

            // The array is created before any request, so the count check at the end is what turns
            // an empty result into null.
            JArray groupJArray = new JArray();

            // orderNumber is shared by both sides and advances before the variable list is
            // checked. If input and output are both found, input gets 0 and output gets 1, even
            // when the input is later dropped for having no variables.
            int orderNumber = 0;

            do
            {
                log.Debug("调用数据库模块获取GSD读写数据");
                JToken dataJToken = null;
                // dataJToken is read after Request(), so it is set only if Success ran before
                // Request() returned; without it neither side is tried.
                ServerClient.CreateRequest("/Project/GSD/IO/GetDataByParentId", param)
                    .Success(delegate (Object dataObject)
                    {
                        log.Debug("数据库模块成功获取GSD读写数据");
                        dataJToken = dataObject as JToken;
                    }).Error(delegate (Exception ex)
                    {
                        log.Error(ex, "数据库模块未能成功获取GSD读写数据");
                    }).Request();

                if (dataJToken == null)
                {
                    break;
                }

                // The record's Id, not param, is the parent key for both the input and the output
                // requests.
                String dataId = dataJToken.Value<String>("Id");

                // Each side has its own do/while(false) block, so a failure on the input side
                // breaks out of that block only and the output side is still tried.
                do
                {
                    log.Debug("调用业务模块获取GSD输入");
                    JToken inputJToken = null;
                    ServerClient.CreateRequest("/Business/Project/GSD/GetInputByParentId", dataId)
                        .Success(delegate (Object inputObject)
                        {
                            log.Debug("业务模块成功获取GSD输入");
                            inputJToken = inputObject as JToken;
                        }).Error(delegate (Exception ex)
                        {
                            log.Error(ex, "业务模块未能成功获取GSD输入");
                        }).Request();

                    if (inputJToken == null)
                    {
                        break;
                    }

                    String dataInputId = inputJToken.Value<String>("Id");
                    int inputLength = inputJToken.Value<int>("Length");
                    // XI marks the input tab, and Size mirrors Length, so an input with Length 8
                    // gets Size 8.
                    inputJToken["TabName"] = "XI";
                    inputJToken["IOType"] = ProfiNetVariableIOTypeEnum.Input;
                    inputJToken["Size"] = inputLength;
                    inputJToken["OrderNumber"] = orderNumber;
                    orderNumber++;
                    // Both address fields start at 0 for every group built here.
                    inputJToken["AddrIn"] = 0;
                    inputJToken["AddrOut"] = 0;

                    // The input's own Id keys the variable lookup. A null or empty list drops the
                    // whole input group.
                    JArray inputVariableArray = VariableService.GetVariableList(dataInputId);
                    if (inputVariableArray == null)
                    {
                        break;
                    }

                    if (inputVariableArray.Count < 1)
                    {
                        break;
                    }

                    inputJToken["VariableList"] = inputVariableArray;

                    groupJArray.Add(inputJToken);
                }
                while (false);

                do
                {
                    log.Debug("调用业务模块获取GSD输出");
                    JToken outputJToken = null;
                    ServerClient.CreateRequest("/Business/Project/GSD/GetOutputByParentId", dataId)
                        .Success(delegate (Object outputObject)
                        {
                            log.Debug("业务模块成功获取GSD输出");
                            outputJToken = outputObject as JToken;
                        }).Error(delegate (Exception ex)
                        {
                            log.Error(ex, "业务模块未能成功获取GSD输出");
                        }).Request();

                    if (outputJToken == null)
                    {
                        break;
                    }

                    String dataOutputId = outputJToken.Value<String>("Id");
                    int outputLength = outputJToken.Value<int>("Length");
                    // The output gets the XO tab and the Output IO type and is otherwise built
                    // like the input, with Size taken from its Length.
                    outputJToken["TabName"] = "XO";
                    outputJToken["IOType"] = ProfiNetVariableIOTypeEnum.Output;
                    outputJToken["Size"] = outputLength;
                    outputJToken["OrderNumber"] = orderNumber;
                    orderNumber++;
                    outputJToken["AddrIn"] = 0;
                    outputJToken["AddrOut"] = 0;

                    // A null or empty variable list drops the output group, just as on the input
                    // side.
                    JArray outputVariableArray = VariableService.GetVariableList(dataOutputId);
                    if (outputVariableArray == null)
                    {
                        break;
                    }

                    if (outputVariableArray.Count < 1)
                    {
                        break;
                    }

                    outputJToken["VariableList"] = outputVariableArray;

                    groupJArray.Add(outputJToken);
                }
                while (false);
            }
            while (false);

            log.Debug("获取完成");

            // Returning null rather than an empty array matches the other list methods in this
            // module.
            if (groupJArray != null && groupJArray.Count > 0)
            {
                return groupJArray;
            }

            return null;
        }
    }
}
