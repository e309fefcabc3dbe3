namespace PelmeDor.Common.CALVOMEX
{
    /// <summary>
    /// 组态软件配置
    /// </summary>
    public interface ITGVMConfiguration
    {
        /// <summary>
        /// 刷新服务开关
        /// </summary>
        bool ServiceEnable { get; set; }
        /// <summary>
        /// 观察服务开关
        /// </summary>
        bool ObserverEnable { get; set; }
        /// <summary>
        /// 工程ID
        /// </summary>
        string ProjectId { get; set; }
        /// <summary>
        /// 模块配置
        /// </summary>
        string Configuration { get; set; }
        /// <summary>
        /// 资源
        /// </summary>
        string Resource { get; set; }
    }
}
