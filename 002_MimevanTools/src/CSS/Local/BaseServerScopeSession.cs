/*
 * Session that resolves the request's Url through the parent repository and runs the endpoint with
 * RunFromScope. It passes on every call the scope id given at construction or later set through
 * ScopeId. A Url that is unknown, or not bound to an endpoint, gives a 404 AppResponse with a "Not
 * Found!" exception as Data rather than an error.
 */
using Mimevan.Tools.App.Local;
using System;
using System.Diagnostics;

namespace Mimevan.Tools.CSS.Local
{
    /// <summary>
    /// 自动释放非单例对象域的会话对象
    /// </summary>
    [DebuggerStepThrough]
    internal class BaseServerScopeSession: IServerSession
    {
        public IAppReptile AppParent { get => __AppParent; set => __AppParent = value; }
        public string ScopeId { get => __ScopeId; set => __ScopeId = value; }

        public BaseServerScopeSession(IAppReptile param, String scopeId)
        {
            __AppParent = param;
            __ScopeId = scopeId;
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
                var response = endPoint.RunFromScope(request, __ScopeId);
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
        /// Clears only the parent reference and keeps the scope id; calling Run afterwards throws
        /// NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            __AppParent = null;
        }

        private IAppReptile __AppParent;

        private String __ScopeId;
    }
}
