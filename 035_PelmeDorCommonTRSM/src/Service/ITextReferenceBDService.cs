using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{
    /// <summary>
    /// 文本引用应用服务接口
    /// </summary>
    public interface ITextReferenceBDService
    {
        /// <summary>
        /// 根据键获取名称元素对象
        /// </summary>
        /// <param name="param">参数</param>
        string GetNameByKey(JToken param);
    }
}
