/*
 * Declares updating a whole list of COM ports passed as one JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// COM（串口）业务服务。
    /// </summary>
    public interface ICOMPortBusinessService
    {
        void UpdateCOMList(JArray param);
    }
}
