/*
 * Moves a PROFINET port submodule to a new position. UpdatePosition finds the submodule's current
 * position by ParentId and DataId through the A helper. It stops if there is none, or if that
 * position already matches the requested PositionId. Otherwise it allocates the new position
 * through the C helper, frees the old one through the B helper, and asks the refresh service to
 * update the module record by DataId. TransportProfiNetPortSubModuleService calls it after its own
 * checks.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetPortSubModulePositionDHelper", Type = typeof(ITransportProfiNetPortSubModulePositionDHelper))]
    public class TransportProfiNetPortSubModulePositionDHelperImpl : ITransportProfiNetPortSubModulePositionDHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("TransportProfiNetPortSubModulePositionAHelper")]
        public ITransportProfiNetPortSubModulePositionAHelper PositionAHelper;

        [AppResource("TransportProfiNetPortSubModulePositionBHelper")]
        public ITransportProfiNetPortSubModulePositionBHelper PositionBHelper;

        [AppResource("TransportProfiNetPortSubModulePositionCHelper")]
        public ITransportProfiNetPortSubModulePositionCHelper PositionCHelper;

        [AppResource("DataLinkProfiNetPortSubModuleRefreshBService")]
        public IDataLinkProfiNetPortSubModuleRefreshBService ModuleService;

        /// <summary>
        /// Expects ParentId, PositionId and DataId, where DataId is the submodule id. ParentId is
        /// used only to find the current position.
        /// </summary>
        public void UpdatePosition(JToken param)
        {
            log.Debug("修改PROFINET端口子模块位置...");

            string parentId = param.Value<string>("ParentId");
            string positionId = param.Value<string>("PositionId");
            string dataId = param.Value<string>("DataId");

            JToken getParam = new JObject();
            getParam["ParentId"] = parentId;
            getParam["DataId"] = dataId;
            JToken positionJToken = PositionAHelper.GetPosition(getParam);
            // No current position means there is nothing to move, so no allocation is attempted.
            if (null == positionJToken)
            {
                goto End;
            }

            string oldPositionId = positionJToken.Value<string>("Id");
            // The ids are compared as strings; a requested PositionId equal to the current Id
            // leaves everything as it is.
            if (oldPositionId == positionId)
            {
                log.Debug("PROFINET端口子模块位置没有被修改");
                goto End;
            }

            // The old position is freed only once the new one is allocated, so a failed
            // allocation leaves the submodule where it was. The module is then refreshed by DataId.
            JToken allocParam = new JObject();
            allocParam["PositionId"] = positionId;
            allocParam["DataId"] = dataId;
            PositionCHelper.AllocPosition(allocParam);

            PositionBHelper.FreePosition(oldPositionId);

            // Receives only the submodule id, after both position calls have been made.
            ModuleService.UpdateModule(dataId);

            End:
            log.Debug("修改完成");
        }
    }
}
