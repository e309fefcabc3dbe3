namespace ValriNia.P600
{
    using ValriNia.Framework.Impl;
    using TorvoLin;

    /// <summary>
    /// App-wide settings and shared objects; every member is settable, so any of them may be null
    /// until assigned. UserRole is a plain int whose allowed values are not limited by this
    /// contract.
    /// </summary>
    public interface ITAppConfiguration
    {
        #region 抽象属性

        /// <summary>
        /// 语言
        /// </summary>
        string Language { set; get; }

        /// <summary>
        /// 用户角色
        /// </summary>
        int UserRole { set; get; }

        #endregion

        #region 对象

        /// <summary>
        /// 语言助手
        /// </summary>
        TorvoLin.ILanguageHelper LanguageHelper { get; set; }

        /// <summary>
        /// GUI堆栈
        /// </summary>
        TorvoLin.IGUIStack GUIStack { set; get; }

        /// <summary>
        /// TDI工厂管理者
        /// </summary>
        ITDIFactoryManager TDIFactoryManager { set; get; }

        /// <summary>
        /// TDD工厂管理者
        /// </summary>
        ITDDFactoryManager TDDFactoryManager { set; get; }

        /// <summary>
        /// 服务端数据引擎
        /// </summary>
        ITAppEngine AppEngine { get; set; }

        #endregion
    }
}
