namespace PelmeDor.Common
{
    /// <summary>
    /// 阿里云MQTT协议端模块
    /// </summary>
    public static class MQTTAliyunModule
    {
        /// <summary>
        /// 获取阿里云MQTT协议端模块代号
        /// </summary>
        /// <returns></returns>
        public static int GetCode()
        {
            // The code is the runtime string hash, which is not guaranteed stable across .NET
            // versions or platforms, so it should not be persisted or compared between processes
            // built differently.
            return "MQTTAliyun".GetHashCode();
        }
    }
}
