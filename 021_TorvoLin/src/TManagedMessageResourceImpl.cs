/*
 * Two wrappers that hold a resource in Tag so it can be attached to a message; they differ in what
 * Dispose does to that resource. The managed wrapper only drops its reference. The unmanaged
 * wrapper releases the object through a callback or through its IDisposable implementation and
 * logs any failure.
 */
using System;
using NLog;

namespace TorvoLin {

    public class TManagedMessageResourceImpl<T> : ITMessageResource<T> {

        private T __Tag;

        public T Tag {
            get {
                return this.__Tag;
            }
            set {
                this.__Tag = value;
            }
        }

        /// <summary>
        /// Only resets Tag to its default value; the wrapped object itself is not disposed.
        /// </summary>
        public void Dispose () {
            this.__Tag = default(T);
        }

        public TManagedMessageResourceImpl () {

        }

        public TManagedMessageResourceImpl (T param) {
            this.__Tag = param;
        }
    }

    public class TUnmanagedMessageResourceImpl<T> : ITMessageResource<T> {

        private T __Tag;

        public T Tag {
            get {
                return this.__Tag;
            }
            set {
                this.__Tag = value;
            }
        }

        private Action<T> __OnDispose;

        public Action<T> OnDispose {
            get {
                return this.__OnDispose;
            }
            set {
                this.__OnDispose = value;
            }
        }

        /// <summary>
        /// A null Tag makes Dispose do nothing. Otherwise OnDispose, when set, takes precedence
        /// over IDisposable, and exceptions from either are logged and swallowed. Tag is cleared in
        /// every case, even when the object could not be released, so a second Dispose does
        /// nothing.
        /// </summary>
        public void Dispose () {
            if (this.__Tag != null) {
                if (this.__OnDispose != null) {
                    try {
                        this.__OnDispose(this.__Tag);
                    } catch (Exception e) {
                        Type t = this.__Tag.GetType();
                        String n = t.FullName;
                        TUnmanagedMessageResourceImpl<T>.log.Error(e, "消息资源销毁回调函数调用失败: ResourceType: {0}", n);
                    }
                } else {
                    IDisposable res = this.__Tag as IDisposable;
                    if (res == null) {
                        Type t = this.__Tag.GetType();
                        String n = t.FullName;
                        TUnmanagedMessageResourceImpl<T>.log.Error("非托管资源未实现资源销毁的接口: ResourceType: {0}", n);
                    } else {
                        try {
                            res.Dispose();
                        } catch (Exception e) {
                            Type t = this.__Tag.GetType();
                            String n = t.FullName;
                            TUnmanagedMessageResourceImpl<T>.log.Error(e, "消息资源销毁回调函数调用失败: ResourceType: {0}", n);
                        }
                    }
                }
                this.__Tag = default(T);
            }
        }

        public TUnmanagedMessageResourceImpl () {

        }

        public TUnmanagedMessageResourceImpl (T param) {
            this.__Tag = param;
        }

        /// <summary>
        /// The callback receives the wrapped resource, which lets objects that do not implement
        /// IDisposable still be released.
        /// </summary>
        public TUnmanagedMessageResourceImpl (T res, Action<T> callBack) {
            this.__Tag = res;
            this.__OnDispose = callBack;
        }

        private static Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
