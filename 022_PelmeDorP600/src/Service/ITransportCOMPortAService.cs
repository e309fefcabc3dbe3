namespace PelmeDor.P600.Service
{
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// 传送者：通讯端口业务(COM)
    /// </summary>
    public interface ITransportCOMPortAService
    {
        /// <summary>
        /// 更新端口动作
        /// </summary>
        /// <param name="param">通讯端口</param>
        void UpdatePort(JToken param);
    }
}
