/*
 * Default session that looks up the request's Url in the parent repository and, if it maps to an
 * IAppEndPoint, returns that endpoint's Run result directly.
 */
using Mimevan.Tools.App.Local;
using System;
using System.Diagnostics;

namespace Mimevan.Tools.CSS.Local
{
    /// <summary>
    /// 基本会话实现
    /// </summary>
    [DebuggerStepThrough]
    internal class BaseServerSession: IServerSession
    {
        public IAppReptile AppParent { get => __AppParent; set => __AppParent = value; }

        public BaseServerSession(IAppReptile param)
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
                var response = endPoint.Run(request);
                return response;
            }
            else
            {
                // A missing or non-endpoint Url is reported as a 404 response carrying a "Not
                // Found!" exception rather than thrown; only a null request throws.
                var response = new AppResponse();
                response.Url = request.Url;
                response.Code = 404;
                response.Data = new Exception("Not Found!");
                return response;
            }
        }

        public void Dispose()
        {
            __AppParent = null;
        }

        private IAppReptile __AppParent;
    }
}
