/*
 * Attribute marking a class, property or field as a configuration bean, named through the
 * inherited AppNamesAttribute members. Because Inherited is false, subclasses of a marked class
 * are not marked.
 */
using Mimevan.Tools.App.Local;
using System;
using System.Diagnostics;

namespace Mimevan.Tools.Config.Local
{
    /// <summary>
    /// 将一个数据定义为是存储配置类
    /// 一个配置文件可以具有多个名字以及多个类型定义
    /// </summary>
    [DebuggerStepThrough]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, Inherited = false)]
    public class AppConfigAttribute : AppNamesAttribute
    {
        /// <summary>
        /// 将该配置对象产生的作用域
        /// </summary>
        public AppScopeEnum Scope { get => __Scope; set => __Scope = value; }

        public AppConfigAttribute() : base()
        {
            // Scope is Global unless the attribute usage sets it.
            __Scope = AppScopeEnum.Global;
        }

        private AppScopeEnum __Scope;
    }
}
