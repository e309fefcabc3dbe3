using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 控制器CAN端口控制类
    /// </summary>
    [AppControllerAttribute("/CAN")]
    public class CANPortController
    {
        /// <summary>
        /// 端口服务接口
        /// </summary>
        [AppResource("CANPortService")]
        public ICANPortService PortService;

        /// <summary>
        /// 添加端口
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("AddPort")]
        public void AddPort([AppParameter] JToken param)
        {
            // Pure pass-through: the body and its validation rules come from the service, and the
            // route returns nothing, so a caller gets no id back from adding a CAN port.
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
            // The whole string is handed on unsplit; the service parses the separated id list, so
            // the separator written in the doc comment must match what that service expects.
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
            // Both the parent port id and CPU id arrive packed in one string, and parsing is left
            // to the service.
            return PortService.GetPortList(param);
        }
    }
}
