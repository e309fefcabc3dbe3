/*
 * Disposable contract whose Startup takes no arguments, leaving the settable ParamJToken as its
 * only input member.
 */
namespace ValriNia.P600.Service
{
    using Newtonsoft.Json.Linq;
    using System;

    public interface IDataLinkCI610FBUAService : IDisposable
    {
        #region 属性

        JToken ParamJToken { get; set; }

        #endregion

        #region 方法

        void Startup();

        #endregion
    }
}
