using TorvoLin;
using ValriNia.Framework;


namespace ValriNia.Instance
{
    /// <summary>
    /// 管理中心全局配置定义
    /// </summary>
    public interface ITAppConfiguration
    {

        /// <summary>
        /// 语言缩写名称
        /// </summary>
        string Language { get; set; }

        /// <summary>
        /// 用户角色
        /// </summary>
        int UserRole { get; set; }

        /// <summary>
        /// 多语言管理器
        /// </summary>
        TorvoLin.ILanguageHelper LanguageHelper { get; set; }

        /// <summary>
        /// GUI容器管理器
        /// </summary>
        TorvoLin.IGUIStack GUIStack { get; set; }

        /// <summary>
        /// GUI任务管理器
        /// </summary>
        IGUITask GUITask { get; set; }

        /// <summary>
        /// 消息管理器
        /// </summary>
        ITMessageManager MessageManager { get; set; }

        /// <summary>
        /// GUI日志
        /// </summary>
        TorvoLin.ILoggerGUIProxy LoggerGUI { get; set; }

        /// <summary>
        /// 主窗口
        /// </summary>
        ITMainWindow MainWindow { get; set; }

        /// <summary>
        /// 扫描仪工厂管理器
        /// </summary>
        ITSIFactoryManager TSIFactoryManager { get; set; }

        /// <summary>
        /// 设备驱动服务管理器
        /// </summary>
        ITDSManager TDSManager { get; set; }

        /// <summary>
        /// 扫描器服务管理器
        /// </summary>
        ITSTManager TSTManager { get; set; }

        /// <summary>
        /// 设备信息服务管理器
        /// </summary>
        ITDTManager TDTManager { get; set; }

        /// <summary>
        /// 文件服务管理器
        /// </summary>
        ITDDFManager TDDFManager { get; set; }

        /// <summary>
        /// 取图驱动服务工厂管理器
        /// </summary>
        ITFBUFactoryManager TFBUFactoryManager { get; set; }

        /// <summary>
        /// 系统校时服务管理器
        /// </summary>
        ITNTPManager TNTPManager { get; set; }

        /// <summary>
        /// 采集管理器
        /// </summary>
        ITDDLVManager TDDLVManager { get; set; }

        /// <summary>
        /// 扫描控制器
        /// </summary>
        ITSTC TSTC { get; set; }

        /// <summary>
        /// 扫描配置器
        /// </summary>
        ITRSIC RSIC { get; set; }

        /// <summary>
        /// 视角配置器
        /// </summary>
        ITVSIC VSIC { get; set; }

        /// <summary>
        /// 测头管理逻辑层接口
        /// </summary>
        ITDSIC DSIC { get; set; }

        /// <summary>
        /// 设备信息中心管理器
        /// </summary>
        ITDDCManager TDDCManager { get; set; }

        /// <summary>
        /// 设备网卡工厂管理器
        /// </summary>
        ITDNFactoryManager TDNFactoryManager { get; set; }

        /// <summary>
        /// DHCP逻辑服务器端
        /// </summary>
        ITDNCManager TDNCManager { get; set; }
    }
}
