namespace Mimevan.Tools.App.Local
{
    /// <summary>
    ///     定义了<see cref="T:Mimevan.Tools.App.Local.IAppBean" />的作用域类型
    /// </summary>
    public enum AppScopeEnum
    {
        /// <summary>
        ///     全局级
        ///     <para />
        ///     在应用生命周期中不允许信息隔离
        /// </summary>
        Global,

        /// <summary>
        ///     区域级
        ///     <para />
        ///     允许将信息分隔到不同的工厂空间中
        /// </summary>
        Session
    }
}
