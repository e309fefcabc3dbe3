/*
 * Base for clients of a server session. It keeps the session passed to its constructor as
 * AppParent, builds requests carrying a URL and a data object, and forwards them to the session's
 * Run method, returning its response. Dispose clears the session, so Request cannot be used
 * afterwards.
 */
using Mimevan.Tools.App.Local;

namespace Mimevan.Tools.CSS.Local
{
    /// <summary>
    /// 请求基类
    /// </summary>
    public class BaseServerClient : IServerClient, IAppObject, IAppChildren<IServerSession>
    {
        public IServerSession AppParent { get; set; }

        /// <summary>
        /// 释放
        /// </summary>
        public virtual void Dispose()
        {
            this.AppParent = null;
        }

        /// <summary>
        /// 请求基类
        /// </summary>
        public BaseServerClient(IServerSession session)
        {
            AppParent = session;
        }

        /// <summary>
        /// 发送请求
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        protected IAppResponse Request(IAppRequest request)
        {
            return AppParent.Run(request);
        }

        /// <summary>
        /// 生成请求对象
        /// </summary>
        /// <param name="url"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        protected IAppRequest GenerateRequest(string url, object param)
        {
            AppRequest request = new AppRequest();
            request.Url = url;
            request.Data = param;
            return request;
        }
    }
}
