/*
 * Declares updating a whole list of ETH ports passed as one JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// ETH口业务服务。
    /// </summary>
    public interface IETHPortBusinessService
    {
        void UpdateETHList(JArray param);
    }
}
