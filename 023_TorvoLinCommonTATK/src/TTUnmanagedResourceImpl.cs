/*
 * Wraps a value of type T that needs explicit release. Dispose releases it through the OnDispose
 * callback when one is set, and otherwise through the value's own IDisposable. It logs an error if
 * the value has neither or if release throws. Afterwards Tag is reset to default(T), and a null
 * Tag makes Dispose return at once.
 */
using System;
using NLog;

namespace TorvoLin.Common.TATK
{
    public class TTUnmanagedResourceImpl<T> : ITTUnmanagedResource<T>, ITTResource<T>, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        private T __Tag;
        public T Tag
        {
            get { return __Tag; }
            set
            {
                __Tag = value;
            }
        }

        private Action<T> __OnDispose;
        public Action<T> OnDispose
        {
            get { return __OnDispose; }
            set { __OnDispose = value; }
        }

        public void Dispose()
        {
            // For a reference-type T, the reset at the end makes a second Dispose return here; for
            // a value-type T this test is never true.
            if (__Tag == null)
            {
                return;
            }
            // A callback takes priority, and the value's own Dispose is then not called, so the
            // callback must release the value fully.
            if (__OnDispose != null)
            {
                try
                {
                    __OnDispose(__Tag);
                }
                catch (Exception ex)
                {
                    Type tt___ = __Tag.GetType();
                    string tn___ = tt___.FullName;
                    log.Error(ex, "任务资源销毁回调函数调用失败: ResourceType: {0}", tn___);
                }
            }
            else
            {
                IDisposable d = __Tag as IDisposable;
                if (d == null)
                {
                    Type t__ = __Tag.GetType();
                    string tn = t__.FullName;
                    log.Error("非托管资源未实现资源销毁的接口: ResourceType: {0}", tn);
                }
                else
                {
                    try
                    {
                        d.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Type t__ = __Tag.GetType();
                        string tn = t__.FullName;
                        log.Error(ex, "任务资源销毁回调函数调用失败: ResourceType: {0}", tn);
                    }
                }
            }
            __Tag = default(T);
        }

        public TTUnmanagedResourceImpl()
        {
        }

        public TTUnmanagedResourceImpl(T param)
        {
            __Tag = param;
        }

        /// <summary>
        /// Pairs a value with its release callback, as needed for values such as an IntPtr handle
        /// that do not implement IDisposable.
        /// </summary>
        public TTUnmanagedResourceImpl(T res, Action<T> callBack)
        {
            __Tag = res;
            __OnDispose = callBack;
        }
    }
}
