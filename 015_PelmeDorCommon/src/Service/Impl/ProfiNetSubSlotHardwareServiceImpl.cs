/*
 * Loads the GSD sub-slot items for a string parameter from the /Project/GSD/Sub/Slot/GetItemList
 * request and reshapes each one through GetSlot. GetSlot copies the item, puts its Id in TGSDId
 * and its SubSlotNumber in Name, so the caller gets slot tokens that share one naming key.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetSubSlotHardwareService", Type = typeof(IProfiNetSubSlotHardwareService))]
    public class ProfiNetSubSlotHardwareServiceImpl : IProfiNetSubSlotHardwareService
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JArray GetSlotList(string param)
        {
            log.Debug("获取PROFINET子插槽列表...");
            JArray slotJArray = null;
            log.Debug("调用数据库模块获取GSD系统子插槽列表");
            JArray tmpSlotJArray = null;
            ServerClient.CreateRequest("/Project/GSD/Sub/Slot/GetItemList", param)
                .Success((object slotListObject) =>
                {
                    log.Debug("数据库模块成功获取GSD系统子插槽列表");
                    tmpSlotJArray = slotListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取GSD系统子插槽列表");
                })
                .Request();
            // A failed request, or a reply that is not a JArray, leaves tmpSlotJArray null, and
            // the result list then stays null.
            if (tmpSlotJArray != null && tmpSlotJArray.Count > 0)
            {
                slotJArray = new JArray();
                foreach(JToken tmpSlotJToken in tmpSlotJArray)
                {
                    var slotJToken = GetSlot(tmpSlotJToken);
                    // Only non-null results from GetSlot are added, so the list holds no null
                    // slots.
                    if (slotJToken != null) slotJArray.Add(slotJToken);
                }
            }

            log.Debug("获取完成");
            if (slotJArray != null && slotJArray.Count > 0) return slotJArray;
            return null;
        }

        public JToken GetSlot(JToken param)
        {
            log.Debug("获取PROFINET子插槽...");
            // Returning a clone keeps the source item in the reply untouched.
            JToken moduleJToken = param.DeepClone();
            string idStr = param.Value<string>("Id");
            // SubSlotNumber is read as a string, so a numeric value such as 1 in the item becomes
            // the Name "1".
            string subSlotNumberStr = param.Value<string>("SubSlotNumber");
            moduleJToken["TGSDId"] = idStr;
            moduleJToken["Name"] = subSlotNumberStr;
            log.Debug("获取完成");
            return moduleJToken;
        }
    }
}
