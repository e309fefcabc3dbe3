/*
 * Describes a connector bound to one network card by its ID, extending ITRD, which can also report
 * that card's MAC address as text.
 */
using TorvoLin.Common.TATK;

namespace TorvoLin.P600.DCP
{
    public interface ITDCPNetworkConnector : ITRD
    {
        #region 属性
        
        /// <summary>
        /// 网卡ID
        /// </summary>
        string NetworkCardId { get; set; }
        
        #endregion

        
        #region 方法
        
        /// <summary>
        /// 获得MAC地址
        /// </summary>
        /// <returns></returns>
        string GetMACAddress();
        
        #endregion
    }
}
