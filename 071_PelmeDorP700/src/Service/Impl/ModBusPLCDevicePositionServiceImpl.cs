/*
 * Asks the database module, through ServerClient, for the free PLC positions under one parent and
 * returns them as an array. It returns null when the request fails, returns no array, or returns
 * an empty list.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(Names = new[] { "ModBusPLCDevicePositionService" }, Types = new[] { typeof(IModBusPLCDevicePositionService) })]
    public class ModBusPLCDevicePositionServiceImpl : IModBusPLCDevicePositionService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        // param is the parent Id, and the request body is {ParentId: param, Category: "PLC"}.
        // Errors are logged rather than thrown, so a failure and an empty result look the same to
        // the caller.
        public JArray GetPositionList(string param)
        {
            log.Debug("获取MODBUSPLC设备位置列表...");
            JArray positionJArray = null;

            log.Debug("调用数据库模块获取位置列表");

            JToken positionJToken = new JObject();
            positionJToken["ParentId"] = param;
            positionJToken["Category"] = "PLC";

            // positionJArray is set inside Success and read after Request returns. A result that
            // is not a JArray leaves it null.
            ServerClient.CreateRequest("/Position/GetFreeResourceList", positionJToken).Success(positionListObject =>
            {
                log.Debug("数据库模块成功获取位置列表");
                positionJArray = positionListObject as JArray;

            }).Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功获取位置列表");

            }).Request();

            log.Debug("获取完成");
            if (positionJArray != null && positionJArray.Count > 0)
            {
                return positionJArray;
            }
            return null;
        }
    }
}
