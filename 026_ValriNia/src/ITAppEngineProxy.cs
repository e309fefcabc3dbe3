using System;

namespace ValriNia
{
    /// <summary>
    /// 空间数据管理引擎代理
    /// </summary>
    public interface ITAppEngineProxy : ITAppEngine,IDisposable
    {
        /// <summary>
        /// 空间数据管理引擎
        /// </summary>
        ITAppEngine Engine { get; set; }

    }
}
