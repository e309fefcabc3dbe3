/*
 * Creates a PROFINET data length preset record in the database module and returns its new id. The
 * limits come from presetJToken when the caller supplies one. Otherwise they are fetched from the
 * hardware configuration module using the TGSDId in addPresetParam. Only MaxInputLength and
 * MaxOutputLength are copied, and the record is attached to the given ParentId. The result is null
 * when no preset can be obtained, and null or empty when the insert reports no id.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetDataLengthPresetAService", Type = typeof(IDataLinkProfiNetDataLengthPresetAService))]
    public class DataLinkProfiNetDataLengthPresetAServiceImpl : IDataLinkProfiNetDataLengthPresetAService
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        //添加PROFINET数据长度预设
        public string AddPreset(JToken addPresetParam, JToken presetJToken)
        {
            log.Debug("添加PROFINET数据长度预设...");

            //设置返回值
            string presetId = null;

            //提取参数
            var parentId = addPresetParam.Value<string>("ParentId");
            var dataId = addPresetParam.Value<string>("TGSDId");

            //验证
            if (presetJToken == null)
            {
                //调用硬件配置模块获取PROFINET数据长度预设
                log.Debug("调硬件配置模块获取PROFINET数据长度预设");
                // The hardware lookup is keyed by TGSDId, not ParentId; ParentId only names the
                // owner of the new database record.
                ServerClient.CreateRequest("/Hardware/ProfiNet/Data/Length/GetPresetByParentId", dataId)
                    .Success((object presetObject) =>
                    {
                        log.Debug("硬件配置模块成功获取PROFINET数据长度预设");
                        presetJToken = presetObject as JToken;
                    })
                    .Error((System.Exception ex) =>
                    {
                        log.Error(ex, "硬件配置模块未能成功获取PROFINET数据长度预设");
                    })
                    .Request();
                if (presetJToken == null)
                {
                    log.Error("无法获取PROFINET数据长度预设");
                }
            }

            //验证
            if (presetJToken == null)
            {
                // Reached when neither the caller nor the hardware module supplied a preset;
                // presetId stays null and no insert is attempted.
                goto done;
            };

            //提取参数
            int maxInputLength = presetJToken.Value<int>("MaxInputLength");
            int maxOutputLength = presetJToken.Value<int>("MaxOutputLength");

            //调用数据库模块添加PROFINET数据长度预设
            log.Debug("调用数据库模块添加PROFINET数据长度预设");
            JToken addPresetParam2 = new JObject();
            addPresetParam2["ParentId"] = parentId;
            addPresetParam2["MaxInputLength"] = maxInputLength;
            addPresetParam2["MaxOutputLength"] = maxOutputLength;
            // The counts are not taken from the source preset; a new record always starts with
            // zero input and output lengths.
            addPresetParam2["InputLengthCount"] = 0;
            addPresetParam2["OutputLengthCount"] = 0;
            ServerClient.CreateRequest("/ProfiNet/Data/Length/AddPreset", addPresetParam2)
                .Success((object presetIdObject) =>
                {
                    log.Debug("数据库模块成功添加PROFINET数据长度预设");
                    presetId = presetIdObject as string;
                })
                .Error((System.Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功添加PROFINET数据长度预设");
                })
                .Request();
            // The failure is only logged; the caller sees it solely as a null or empty return
            // value.
            if (string.IsNullOrEmpty(presetId))
            {
                log.Error("无法添加PROFINET数据长度预设");
            };

        //完成
        done:
            log.Debug("添加完成");

            //返回
            return presetId;
        }
    }
}
