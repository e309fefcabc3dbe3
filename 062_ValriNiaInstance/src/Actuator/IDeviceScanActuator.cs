using Newtonsoft.Json.Linq;
using TorvoLin;


namespace ValriNia.Instance.Actuator
{
    /// <summary>
    /// 扫描服务接口
    /// </summary>
    public interface IDeviceScanActuator 
    {

        /// <summary>
        /// 扫描设备
        /// </summary>
        /// <param name="param"></param>
        void Scan(JToken param);
    }
}
