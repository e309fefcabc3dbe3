/*
 * Class attribute whose Scope is AppScopeEnum.Global unless set otherwise; not inherited by
 * subclasses.
 */
using System;

namespace Mimevan.Tools.App.Local
{
    [System.Diagnostics.DebuggerStepThrough()]
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class AppSingletonAttribute : Attribute
    {
        private AppScopeEnum __Scope = AppScopeEnum.Global;
        public AppScopeEnum Scope
        {
            get
            {
                return __Scope;
            }
            set
            {
                __Scope = value;
            }
        }
    }
}
