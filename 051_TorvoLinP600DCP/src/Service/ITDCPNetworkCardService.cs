using Newtonsoft.Json.Linq;

namespace TorvoLin.P600.DCP.Service
{
    /// <summary>
    /// P600 DCP协议标准分析管理服务接口
    /// </summary>
    public interface ITDCPNetworkCardService
    {

        #region 二、管理
        

        /// <summary>
        /// 获得网卡列表
        /// </summary>
        /// <returns></returns>
        JArray GetCardList();

        #endregion
    }
}
