using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    /// <summary>
    /// 地址配置服务
    /// </summary>
    public interface ITGVMGlobalAddressConfigService
    {
        /// <summary>
        /// 生成地址分量体合
        /// </summary>
        /// <param name="param">整型长整型</param>
        /// <returns></returns>
        JToken GenerateAddress(int param);
        /// <summary>
        /// 连接地址分量体合
        /// </summary>
        /// <param name="param">地址分量体合</param>
        /// <returns></returns>
        string JoinAddress(JToken param);
    }
}

namespace PelmeDor.Common.CALVOMEX
{
    /// <summary>
    /// 存储区域名称
    /// </summary>
    public static class CALVOMEXStorageAreaEnum
    {
        /// <summary>
        /// Storage area names are plain string constants, not an enum, so the values can be
        /// compared and stored as text.
        /// </summary>
        public const string M2 = "M2";
        public const string M3 = "M3";
        public const string I = "I";
        public const string Q = "Q";
        public const string None = "None";
    }
}
