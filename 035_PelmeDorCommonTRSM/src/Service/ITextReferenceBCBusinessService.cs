using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{
    /// <summary>
    /// 文本引用业务服务接口
    /// </summary>
    public interface ITextReferenceBCBusinessService
    {
        /// <summary>
        /// 根据父项获取名称元素对象
        /// </summary>
        /// <param name="param">参数</param>
        string GetNameByParentId(string param);
    }
}
