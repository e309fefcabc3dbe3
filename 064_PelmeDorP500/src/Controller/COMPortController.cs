using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 控制器COM端口控制类
    /// </summary>
    [AppControllerAttribute("/COM")]
    public class COMPortController
    {
        /// <summary>
        /// 端口服务接口
        /// </summary>
        [AppResource("COMPortService")]
        public ICOMPortService PortService;

        /// <summary>
        /// 添加端口
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("AddPort")]
        public string AddPort([AppParameter] JToken param)
        {
            // Unlike the CAN and ETH routes, adding a COM port returns the service's result string
            // to the caller.
            return PortService.AddPort(param);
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
        /// 设置端口
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("UpdateEnable")]
        public void UpdateEnable([AppParameter] JToken param)
        {
            // Kept apart from UpdatePort so only the enable state changes; the body's shape is
            // defined by the service.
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
        /// 获取端口
        /// </summary>
        /// <param name="param">参数：Id</param>
        [AppUri("GetPort")]
        public JToken GetPort([AppParameter] string param)
        {
            return PortService.GetPort(param);
        }

        /// <summary>
        /// 获取端口
        /// </summary>
        /// <param name="param">参数：CPU Id，TypeName</param>
        /// <returns>端口Json列表 {....}</returns>
        [AppUri("GetPortByType")]
        public JToken GetPortByType([AppParameter] JToken param)
        {
            // Takes a JSON body holding the CPU id and type name rather than a plain string,
            // because two values are needed.
            return PortService.GetPortByType(param);
        }

        /// <summary>
        /// 获取端口
        /// </summary>
        /// <param name="param">参数：CPU Id，PortPath</param>
        /// <returns>端口Json列表 {....}</returns>
        [AppUri("GetPortByPath")]
        public JToken GetPortByPath([AppParameter] JToken param)
        {
            // Looks a port up by its path within a CPU; the lookup and any not-found result come
            // from the service.
            return PortService.GetPortByPath(param);
        }

        /// <summary>
        /// 获取端口列表
        /// </summary>
        /// <param name="param">参数：父级端口ID，CPU ID</param>
        /// <returns>端口Json列表 [{....}]</returns>
        [AppUri("GetPortList")]
        public JArray GetPortList([AppParameter] string param)
        {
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
            // Filters by the enable flag; the returned list is passed through untouched.
            return PortService.GetPortListByEnable(param);
        }
    }
}
