/*
 * Two clients send requests through a server session and pick a callback by response code. A 200
 * calls the success callback with the response data, 500 and 404 cast the data to Exception and
 * call the error callback, and any other code calls neither. BaseEventServerClient keeps one
 * pending request, built by CreateRequest and configured with Success and Error before Request
 * runs it synchronously. BaseConcurrentEventServerClient gives each CreateRequest its own
 * AppRequester and tracks it in a lock-guarded list until it runs or the client is disposed.
 * Callbacks and Request are then called on that returned requester.
 */
using Mimevan.Tools.App.Local;
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Mimevan.Tools.CSS.Local
{
    /// <summary>
    /// 请求基类
    /// </summary>
    public class BaseConcurrentEventServerClient : BaseServerClient,IEventServerClient, IAppChildren<IServerSession>
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Holds every requester created but not yet run. Dispose sets it to null, so CreateRequest
        /// must not be called after Dispose.
        /// </summary>
        private List<IDisposable> ServerClientList;

        /// <summary>
        /// 生成请求对象
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="param"></param>
        public IEventServerClient CreateRequest(string uri, object param)
        {
            // The requester keeps this client as its parent so it can reach the session and remove
            // itself from the list once it has run.
            var requester = new AppRequester();
            requester.AppParent = this;
            requester.CreateRequest(uri,param);
            // The returned object is the requester, not this client, so chained Success, Error and
            // Request calls act on that requester.
            AddClient(requester);
            return requester;
        }

        /// <summary>
        /// 绑定成功响应
        /// </summary>
        /// <param name="action"></param>
        public IEventServerClient Success(Action<object> action)
        {
            return null;
        }

        /// <summary>
        /// 绑定异常响应
        /// </summary>
        /// <param name="action"></param>
        public IEventServerClient Error(Action<Exception> action)
        {
            return null;
        }

        /// <summary>
        /// 发送请求
        /// </summary>
        public void Request()
        {
        }

        /// <summary>
        /// 释放
        /// </summary>
        public override void Dispose()
        {
            lock (lockObj)
            {
                if (ServerClientList != null)
                {
                    // Under lockObj, so a requester finishing on another thread during Dispose cannot
                    // change the list while it is being enumerated.
                    foreach (var item in ServerClientList)
                    {
                        // Disposing a pending requester drops its request, its callbacks and its
                        // parent link.
                        item.Dispose();
                    }
                    ServerClientList.Clear();
                    ServerClientList = null;
                }
            }
            // The session reference is cleared only after the list has been emptied.
            base.Dispose();
        }
        /// <summary>
        /// Guards ServerClientList for AddClient, RemoveClient and Dispose, which can run on
        /// different threads.
        /// </summary>
        object lockObj = new object();
        public BaseConcurrentEventServerClient(IServerSession session) : base(session)
        {
            // The capacity of 10 is only a starting size; the list grows when more requests are
            // pending.
            ServerClientList = new List<IDisposable>(10);
        }

        public void AddClient(IEventServerClient param)
        {
            lock (lockObj)
            {
                ServerClientList.Add(param);
            }
        }

        public void RemoveClient(IEventServerClient param)
        {
            lock (lockObj)
            {
                // The null check lets a requester that finishes after Dispose remove itself
                // without error.
                if (ServerClientList != null)
                {
                    ServerClientList.Remove(param);
                }
            }
        }


        /// <summary>
        /// 请求基类
        /// </summary>
        internal class AppRequester : IEventServerClient, IAppChildren<BaseConcurrentEventServerClient>
        {
            public BaseConcurrentEventServerClient AppParent { get; set; }


            private IAppRequest Requester;
            private Action<object> OnSuccess;
            private Action<Exception> OnError;
            /// <summary>
            /// 生成请求对象
            /// </summary>
            /// <param name="uri"></param>
            /// <param name="param"></param>
            public IEventServerClient CreateRequest(string uri, object param)
            {
                var request = new AppRequest();
                request.Url = uri;
                request.Data = param;
                this.Requester = request;
                return this;
            }

            /// <summary>
            /// 绑定成功响应
            /// </summary>
            /// <param name="action"></param>
            public IEventServerClient Success(Action<object> action)
            {
                this.OnSuccess = action;
                return this;
            }

            /// <summary>
            /// 绑定异常响应
            /// </summary>
            /// <param name="action"></param>
            public IEventServerClient Error(Action<Exception> action)
            {
                this.OnError = action;
                return this;
            }

            /// <summary>
            /// 发送请求
            /// </summary>
            public void Request()
            {
                // Runs synchronously on the caller's thread. The stopwatch times only the
                // session's Run call and reports it in milliseconds.
                log.Debug("请求：" + Requester.ToString());
                Stopwatch sw = new Stopwatch();
                sw.Start();
                // Reaches the session through the owning client, so this must happen before the
                // parent link is cleared below, while the owning client still holds its session.
                var response = this.AppParent.AppParent.Run(this.Requester);
                sw.Stop();
                string time = string.Format("请求耗时: {0} 毫秒", sw.ElapsedMilliseconds);
                log.Debug(time + "; 响应：" + response.ToString());
                // Unregistering before the callbacks run means that a callback which disposes the
                // owning client no longer reaches this requester.
                if (this.AppParent != null)
                {
                    this.AppParent.RemoveClient(this);
                    this.AppParent = null;
                }
                //发送响应事件
                if (response.Code == 200)
                {
                    if (this.OnSuccess != null)
                    {
                        this.OnSuccess(response.Data);
                    }
                }
                else if (response.Code == 500)
                {
                    if (this.OnError != null)
                    {
                        // For 500 and 404 the response data must be an Exception or null; any
                        // other type makes the cast throw InvalidCastException.
                        this.OnError((Exception)response.Data);
                    }
                }
                else if (response.Code == 404)
                {
                    if (this.OnError != null)
                    {
                        this.OnError((Exception)response.Data);
                    }
                }
                // After the callbacks the requester drops its request, callbacks and parent, so
                // each requester is single-use and must not be run again.
                Dispose();
            }

            /// <summary>
            /// 释放
            /// </summary>
            public void Dispose()
            {
                this.AppParent = null;
                this.Requester = null;
                this.OnSuccess = null;
                this.OnError = null;
            }
        }
    }
    /// <summary>
    /// 请求基类
    /// </summary>
    public class BaseEventServerClient : BaseServerClient, IEventServerClient
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        private AppRequester Requester;

        /// <summary>
        /// 生成请求对象
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="param"></param>
        public IEventServerClient CreateRequest(string uri, object param)
        {
            // Any earlier pending request is dropped, so Request sends only the one built by the
            // latest CreateRequest.
            if (this.Requester != null)
            {
                this.Requester = null;
                GC.Collect();
            }
            this.Requester = new AppRequester();
            this.Requester.Request = base.GenerateRequest(uri, param);
            return this;
        }

        /// <summary>
        /// 绑定成功响应
        /// </summary>
        /// <param name="action"></param>
        public IEventServerClient Success(Action<object> action)
        {
            // Success and Error write into the pending requester, so CreateRequest must come first
            // or these calls throw.
            this.Requester.OnSuccess = action;
            return this;
        }

        /// <summary>
        /// 绑定异常响应
        /// </summary>
        /// <param name="action"></param>
        public IEventServerClient Error(Action<Exception> action)
        {
            this.Requester.OnError = action;
            return this;
        }

        /// <summary>
        /// 发送请求
        /// </summary>
        public void Request()
        {
            log.Debug("请求：" + this.Requester.Request.ToString());
            // Unlike the concurrent client, the requester is kept after the response, so calling
            // Request again resends the same request with the same callbacks.
            var response = this.AppParent.Run(this.Requester.Request);
            log.Debug("响应：" + response.ToString());
            //发送响应事件
            if (response.Code == 200)
            {
                if (this.Requester.OnSuccess != null)
                {
                    this.Requester.OnSuccess(response.Data);
                }
            }
            else if (response.Code == 500)
            {
                if (this.Requester.OnError != null)
                {
                    this.Requester.OnError((Exception)response.Data);
                }
            }
            else if (response.Code == 404)
            {
                if (this.Requester.OnError != null)
                {
                    this.Requester.OnError((Exception)response.Data);
                }
            }
        }

        /// <summary>
        /// 释放
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            // The base call has already cleared the session; this then drops the pending request
            // and both callbacks.
            if (this.Requester != null)
            {
                this.Requester.Request = null;
                this.Requester.OnSuccess = null;
                this.Requester.OnError = null;
                this.Requester = null;
            }
        }

        public BaseEventServerClient(IServerSession session) : base(session)
        {
        }

        /// <summary>
        /// 请求基类
        /// </summary>
        internal class AppRequester
        {
            /// <summary>
            /// Plain holder for the request and its two callbacks, read and written directly by the
            /// outer client.
            /// </summary>
            public IAppRequest Request;
            public Action<object> OnSuccess;
            public Action<Exception> OnError;
        }
    }
}
