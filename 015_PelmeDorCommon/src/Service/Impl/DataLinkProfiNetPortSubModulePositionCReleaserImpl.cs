/*
 * Frees the position that holds a given data item. PositionAReleaser finds the position from the
 * incoming token, which carries ParentId and DataId. If a position is found, its Id is passed to
 * PositionBReleaser.FreePosition. If no position matches, nothing is released and no error is
 * logged.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetPortSubModulePositionCReleaser", Type = typeof(IDataLinkProfiNetPortSubModulePositionCReleaser))]
    public class DataLinkProfiNetPortSubModulePositionCReleaserImpl : IDataLinkProfiNetPortSubModulePositionCReleaser
    {
        [AppResource("DataLinkProfiNetPortSubModulePositionAReleaser")]
        public IDataLinkProfiNetPortSubModulePositionAReleaser PositionAReleaser;

        [AppResource("DataLinkProfiNetPortSubModulePositionBReleaser")]
        public IDataLinkProfiNetPortSubModulePositionBReleaser PositionBReleaser;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public void FreePosition(JToken param)
        {
            log.Debug("释放PROFINET端口子模块位置...");

            JToken positionJToken = PositionAReleaser.GetPoistion(param);

            if (positionJToken != null)
            {
                // Only the position's Id is passed to the second releaser, not the incoming token.
                string positionId = positionJToken.Value<string>("Id");
                PositionBReleaser.FreePosition(positionId);
            }

            log.Debug("释放完成");
        }
    }
}
