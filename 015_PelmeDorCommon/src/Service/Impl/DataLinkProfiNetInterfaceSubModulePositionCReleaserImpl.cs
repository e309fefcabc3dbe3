/*
 * Frees the position that holds a given data id. The A releaser finds the position entry from the
 * incoming ParentId and DataId, and the B releaser frees it by that entry's Id. If no position is
 * found, nothing is freed.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetInterfaceSubModulePositionCReleaser", Type = typeof(IDataLinkProfiNetInterfaceSubModulePositionCReleaser))]
    public class DataLinkProfiNetInterfaceSubModulePositionCReleaserImpl : IDataLinkProfiNetInterfaceSubModulePositionCReleaser
    {
        /// <summary>
        /// Looks up the position entry matching the param's parent and data id.
        /// </summary>
        [AppResource("DataLinkProfiNetInterfaceSubModulePositionAReleaser")]
        public IDataLinkProfiNetInterfaceSubModulePositionAReleaser PositionAReleaser;

        /// <summary>
        /// Frees a position given only its Id string.
        /// </summary>
        [AppResource("DataLinkProfiNetInterfaceSubModulePositionBReleaser")]
        public IDataLinkProfiNetInterfaceSubModulePositionBReleaser PositionBReleaser;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public void FreePosition(JToken param)
        {
            log.Debug("释放PROFINET接口子模块位置...");
            
            // param is passed through unchanged. A null result means no position holds this data
            // id under the parent.
            JToken positionJToken = PositionAReleaser.GetPoistion(param);
            if(positionJToken != null)
            {
                string positionId = positionJToken.Value<string>("Id");
                PositionBReleaser.FreePosition(positionId);
            }

            log.Debug("释放完成");
        }
    }
}
