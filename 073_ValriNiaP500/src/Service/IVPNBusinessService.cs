using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Service
{
    /// <summary>
    /// Manages the local VPN: account registration, config file, network cards and running state.
    /// </summary>
    public interface IVPNBusinessService
    {
        /// <summary>
        /// 注册VPN账户
        /// </summary>
        bool RegisterVPNAccount(JToken param);

        /// <summary>
        /// 是否存在VPN配置信息的文件
        /// </summary>
        bool HasConfig();

        /// <summary>
        /// 获取VPN网卡信息
        /// </summary>
        JArray GetVPNNetworkCardList();

        /// <summary>
        /// 获取运行状态
        /// </summary>
        int GetVPNStatus();
        /// <summary>
        /// Start, Stop and Toggle control the VPN connection; RemoveConfig deletes its config.
        /// </summary>
        void Start();

        void Stop();

        void Toggle();

        void RemoveConfig();
    }
}
