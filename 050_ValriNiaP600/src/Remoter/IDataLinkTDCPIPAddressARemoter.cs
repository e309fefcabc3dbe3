/*
 * Declares UpdateIPAddress, which takes a JSON token and returns nothing.
 */
namespace ValriNia.P600.Remoter
{
    using Newtonsoft.Json.Linq;

    public interface IDataLinkTDCPIPAddressARemoter
    {
        #region 方法

        void UpdateIPAddress(JToken param);

        #endregion
    }
}
