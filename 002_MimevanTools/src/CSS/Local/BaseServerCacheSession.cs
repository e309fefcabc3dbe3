/*
 * Session that resolves the request's Url to an IAppEndPoint through the parent repository and
 * runs it with RunFromCache. A Url that is unknown, or bound to something that is not an endpoint,
 * produces a 404 AppResponse whose Data is a "Not Found!" exception instead of throwing.
 */
using Mimevan.Tools.App.Local;
using System;
using System.Diagnostics;

namespace Mimevan.Tools.CSS.Local
{
    /// <summary>
    /// 具有缓存容器的会话对象
    /// </summary>
    [DebuggerStepThrough]
    internal class BaseServerCacheSession: IServerSession
    {
        public IAppReptile AppParent { get => __AppParent; set => __AppParent = value; }

        public BaseServerCacheSession(IAppReptile param)
        {
            __AppParent = param;
        }

        public IAppResponse Run(IAppRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("无法获取请求对象");
            }
            var endPoint = __AppParent.GetObjectByName(request.Url) as IAppEndPoint;
            if (endPoint != null)
            {
                var response = endPoint.RunFromCache(request);
                return response;
            }
            else
            {
                var response = new AppResponse();
                response.Url = request.Url;
                response.Code = 404;
                response.Data = new Exception("Not Found!");
                return response;
            }
        }

        /// <summary>
        /// Only drops the parent reference, so calling Run after Dispose throws
        /// NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            __AppParent = null;
        }

        private IAppReptile __AppParent;
    }
}
