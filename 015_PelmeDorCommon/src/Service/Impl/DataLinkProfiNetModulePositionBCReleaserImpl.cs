/*
 * Frees the position held by a module in two steps. The first releaser finds the position record
 * from the given token, and the second frees it by that record's Id. When no position is found,
 * nothing is freed and no error is logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetModulePositionBCReleaser", Type = typeof(IDataLinkProfiNetModulePositionBCReleaser))]
    public class DataLinkProfiNetModulePositionBCReleaserImpl : IDataLinkProfiNetModulePositionBCReleaser
    {
        [AppResource(Name = "DataLinkProfiNetModulePositionBAReleaser")]
        public IDataLinkProfiNetModulePositionBAReleaser PositionAReleaser;
        [AppResource(Name = "DataLinkProfiNetModulePositionBBReleaser")]
        public IDataLinkProfiNetModulePositionBBReleaser PositionBReleaser;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public void FreePosition(JToken param)
        {
            log.Debug("释放PROFINET模块位置...");

            JToken positionJToken = PositionAReleaser.GetPoistion(param);
            if (positionJToken != null)
            {
                // Only the Id is passed on, so the second releaser works from the position
                // record's id alone.
                string positionId = positionJToken.Value<string>("Id");
                PositionBReleaser.FreePosition(positionId);
            }

            log.Debug("释放完成");
        }
    }
}
