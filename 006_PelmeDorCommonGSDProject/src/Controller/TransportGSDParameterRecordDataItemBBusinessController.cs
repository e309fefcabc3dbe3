/*
 * Exposes GetItem under /Business/Project/GSD/Parameter/Record/Data. It forwards its string
 * argument to the ItemService field and returns a single item as a JToken, unchanged.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.GSD.Project.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// 模块参数传输GSD参数记录数据项表(B端(单数据项))业务控制器
    /// </summary>
    [AppController("/Business/Project/GSD/Parameter/Record/Data", Description = "模块参数传输GSD参数记录数据项表(B端(单数据项))业务控制器")]
    public class TransportGSDParameterRecordDataItemBBusinessController
    {
        /// <summary>
        /// 参数记录数据项(B端(单数据项))业务
        /// </summary>
        [AppResource("Project.TransportGSDParameterRecordDataItemBBusinessService", Description ="参数记录数据项(B端(单数据项))业务")]
        public ITransportGSDParameterRecordDataItemBBusinessService ItemService;

        /// <summary>
        /// 获取GSD参数记录数据项(B端(单数据项))
        /// </summary>
        /// <param name="param">通用参数</param>
        /// <returns>参数记录数据项(B端(单数据项))</returns>
        [AppUri("GetItem", Description = "获取GSD参数记录数据项(B端(单数据项))")]
        public JToken GetItem([AppParameter()] string param)
        {
            // Shares its path with the C-side controller, which returns a JArray list from
            // GetItemList; this one returns one item from GetItem.
            return ItemService.GetItem(param);
        }
    }
}
