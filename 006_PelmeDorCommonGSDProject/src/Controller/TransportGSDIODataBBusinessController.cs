/*
 * Serves GetDataByParentId under /Business/Project/IO by handing the id string to the injected
 * data service and returning its JToken.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// GSD对象模型中的IO数据模块与IO数据相关的网络灯服务控制器
    /// </summary>
    [AppController("/Business/Project/IO")]
    public class TransportGSDIODataBBusinessController
    {
        /// <summary>
        /// GSD对象模型中的IO数据模块与IO数据相关的网络灯服务业务层接口
        /// </summary>
        [AppResource("Project.TransportGSDIODataBBusinessService")]
        public Service.ITransportGSDIODataBBusinessService DataService;

        /// <summary>
        /// 通过数据模块的Id查询关联对象的方法
        /// </summary>
        [AppUri("GetDataByParentId")]
        public JToken GetDataByParentId([AppParameter] string param)
        {
            // Nothing is checked here, so an empty or null id goes straight to the service.
            return DataService.GetDataByParentId(param);
        }
    }
}
