using System;
using System.Collections.Generic;

namespace ValriNia
{
    /// <summary>
    /// DeviceTreeNodeSorter
    /// </summary>
    public interface ITDNS : IDisposable
    {
        /// <summary>
        /// 排序
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        List<ITDN> Sort(List<ITDN> param);
    }
}
