/*
 * Releases the position held by a data record in two steps. The by-data-id lookup finds the
 * position, then its Id is passed to the free call.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IDataLinkProfiNetSlaveDevicePositionBCReleaser), Name = "DataLinkProfiNetSlaveDevicePositionBCReleaser")]
    public class DataLinkProfiNetSlaveDevicePositionBCReleaserImpl : IDataLinkProfiNetSlaveDevicePositionBCReleaser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("DataLinkProfiNetSlaveDevicePositionBAReleaser")]
        public IDataLinkProfiNetSlaveDevicePositionBAReleaser PositionAReleaser;

        [AppResource("DataLinkProfiNetSlaveDevicePositionBBReleaser")]
        public IDataLinkProfiNetSlaveDevicePositionBBReleaser PositionBReleaser;

        public void FreePosition(JToken param)
        {
            log.Debug("释放PROFINET从站设备位置...");
            // param goes to the lookup unchanged, so it must carry whatever the by-data-id
            // endpoint matches on.
            JToken positionJToken = PositionAReleaser.GetPoistion(param);
            // No bound position means there is nothing to free, and the method returns quietly
            // after its closing log line.
            if (positionJToken != null)
            {
                string positionId = positionJToken.Value<string>("Id");
                PositionBReleaser.FreePosition(positionId);
            }
            log.Debug("释放完成");
        }
    }
}
