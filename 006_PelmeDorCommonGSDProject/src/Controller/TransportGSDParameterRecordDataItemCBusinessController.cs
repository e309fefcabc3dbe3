/*
 * Exposes GetItemList under /Business/Project/GSD/Parameter/Record/Data. It hands its string
 * argument to the ItemService field and returns the JArray of items unchanged.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.GSD.Project.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// 模块参数传输GSD参数记录数据项表(C端(数据项列表))业务控制器
    /// </summary>
    [AppController("/Business/Project/GSD/Parameter/Record/Data", Description = "模块参数传输GSD参数记录数据项表(C端(数据项列表))业务控制器")]
    public class TransportGSDParameterRecordDataItemCBusinessController
    {
        /// <summary>
        /// 参数记录数据项(C端(数据项列表))业务
        /// </summary>
        [AppResource("Project.TransportGSDParameterRecordDataItemCBusinessService", Description ="参数记录数据项(C端(数据项列表))业务")]
        public ITransportGSDParameterRecordDataItemCBusinessService ItemService;

        /// <summary>
        /// 获取GSD参数记录数据项(C端(数据项列表))
        /// </summary>
        /// <param name="param">通用参数</param>
        /// <returns>数据项(C端(数据项列表))</returns>
        [AppUri("GetItemList", Description = "获取GSD参数记录数据项(C端(数据项列表))")]
        public JArray GetItemList([AppParameter()] string param)
        {
            // The argument is documented only as a general parameter. Nothing here reads it, so an
            // empty or null string reaches the service as is.
            return ItemService.GetItemList(param);
        }
    }
}
