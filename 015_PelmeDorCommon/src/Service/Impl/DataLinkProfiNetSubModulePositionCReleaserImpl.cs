
/*
 * Frees a submodule's slot in two steps. The first helper looks up a record from param, and when
 * it finds one, that record's Id goes to the second helper for release. When no record is found,
 * nothing is freed and no error is logged.
 */
namespace PelmeDor.Common.Service.Impl
{
    //------------------------------------------------
    //数据链- PROFINET子模块 释放位置
    //------------------------------------------------
    using Mimevan.Tools.Bus.Local;
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;

    [AppService(Name = "DataLinkProfiNetSubModulePositionCReleaser", Type = typeof(IDataLinkProfiNetSubModulePositionCReleaser))]
    public class DataLinkProfiNetSubModulePositionCReleaserImpl : IDataLinkProfiNetSubModulePositionCReleaser
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource("DataLinkProfiNetSubModulePositionAReleaser")]
        public IDataLinkProfiNetSubModulePositionAReleaser PositionAReleaser;

        [AppResource("DataLinkProfiNetSubModulePositionBReleaser")]
        public IDataLinkProfiNetSubModulePositionBReleaser PositionBReleaser;

        public void FreePosition(JToken param)
        {
            log.Debug("释放PROFINET子模块位置...");
            //step001
            JToken moduleJToken = this.PositionAReleaser.GetPoistion(param);

            if (moduleJToken == null)
            {
                goto _ending;
            }

            // The release step receives this Id from the found record, not the incoming param.
            string subModuleId = moduleJToken.Value<string>("Id");
            //end

            //step002
            this.PositionBReleaser.FreePosition(subModuleId);

            _ending:

            log.Debug("释放完成");
        }

    }
}
