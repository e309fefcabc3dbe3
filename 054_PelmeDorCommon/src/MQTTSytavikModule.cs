namespace PelmeDor.Common {
    /// <summary>
    /// 创恒MQTT模块
    /// </summary>
    public static class MQTTSytavikModule {
        /// <summary>
        /// 获取模块编号
        /// </summary>
        /// <returns>模块编号</returns>
        public static int GetCode() {
            // String.GetHashCode is not guaranteed to be stable across runtimes or processes, so
            // this code must not be persisted or compared between them.
            return "MQTTSytavik".GetHashCode();
        }
    }
}
