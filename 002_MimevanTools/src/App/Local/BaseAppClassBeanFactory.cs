/*
 * Holds the settings for one class-backed bean (its type, singleton flag, scope, and
 * initialization and dispose options) and turns them into a bean object bound to a parent
 * container. GenerateAppObject reads IsSingleton and Scope to pick the bean class. Every bean it
 * returns keeps a reference to this factory, so the bean reads BeanType and the initialization
 * settings from the factory when it creates an instance. Dispose clears the type and both method
 * handles.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace Mimevan.Tools.App.Local
{
    /// <summary>
    /// 基础应用程序类Bean工厂
    /// </summary>
    [DebuggerStepThrough]
    internal class BaseAppClassBeanFactory : IAppClassBeanFactory
    {
        /// <summary>
        /// <para>Bean编号</para>
        /// <para>全局唯一</para>
        /// </summary>
        private string __FactoryId;

        /// <summary>
        /// <para>Bean编号</para>
        /// <para>全局唯一</para>
        /// </summary>
        public string FactoryId
        {
            // FactoryId is the key under which the session singleton bean stores and finds its
            // cache in a cache manager. Beans sharing an id share that cache.
            get
            {
                return __FactoryId;
            }
            set
            {
                __FactoryId = value;
            }
        }

        /// <summary>
        /// <para>Bean类型</para>
        /// <para>如果为空则认为是无效的工厂</para>
        /// </summary>
        private Type __BeanType;

        /// <summary>
        /// <para>Bean类型</para>
        /// <para>如果为空则认为是无效的工厂</para>
        /// </summary>
        public Type BeanType
        {
            // A null BeanType makes the session singleton bean's create steps return null instead
            // of an instance.
            get
            {
                return __BeanType;
            }
            set
            {
                __BeanType = value;
            }
        }

        /// <summary>
        /// <para>是否为单例</para>
        /// <para>是则单例模式</para>
        /// <para>否则多例模式</para>
        /// </summary>
        private bool __IsSingleton;

        /// <summary>
        /// <para>是否为单例</para>
        /// <para>是则单例模式</para>
        /// <para>否则多例模式</para>
        /// </summary>
        public bool IsSingleton
        {
            // Together with Scope, this picks the bean class in GenerateAppObject. Scope only
            // matters when this is true.
            get
            {
                return __IsSingleton;
            }
            set
            {
                __IsSingleton = value;
            }
        }

        /// <summary>
        /// Bean的生命周期范围
        /// </summary>
        private AppScopeEnum __Scope;

        /// <summary>
        /// Bean的生命周期范围
        /// </summary>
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

        /// <summary>
        /// <para>是否可以进行初始化</para>
        /// <para>如果是则Bean被创建后执行</para>
        /// <para>反之则不执行初始化</para>
        /// </summary>
        private bool __IsInitializable;

        /// <summary>
        /// <para>是否可以进行初始化</para>
        /// <para>如果是则Bean被创建后执行</para>
        /// <para>反之则不执行初始化</para>
        /// </summary>
        public bool IsInitializable
        {
            // When set, creation runs InitializationMethod with no arguments if it is set.
            // Otherwise it calls IAppInitializable.Initialization on the new object, after
            // injection.
            get
            {
                return __IsInitializable;
            }
            set
            {
                __IsInitializable = value;
            }
        }

        /// <summary>
        /// <para>初始化方法</para>
        /// <para>如果为空则使用接口方式进行初始化,否则使用方法初始化</para>
        /// </summary>
        private MethodInfo __InitializationMethod;

        /// <summary>
        /// <para>初始化方法</para>
        /// <para>如果为空则使用接口方式进行初始化,否则使用方法初始化</para>
        /// </summary>
        public MethodInfo InitializationMethod
        {
            get
            {
                return __InitializationMethod;
            }
            set
            {
                __InitializationMethod = value;
            }
        }

        /// <summary>
        /// <para>是否可以注销资源</para>
        /// <para>如果是则Bean被释放时执行，如果是单例则被GC释放时执行</para>
        /// <para>反之则不执行注销资源</para>
        /// </summary>
        private bool __IsDisposable;

        /// <summary>
        /// <para>是否可以注销资源</para>
        /// <para>如果是则Bean被释放时执行，如果是单例则被GC释放时执行</para>
        /// <para>反之则不执行注销资源</para>
        /// </summary>
        public bool IsDisposable
        {
            get
            {
                return __IsDisposable;
            }
            set
            {
                __IsDisposable = value;
            }
        }

        /// <summary>
        /// <para>注销资源方法</para>
        /// <para>如果为空则使用接口方式进行注销,否则使用方法注销</para>
        /// </summary>
        private MethodInfo __DisposeMethod;

        /// <summary>
        /// <para>注销资源方法</para>
        /// <para>如果为空则使用接口方式进行注销,否则使用方法注销</para>
        /// </summary>
        public MethodInfo DisposeMethod
        {
            get
            {
                return __DisposeMethod;
            }
            set
            {
                __DisposeMethod = value;
            }
        }

        /// <summary>
        /// <para>是否为池化Bean</para>
        /// <para>是则池化</para>
        /// <para>否则不池化</para>
        /// </summary>
        private bool __IsPool;

        /// <summary>
        /// <para>是否为池化Bean</para>
        /// <para>是则池化</para>
        /// <para>否则不池化</para>
        /// </summary>
        public bool IsPool
        {
            get
            {
                return __IsPool;
            }
            set
            {
                __IsPool = value;
            }
        }

        /// <summary>
        /// 生成应用程序Bean
        /// </summary>
        /// <param name="param">父级容器</param>
        /// <returns>应用程序Bean</returns>
        public IAppObject GenerateAppObject(IAppReptile param)
        {
            // Singleton with Global scope gives BaseAppSingletonGlobalClassBean, and singleton
            // with Session scope gives BaseAppSingletonSessionClassBean. Each bean gets the given
            // container and this factory.
            if(__IsSingleton)
            {
                if(__Scope == AppScopeEnum.Global)
                {
                    return new BaseAppSingletonGlobalClassBean()
                    {
                        AppParent = param,
                        Factory = this
                    };
                }
                else if(__Scope == AppScopeEnum.Session)
                {
                    return new BaseAppSingletonSessionClassBean()
                    {
                        AppParent = param,
                        Factory = this
                    };
                }
                // A singleton with any other Scope value yields null, so callers get no bean for
                // that combination.
                return null;
            }
            else
            {
                // A non-singleton always gets BaseAppClassBean, whatever Scope holds.
                return new BaseAppClassBean()
                {
                    AppParent = param,
                    Factory = this
                };
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Clears only the type and method handles. FactoryId, the flags and Scope keep their
            // values.
            BeanType = null;
            InitializationMethod = null;
            DisposeMethod = null;
        }

        /// <summary>
        /// 获取Bean描述
        /// </summary>
        /// <returns>完整类名</returns>
        public override string ToString()
        {
            // Relies on BeanType, which Dispose sets to null.
            return BeanType.FullName;
        }
    }
}
