/*
 * Adds the info text to a device identity record. GetIdentity deep-copies the input and looks up
 * text using a ParentId equal to the record's Id, with no reference category set. A non-empty
 * result is written into the copy's Info field; otherwise the copy is returned unchanged.
 */
using NLog;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using PelmeDor.Common.GSD.Service;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "TransportGSDDeviceIdentityAService", Type = typeof(ITransportGSDDeviceIdentityAService))]
    public class TransportGSDDeviceIdentityAServiceImpl : ITransportGSDDeviceIdentityAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("TransportGSDTextBService")]
        public ITransportGSDTextBService TextService;

        public JToken GetIdentity(JToken param)
        {
            log.Debug("获取GSD设备身份...");
            var identityJToken = param.DeepClone();
            var id = param.Value<string>("Id");

            var infoParamJToken = new JObject();
            infoParamJToken["ParentId"] = id;
            var identityInfoString = TextService.GetTextByReference(infoParamJToken);
            if (!string.IsNullOrEmpty(identityInfoString))
            {
                identityJToken["Info"] = identityInfoString;
            }

            log.Debug("获取完成");
            return identityJToken;
        }
    }
}
