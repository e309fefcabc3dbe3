using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 控制器ETH端口控制类
    /// </summary>
    [AppControllerAttribute("/ETH")]
    public class ETHPortController
    {
        /// <summary>
        /// 端口服务接口
        /// </summary>
        [AppResource("ETHPortService")]
        public IETHPortService PortService;

        /// <summary>
        /// 添加端口
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("AddPort")]
        public void AddPort([AppParameter] JToken param)
        {
            PortService.AddPort(param);
        }

        /// <summary>
        /// 修改端口
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("UpdatePort")]
        public void UpdatePort([AppParameter] JToken param)
        {
            PortService.UpdatePort(param);
        }

        /// <summary>
        /// 修改COM端口
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("UpdatePort1")]
        public void UpdatePort1([AppParameter] JToken param)
        {
            // The route name does not say which port it changes; it maps straight to UpdatePort1
            // on the service.
            PortService.UpdatePort1(param);
        }

        /// <summary>
        /// 修改shell端口
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("UpdatePort2")]
        public void UpdatePort2([AppParameter] JToken param)
        {
            // Same pattern as UpdatePort1, mapped to UpdatePort2 on the service.
            PortService.UpdatePort2(param);
        }

        /// <summary>
        /// 设置端口
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("UpdateEnable")]
        public void UpdateEnable([AppParameter] JToken param)
        {
            // Changes only the enable state, kept apart from the full update routes.
            PortService.UpdateEnable(param);
        }

        /// <summary>
        /// 删除端口
        /// </summary>
        /// <param name="param">参数：Id</param>
        [AppUri("DeletePort")]
        public void DeletePort([AppParameter] string param)
        {
            PortService.DeletePort(param);
        }

        /// <summary>
        /// 批量删除端口
        /// </summary>
        /// <param name="param">参数：端口Id数组，以“、”相隔</param>
        [AppUri("DeletePortList")]
        public void DeletePortList([AppParameter] string param)
        {
            // The id list is passed as one string; splitting is left to the service, so the
            // separator must match it.
            PortService.DeletePortList(param);
        }

        /// <summary>
        /// 获取端口
        /// </summary>
        /// <param name="param">参数：Id</param>
        [AppUri("GetPort")]
        public JToken GetPort([AppParameter] string param)
        {
            return PortService.GetPort(param);
        }

        /// <summary>
        /// 获取端口列表
        /// </summary>
        /// <param name="param">参数：父级端口ID，CPU ID</param>
        /// <returns>端口Json列表 [{....}]</returns>
        [AppUri("GetPortList")]
        public JArray GetPortList([AppParameter] string param)
        {
            // The parent port id and CPU id share one string parameter parsed by the service.
            return PortService.GetPortList(param);
        }

        /// <summary>
        /// 获取端口列表
        /// </summary>
        /// <param name="param">参数：Enable，CPU ID</param>
        /// <returns>端口Json列表 [{....}]</returns>
        [AppUri("GetPortListByEnable")]
        public JArray GetPortListByEnable([AppParameter] JToken param)
        {
            // The filter values come in a JSON body; results are returned unchanged.
            return PortService.GetPortListByEnable(param);
        }

        /// <summary>
        /// 获取端口列表
        /// </summary>
        /// <param name="param">参数：TypeName，CPU ID</param>
        /// <returns>端口Json列表 [{....}]</returns>
        [AppUri("GetPortListByTypeName")]
        public JArray GetPortListByTypeName([AppParameter] JToken param)
        {
            // Filters ports of one CPU by type name given in the JSON body.
            return PortService.GetPortListByTypeName(param);
        }
    }
}
