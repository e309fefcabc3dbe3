/*
 * Describes one bean type under an id and makes a new BaseAppServiceBean bound to itself and a
 * given container on each GenerateAppObject call. The bean reads FactoryId and BeanType from this
 * object on every lookup, so changing them affects beans already made.
 */
using Mimevan.Tools.App.Local;
using System;

namespace Mimevan.Tools.Bus.Local
{
    [System.Diagnostics.DebuggerStepThrough()]
    internal class BaseAppServiceBeanFactory : IAppServiceBeanFactory, IAppBeanFactory
    {
        /// <summary>
        /// Key of the shared and scoped caches; the scanner sets it to a new GUID string.
        /// </summary>
        private string __FactoryId;

        public string FactoryId
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return __FactoryId;
            }

            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                __FactoryId = value;
            }
        }


        private Type __BeanType;

        public Type BeanType
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return __BeanType;
            }

            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                __BeanType = value;
            }
        }

        /// <summary>
        /// Each call returns a fresh bean with its own empty private pool, so beans from one
        /// factory share instances only through GetValueFromCache or GetValueFromScope.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public IAppObject GenerateAppObject(IAppReptile param)
        {
            return new BaseAppServiceBean()
            {
                AppParent = param,
                Factory = this
            };
        }

        /// <summary>
        /// Clears only BeanType; after this, beans of this factory return null from their create
        /// paths instead of new objects.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public void Dispose()
        {
            __BeanType = null;
        }

        /// <summary>
        /// Used in the beans' error messages and by BaseAppServiceBean.ToString; needs BeanType to
        /// be set.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public override string ToString()
        {
            return __BeanType.FullName;
        }
    }
}
