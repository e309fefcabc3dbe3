/*
 * Result view whose Data holds a JSON string, which Get<T> turns into T with Json.NET.
 */
using Newtonsoft.Json;

namespace Mimevan.Tools.CSS.Local
{
    /// <summary>
    /// 基础的字符串数据为JSON字符串的结果视图
    /// </summary>
    public class BaseJsonStringDataResultView : BaseResultView, IJsonStringDataResultView
    {
        public T Get<T>()
        {
            // Data must be a string or the cast throws, and each call parses the text again rather
            // than keeping the result.
            return JsonConvert.DeserializeObject<T>((string)Data);
        }

        /// <summary>
        /// 默认构造
        /// </summary>
        public BaseJsonStringDataResultView() { }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="result"></param>
        public BaseJsonStringDataResultView(IResultView result)
        {
            Code = result.Code;
            Info = result.Info;
            Data = result.Data;
        }
    }
}
