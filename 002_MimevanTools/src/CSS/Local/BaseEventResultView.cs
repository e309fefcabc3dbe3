/*
 * Lets a caller chain callbacks on a result, each run only for its status: Success for Code 200
 * with Data, Error for 500 with Data cast to Exception, and Fail for any other code except 404. A
 * 404 result triggers none of the three, and each method returns this so calls can be chained.
 */
using Mimevan.Tools.App.Local;
using System;

namespace Mimevan.Tools.CSS.Local
{
    /// <summary>
    /// 时间回调结果视图
    /// </summary>
    public class BaseEventResultView : BaseResultView, IEventResultView
    {
        public IEventResultView Success(Action<object> action)
        {
            if (200 == Code)
            {
                action(Data);
            }
            return this;
        }

        public IEventResultView Fail(Action<int, string> action)
        {
            if (200 != Code && 404 != Code && 500 != Code)
            {
                action(Code, Info);
            }
            return this;
        }

        public IEventResultView Error(Action<Exception> action)
        {
            if (500 == Code)
            {
                // The cast throws InvalidCastException if a 500 result carries Data that is not an
                // Exception.
                action((Exception)Data);
            }
            return this;
        }

        /// <summary>
        /// 默认构造
        /// </summary>
        public BaseEventResultView() { }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="result"></param>
        public BaseEventResultView(IResultView result)
        {
            Code = result.Code;
            Info = result.Info;
            Data = result.Data;
        }
    }
}
