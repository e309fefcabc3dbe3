/*
 * Exposes /LOC routes that add and read IOC records through the injected LOCService. A record can
 * be read by its own identifier with GetIOC or by its parent's identifier with GetIOCByParentId.
 * AddIOC returns the new record's identifier.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    /// <summary>
    /// LOC
    /// </summary>
    /// <remarks>数据库直接访问消息控制器</remarks>
    [AppController("/LOC")]
    public class LOCController
    {
        // LOC服务
        [AppResource("LOCService")]
        public ILOCService LOCService;

        /// <summary>
        /// 添加IOC
        /// </summary>
        /// <param name="param">IOC</param>
        /// <returns>IOC标识</returns>
        [AppUri("AddIOC")]
        public string AddIOC([AppParameter]JToken param)
        {
            return LOCService.AddIOC(param);
        }

        /// <summary>
        /// 获取IOC
        /// </summary>
        /// <param name="param">IOC标识</param>
        /// <returns>IOC</returns>
        [AppUri("GetIOC")]
        public JToken GetIOC([AppParameter]string param)
        {
            return LOCService.GetIOC(param);
        }

        /// <summary>
        /// 按上级标识获取IOC
        /// </summary>
        /// <param name="param">上级标识</param>
        /// <returns>IOC</returns>
        [AppUri("GetIOCByParentId")]
        public JToken GetIOCByParentId([AppParameter]string param)
        {
            // Returns a single JToken rather than an array for a parent identifier.
            return LOCService.GetIOCByParentId(param);
        }

    }
}
