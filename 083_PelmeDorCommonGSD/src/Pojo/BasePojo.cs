/*
 * Supplies do-nothing defaults for IPojo and IDisposable: AddData ignores its token, ToView
 * returns null, and Dispose releases nothing unless a subclass overrides them.
 */
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Pojo
{
    public abstract class BasePojo: IPojo, IDisposable
    {
        #region Implement of IPojo
        public virtual void AddData(JToken param) { }

        public virtual JToken ToView()
        {
            return null;
        }
        #endregion

        #region Implement of IDisposable
        public virtual void Dispose()
        {

        }
        #endregion
    }
}
