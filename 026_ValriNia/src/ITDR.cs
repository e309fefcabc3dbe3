using System;

namespace ValriNia
{
    /// <summary>
    /// TDR
    /// </summary>
    public interface ITDR
    {
        /// <summary>
        /// 編號
        /// </summary>
        String Id { get; set; }
        /// <summary>
        /// 節點
        /// </summary>        
        ITDN Node { get; set; }
    }
}
