/*
 * Routes a LOC-list request by device type: DeviceType is read first, LOCType if DeviceType is
 * null or empty. Only type "3" is handled, by the CI510 remoter; any other value is logged as an
 * error and nothing else happens.
 */
using System;
using TorvoLin;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

namespace PelmeDor.P500.Remoter.Impl
{
    [AppService(
        Names = new string[] { "LOCHubRemoter" },
        Types = new Type[] { typeof(ILOCHubRemoter) }
    )]
    public class LOCHubRemoterImpl : ILOCHubRemoter
    {
        [AppResource("CI510LOCRemoter")]
        public ICI510LOCRemoter CI510Remoter;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public void GetLOCList(Newtonsoft.Json.Linq.JToken param)
        {
            var LOCType = param.Value<string>("DeviceType");
            if (LOCType == null || LOCType.Length < 1)
                LOCType = param.Value<string>("LOCType");
            if (LOCType == "3")
            {
                CI510Remoter.GetLOCList(param);
            }
            else
            {
                 log.Error("错误：无法识别的从站设备类型：" + LOCType);
            }
        }
    }
}
