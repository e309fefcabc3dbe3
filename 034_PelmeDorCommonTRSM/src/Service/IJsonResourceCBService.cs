/*
 * Declares a single contract that deletes resources given as one string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{
    /// <summary>
    /// 删除资源
    /// </summary>
    public interface IJsonResourceCBService
    {
        /// <summary>
        /// Takes the argument as raw text, not a parsed JToken.
        /// </summary>
        void DeleteResourceList(string param);
    }
}
