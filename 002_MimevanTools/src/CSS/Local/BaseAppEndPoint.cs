/*
 * Executes one mapped method for a request and wraps the outcome in an AppResponse. The endpoint's
 * factory supplies the MethodInfo, the optional parameter type and the id of the parent object.
 * AppParent resolves that id to the object whose value is the target instance. Run, RunFromCache
 * and RunFromScope differ only in how that instance is obtained: through GetValue, through
 * GetValueFromCache, or through GetValueFromScope with the scope id. Errors raised inside the try
 * block do not escape; they become Code 500 responses.
 */
using Newtonsoft.Json;
using System;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;

namespace Mimevan.Tools.CSS.Local {
    /// <summary>
    /// 基础APP端点
    /// </summary>
    internal class BaseAppEndPoint : IAppEndPoint {

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        private IAppReptile __AppParent;
        /// <summary>
        /// 上级
        /// </summary>
        public IAppReptile AppParent {
            get { return __AppParent; }
            set { __AppParent = value; }
        }

        private IAppEndPointFactory __Factory;
        /// <summary>
        /// 工厂
        /// </summary>
        internal IAppEndPointFactory Factory {
            get { return __Factory; }
            set { __Factory = value; }
        }

        /// <summary>
        /// 运行
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>响应</returns>
        public IAppResponse Run(IAppRequest param) {
            // A null request is rejected before the try block, so it throws to the caller instead
            // of producing a 500 response.
            if (param == null) {
                throw new ArgumentNullException("无法获取请求对象");
            }
            AppResponse tmpRes = new AppResponse();
            tmpRes.Url = param.Url;
            Object tmpData = null;
            try {
                // When ParameterType is null, the method is invoked with an empty argument array.
                // Otherwise the request Data is first converted to ParameterType, and a conversion
                // failure (ArgumentException) lands in the catch below.
                if (__Factory.ParameterType != null) {
                    Object tmpParam = param.GetParameter(__Factory.ParameterType);
                    // The looked-up object is cast with as. If it is not an IAppBean, the cast
                    // gives null, GetValue throws NullReferenceException, and the response becomes
                    // 500. Exceptions thrown by the invoked method arrive wrapped by reflection in
                    // TargetInvocationException, and that wrapper is what ends up as Data.
                    tmpData = __Factory.RequestMethod.Invoke((__AppParent.GetObjectById(__Factory.ParentFactoryId) as IAppBean).GetValue(), new Object[] { tmpParam });
                } else {
                    tmpData = __Factory.RequestMethod.Invoke((__AppParent.GetObjectById(__Factory.ParentFactoryId) as IAppBean).GetValue(), new Object[] { });
                }
                tmpRes.Code = 200;
                tmpRes.Data = tmpData;
            } catch (Exception tmpEx) {
                // Failure contract: the exception is logged, then Code is set to 500 and Data
                // holds the exception object itself.
                tmpRes.Code = 500;
                tmpRes.Data = tmpEx;
                log.Error(tmpEx);
            }
            return tmpRes;
        }

        /// <summary>
        /// 运行
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>响应</returns>
        public IAppResponse RunFromCache(IAppRequest param) {
            if (param == null) {
                throw new ArgumentNullException("无法获取请求对象");
            }
            AppResponse tmpRes = new AppResponse();
            tmpRes.Url = param.Url;
            Object tmpData = null;
            try {
                if (__Factory.ParameterType != null) {
                    Object tmpParam = param.GetParameter(__Factory.ParameterType);
                    // Same flow as Run, but the target instance comes from the parent's cache
                    // through IAppCacheBean.
                    tmpData = __Factory.RequestMethod.Invoke((__AppParent.GetObjectById(__Factory.ParentFactoryId) as IAppCacheBean).GetValueFromCache(), new Object[] { tmpParam });
                } else {
                    tmpData = __Factory.RequestMethod.Invoke((__AppParent.GetObjectById(__Factory.ParentFactoryId) as IAppCacheBean).GetValueFromCache(), new Object[] { });
                }
                tmpRes.Code = 200;
                tmpRes.Data = tmpData;
            } catch (Exception tmpEx) {
                tmpRes.Code = 500;
                tmpRes.Data = tmpEx;
                log.Error(tmpEx);
            }
            return tmpRes;
        }

        /// <summary>
        /// 运行
        /// </summary>
        /// <param name="param">参数</param>
        /// <param name="scopeId">范围ID</param>
        /// <returns>响应</returns>
        public IAppResponse RunFromScope(IAppRequest param, String scopeId) {
            if (param == null) {
                throw new ArgumentNullException("无法获取请求对象");
            }
            AppResponse tmpRes = new AppResponse();
            tmpRes.Url = param.Url;
            Object tmpData = null;
            try {
                if (__Factory.ParameterType != null) {
                    Object tmpParam = param.GetParameter(__Factory.ParameterType);
                    // Same flow as Run, but the target instance comes from the parent through
                    // IAppScopeBean, with scopeId passed on unchanged.
                    tmpData = __Factory.RequestMethod.Invoke((__AppParent.GetObjectById(__Factory.ParentFactoryId) as IAppScopeBean).GetValueFromScope(scopeId), new Object[] { tmpParam });
                } else {
                    tmpData = __Factory.RequestMethod.Invoke((__AppParent.GetObjectById(__Factory.ParentFactoryId) as IAppScopeBean).GetValueFromScope(scopeId), new Object[] { });
                }
                tmpRes.Code = 200;
                tmpRes.Data = tmpData;
            } catch (Exception tmpEx) {
                tmpRes.Code = 500;
                tmpRes.Data = tmpEx;
                log.Error(tmpEx);
            }
            return tmpRes;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose() {
            __Factory = null;
            __AppParent = null;
        }

        /// <summary>
        /// 返回表示当前对象的字符串
        /// </summary>
        /// <returns>字符串</returns>
        public override String ToString() {
            return __Factory.ToString();
        }

    }

}
