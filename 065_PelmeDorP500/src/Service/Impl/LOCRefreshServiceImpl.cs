/*
 * Forwards a controller update to the LOCRefreshMapper, reading LOCId, Name, OrderNumber and
 * Description; these are the same four fields DataLinkLOCRefreshServiceImpl.UpdateLOC puts into
 * its /Refresh/LOC/UpdateLOC request.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Dao;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "LOCRefreshService", Type = typeof(ILOCRefreshService))]
    public class LOCRefreshServiceImpl : ILOCRefreshService
    {
        [AppResource("LOCRefreshMapper")] public ILOCRefreshMapper LOCMapper;

        public void UpdateLOC(JToken param)
        {
            var locId = param.Value<string>("LOCId");
            var name = param.Value<string>("Name");
            var orderNumber = param.Value<int>("OrderNumber");
            var description = param.Value<string>("Description");
            LOCMapper.UpdateLOC(locId, name, orderNumber, description);
        }
    }
}
