/*
 * Result view contract that registers success, fail (int, string) and error callbacks; each
 * returns an IEventResultView, so the calls can chain.
 */
using System;

namespace Mimevan.Tools.CSS.Local
{
    public interface IEventResultView : IResultView
    {
        IEventResultView Success(Action<object> action);

        IEventResultView Fail(Action<int, string> action);

        IEventResultView Error(Action<Exception> action);
    }
}
