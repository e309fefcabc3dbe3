/*
 * Declares attributes that mark classes as modules or controllers, methods as request paths and
 * parameters by name. Controller, path and parameter attributes carry a Name, and the first two
 * also carry a Description. Their name-taking constructors throw on a null or empty name, while
 * the parameterless ones leave every field null. None is inherited, so a derived class needs its
 * own attribute.
 */
using Mimevan.Tools.App.Local;
using System;

namespace Mimevan.Tools.CSS.Local
{
    /// <summary>
    /// 模块
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class AppModuleAttribute : Attribute
    {
    }

    /// <summary>
    /// 控制器
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, Inherited = false)]
    public class AppControllerAttribute : Attribute
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name;

        public string Description;

        public AppControllerAttribute() { }

        public AppControllerAttribute(string name)
        {
            // Empty is rejected the same as null, so new AppControllerAttribute("") throws; use
            // the parameterless constructor to leave Name unset.
            if(string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("无法获取控制器的名称");
            }
            Name = name;
        }
    }

    /// <summary>
    /// 请求路径
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    public class AppUriAttribute : Attribute
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name;

        public string Description;

        public AppUriAttribute() { }

        public AppUriAttribute(string name)
        {
            // Same rule as the controller attribute: a path of "" throws rather than registering
            // an unnamed route.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("资源请求路径不允许为空");
            }
            Name = name;
        }
    }

    /// <summary>
    /// 方法参数
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    public class AppParameterAttribute : Attribute
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name;

        public AppParameterAttribute() { }

        public AppParameterAttribute(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("无法获取方法的名称");
            }
            Name = name;
        }
    }
}
