/*
 * Gives code a session onto a parent registry of named beans: it resolves cache beans
 * (IAppCacheBean) by name or type, fills marked members of objects and releases them afterwards.
 * Every lookup goes through GetObjectByName on the parent passed to the constructor. A registered
 * object that is not of the expected bean interface counts as missing. Inject writes cached values
 * into AppResourceAttribute members and recurses into AppInjectionAttribute members. Free recurses
 * the same way, hands resource values back to pool beans and nulls them. Both need the parent, so
 * neither works after Dispose.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace Mimevan.Tools.App.Local
{
    [DebuggerStepThrough]
    internal class BaseAppCacheSession : IAppSession
    {
        #region BaseAppCacheSession.AppParent

        /// <summary>
        /// This is the registry that every bean lookup and registration goes through; Dispose sets
        /// it to null.
        /// </summary>
        private IAppReptile __AppParent;

        public IAppReptile AppParent
        {
            [DebuggerStepThrough]
            get
            {
                return __AppParent;
            }
            [DebuggerStepThrough]
            set
            {
                __AppParent = value;
            }
        }

        #endregion

        #region BaseAppCacheSession.BaseAppCacheSession(IAppReptile param)

        [DebuggerStepThrough]
        public BaseAppCacheSession(IAppReptile param)
        {
            // The parent is stored as given; a null parent only fails later, when a method first
            // calls into it.
            __AppParent = param;
        }

        #endregion

        #region BaseAppCacheSession.AddBean(IAppBean bean, string[] nameArray)

        [DebuggerStepThrough]
        public void AddBean(IAppBean bean, string[] nameArray)
        {
            // Registration is left to the parent; this method only adds the bean names as context
            // when the parent throws.
            try
            {
                __AppParent.AddObjectByName(bean, nameArray);
            }
            catch (Exception exp)
            {
                StringBuilder vSbTemp = new StringBuilder("无法添加对象容器：[");

                // With names { "a", "b" }, the text "a","b" and a closing bracket are appended to
                // the fixed prefix. With a null or empty array the message is just the prefix.
                if (nameArray != null && nameArray.Length > 0)
                {
                    StringBuilder vSbBeanNames = new StringBuilder();
                    foreach (string vBeanName in nameArray)
                    {
                        if (vSbBeanNames.Length > 0)
                        {
                            vSbBeanNames.Append(",");
                        }

                        vSbBeanNames.Append("\"");
                        vSbBeanNames.Append(vBeanName);
                        vSbBeanNames.Append("\"");
                    }

                    vSbTemp.Append(vSbBeanNames.ToString());
                    vSbTemp.Append("]");
                }

                // The original failure is kept as the inner exception, so its cause and stack
                // trace stay available.
                throw new Exception(vSbTemp.ToString(), exp);
            }
        }

        #endregion

        #region BaseAppCacheSession.GetAppBean(string name)

        [DebuggerStepThrough]
        public IAppBean GetAppBean(string name)
        {
            // The as-cast gives the same null result for a name that is not registered and for a
            // bean of another kind.
            IAppCacheBean vBean = __AppParent.GetObjectByName(name) as IAppCacheBean;

            if (vBean == null)
            {
                throw new NullReferenceException("无法获取名称为[" + name + "]的对象容器");
            }

            // Each call returns a new proxy, and the proxy asks the bean for its cached value on
            // every GetValue call rather than once here.
            return new BaseAppCacheBeanProxy(vBean);
        }

        #endregion

        #region BaseAppCacheSession.GetAppBean(Type param)

        [DebuggerStepThrough]
        public IAppBean GetAppBean(Type param)
        {
            // FullName includes the namespace, for example System.Text.StringBuilder. It is null
            // for generic type parameters, which lands in the else branch.
            string vTypeName = param.FullName;

            if (vTypeName != null && vTypeName.Length > 0)
            {
                // This reads the parent through the AppParent property rather than the field; both
                // give the same reference.
                IAppCacheBean vBean = AppParent.GetObjectByName(vTypeName) as IAppCacheBean;

                if (vBean == null)
                {
                    throw new NullReferenceException("无法获取名称为[" + vTypeName + "]的对象容器");
                }

                return new BaseAppCacheBeanProxy(vBean);
            }
            else
            {
                throw new NullReferenceException("无法获取类型的名称");
            }
        }

        #endregion

        #region BaseAppCacheSession.Inject(object param)

        [DebuggerStepThrough]
        public void Inject(object param)
        {
            // param must not be null. Fields are processed before properties, and each member
            // finishes, including any recursion, before the next one starts.
            Type vTemp = param.GetType();

            if (!vTemp.IsValueType)
            {
                FieldInfo[] vFieldInfoArray = vTemp.GetFields();

                if (vFieldInfoArray != null && vFieldInfoArray.Length > 0)
                {
                    foreach (FieldInfo vFieldInfo in vFieldInfoArray)
                    {
                        // Resource is checked before injection here, the opposite order to Free,
                        // so a member with both attributes is filled as a resource.
                        Attribute vResourceAny = Attribute.GetCustomAttribute(vFieldInfo, typeof(AppResourceAttribute));
                        if (vResourceAny != null)
                        {
                            // This always matches once GetCustomAttribute has found an attribute
                            // of that type; the pattern only supplies the typed variable.
                            if (vResourceAny is AppResourceAttribute vResource)
                            {
                                string vResourceName = vResource.Name;

                                // An unnamed resource falls back to the full name of the declared
                                // field type. For example, a field of type
                                // System.Text.StringBuilder resolves the bean named
                                // "System.Text.StringBuilder".
                                if (string.IsNullOrEmpty(vResourceName))
                                {
                                    vResourceName = vFieldInfo.FieldType.FullName;
                                }

                                // The name is still empty only when the declared type has no full
                                // name, such as a generic parameter type.
                                if (string.IsNullOrEmpty(vResourceName))
                                {
                                    StringBuilder vSbTemp = new StringBuilder("无法获取需要请求的Bean的名称: {Type: [");
                                    vSbTemp.Append(vTemp.FullName);
                                    vSbTemp.Append("], FieldName: [");
                                    vSbTemp.Append(vFieldInfo.Name);
                                    vSbTemp.Append("]}");

                                    throw new NullReferenceException(vSbTemp.ToString());
                                }

                                // Only cache beans satisfy this lookup; a name registered for
                                // another kind of bean is reported as not found.
                                IAppCacheBean vCacheBean = __AppParent.GetObjectByName(vResourceName) as IAppCacheBean;

                                if (vCacheBean == null)
                                {
                                    StringBuilder vSbTemp = new StringBuilder("无法获取请求的缓存Bean: {CacheBeanName: [");
                                    vSbTemp.Append(vResourceName);
                                    vSbTemp.Append("], Type: [");
                                    vSbTemp.Append(vTemp.FullName);
                                    vSbTemp.Append("], FieldName: [");
                                    vSbTemp.Append(vFieldInfo.Name);
                                    vSbTemp.Append("]}");

                                    throw new NullReferenceException(vSbTemp.ToString());
                                }

                                // The cached value replaces whatever the field held. It must be
                                // assignable to the field type, or SetValue throws.
                                vFieldInfo.SetValue(param, vCacheBean.GetValueFromCache());
                            }
                        }
                        else
                        {
                            Attribute vInjectionAny = Attribute.GetCustomAttribute(vFieldInfo, typeof(AppInjectionAttribute));
                            if (vInjectionAny != null)
                            {
                                // An injection member must already hold an instance: Inject fills
                                // its members but never creates it, so null is an error.
                                object vTempValue = vFieldInfo.GetValue(param);

                                if (vTempValue != null)
                                {
                                    // The recursion fills the nested object's own resource and
                                    // injection members through this same session.
                                    Inject(vTempValue);
                                }
                                else
                                {
                                    StringBuilder vSbTemp = new StringBuilder("需要注入的字段不允许为空: {Type: [");
                                    vSbTemp.Append(vTemp.FullName);
                                    vSbTemp.Append("], FieldType: [");
                                    vSbTemp.Append(vFieldInfo.Name);
                                    vSbTemp.Append("]}");

                                    throw new NullReferenceException(vSbTemp.ToString());
                                }
                            }
                        }
                    }
                }

                PropertyInfo[] vPropertyInfoArray = vTemp.GetProperties();

                if (vPropertyInfoArray != null && vPropertyInfoArray.Length > 0)
                {
                    foreach (PropertyInfo vPropertyInfo in vPropertyInfoArray)
                    {
                        Attribute vResourceAny = Attribute.GetCustomAttribute(vPropertyInfo, typeof(AppResourceAttribute));
                        if (vResourceAny != null)
                        {
                            if (vResourceAny is AppResourceAttribute vResource)
                            {
                                string vResourceName = vResource.Name;
                                object vBeanValue = null;

                                if (string.IsNullOrEmpty(vResourceName))
                                {
                                    // Properties use the same name fallback, taken from the
                                    // declared property type.
                                    vResourceName = vPropertyInfo.PropertyType.FullName;
                                }

                                if (string.IsNullOrEmpty(vResourceName))
                                {
                                    StringBuilder vSbTemp = new StringBuilder("无法获取需要请求的Bean的名称: {Type: [");
                                    vSbTemp.Append(vTemp.FullName);
                                    vSbTemp.Append("], PropertyName: [");
                                    vSbTemp.Append(vPropertyInfo.Name);
                                    vSbTemp.Append("]}");

                                    throw new NullReferenceException(vSbTemp.ToString());
                                }

                                IAppCacheBean vBean = __AppParent.GetObjectByName(vResourceName) as IAppCacheBean;

                                if (vBean == null)
                                {
                                    StringBuilder vSbTemp = new StringBuilder("无法获取请求的缓存Bean: {CacheBeanName: [");
                                    vSbTemp.Append(vResourceName);
                                    vSbTemp.Append("], Type: [");
                                    vSbTemp.Append(vTemp.FullName);
                                    vSbTemp.Append("], PropertyName: [");
                                    vSbTemp.Append(vPropertyInfo.Name);
                                    vSbTemp.Append("]}");

                                    throw new NullReferenceException(vSbTemp.ToString());
                                }

                                // The value is read from the cache once per property and then
                                // passed to the setter.
                                vBeanValue = vBean.GetValueFromCache();

                                // GetSetMethod without arguments returns only a public setter.
                                MethodInfo vSetMethod = vPropertyInfo.GetSetMethod();
                                vSetMethod.Invoke(param, new object[] { vBeanValue });
                            }
                        }
                        else
                        {
                            Attribute vInjectionAny = Attribute.GetCustomAttribute(vPropertyInfo, typeof(AppInjectionAttribute));

                            if (vInjectionAny != null)
                            {
                                // The value is read through the getter, and as with fields the
                                // nested object must already exist.
                                object vTempValue = vPropertyInfo.GetValue(param, null);

                                if (vTempValue != null)
                                {
                                    Inject(vTempValue);
                                }
                                else
                                {
                                    StringBuilder vSbTemp = new StringBuilder("需要注入的属性不允许为空: {Type: [");
                                    vSbTemp.Append(vTemp.FullName);
                                    vSbTemp.Append("], PropertyName: [");
                                    vSbTemp.Append(vPropertyInfo.Name);
                                    vSbTemp.Append("]}");

                                    throw new NullReferenceException(vSbTemp.ToString());
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region BaseAppCacheSession.Free(object param)

        [DebuggerStepThrough]
        public void Free(object param)
        {
            // As in Inject, param must not be null and fields come before properties. Injection
            // members are recursed into, and their references are left in place.
            Type vTemp = param.GetType();

            if (!vTemp.IsValueType)
            {
                FieldInfo[] vFieldInfoArray = vTemp.GetFields();

                if (vFieldInfoArray != null && vFieldInfoArray.Length > 0)
                {
                    foreach (FieldInfo vFieldInfo in vFieldInfoArray)
                    {
                        // Injection is checked first here, so a member with both attributes is
                        // recursed into and keeps its reference.
                        Attribute vInjectionAny = Attribute.GetCustomAttribute(vFieldInfo, typeof(AppInjectionAttribute));

                        if (vInjectionAny != null)
                        {
                            object vTempValue = vFieldInfo.GetValue(param);

                            if (vTempValue != null)
                            {
                                Free(vTempValue);
                            }
                        }
                        else
                        {
                            Attribute vResourceAny = Attribute.GetCustomAttribute(vFieldInfo, typeof(AppResourceAttribute));

                            if (vResourceAny != null)
                            {
                                object vTempValue = vFieldInfo.GetValue(param);

                                if (vTempValue != null)
                                {
                                    // Unlike the standalone releaser, the value-type test uses the
                                    // declared field type, not the runtime type of the value.
                                    Type vBeanType = vFieldInfo.FieldType;

                                    if (!vBeanType.IsValueType)
                                    {
                                        AppResourceAttribute vResource = vResourceAny as AppResourceAttribute;

                                        string vResourceName = vResource.Name;

                                        // The bean name is resolved exactly as in Inject, so the
                                        // value goes back under the same name that supplied it.
                                        if (string.IsNullOrEmpty(vResourceName))
                                        {
                                            vResourceName = vBeanType.FullName;
                                        }

                                        if (!string.IsNullOrEmpty(vResourceName))
                                        {
                                            // Release needs an IAppPoolBean. When there is no
                                            // bean, or a bean of another kind, the value is not
                                            // handed back, and unlike Inject nothing is thrown.
                                            IAppPoolBean vBean = AppParent.GetObjectByName(vResourceName) as IAppPoolBean;

                                            if (vBean != null)
                                            {
                                                // The value is handed back before the field is
                                                // cleared, so the bean receives the instance that
                                                // this object held.
                                                vBean.FreeFromCache(vTempValue);
                                            }
                                        }

                                        // The field is nulled even when no pool bean took the
                                        // value back.
                                        vFieldInfo.SetValue(param, null);
                                    }
                                }
                            }
                        }
                    }
                }

                PropertyInfo[] vPropertyInfoArray = vTemp.GetProperties();

                if (vPropertyInfoArray != null && vPropertyInfoArray.Length > 0)
                {
                    foreach (PropertyInfo vPropertyInfo in vPropertyInfoArray)
                    {
                        Attribute vInjectionAny = Attribute.GetCustomAttribute(vPropertyInfo, typeof(AppInjectionAttribute));

                        if (vInjectionAny != null)
                        {
                            object vTempValue = vPropertyInfo.GetValue(param, null);

                            if (vTempValue != null)
                            {
                                Free(vTempValue);
                            }
                        }
                        else
                        {
                            Attribute vResourceAny = Attribute.GetCustomAttribute(vPropertyInfo, typeof(AppResourceAttribute));

                            if (vResourceAny != null)
                            {
                                // A property without a getter is skipped, since its value cannot
                                // be read to hand it back.
                                if (vPropertyInfo.CanRead)
                                {
                                    object vTempValue = vPropertyInfo.GetValue(param, null);

                                    if (vTempValue != null)
                                    {
                                        Type vBeanType = vPropertyInfo.PropertyType;

                                        if (!vBeanType.IsValueType)
                                        {
                                            AppResourceAttribute vResource = vResourceAny as AppResourceAttribute;

                                            string vResourceName = vResource.Name;

                                            if (string.IsNullOrEmpty(vResourceName))
                                            {
                                                vResourceName = vBeanType.FullName;
                                            }

                                            if (!string.IsNullOrEmpty(vResourceName))
                                            {
                                                IAppPoolBean vBean = AppParent.GetObjectByName(vResourceName) as IAppPoolBean;

                                                if (vBean != null)
                                                {
                                                    vBean.FreeFromCache(vTempValue);
                                                }
                                            }

                                            // The property is nulled whether or not a pool bean
                                            // took the value.
                                            vPropertyInfo.SetValue(param, null, null);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region BaseAppCacheSession.Dispose()

        [DebuggerStepThrough]
        public void Dispose()
        {
            // After this, every method that reaches the parent throws NullReferenceException; the
            // parent itself is not disposed.
            __AppParent = null;
        }

        #endregion

        #region class BaseAppCacheSession.BaseAppCacheBeanProxy

        /// <summary>
        /// This adapter exposes a cache bean through IAppBean and is what GetAppBean returns.
        /// </summary>
        [DebuggerStepThrough]
        internal class BaseAppCacheBeanProxy : IAppBean
        {
            private IAppCacheBean __Bean;

            public IAppCacheBean Bean
            {
                [DebuggerStepThrough]
                get
                {
                    return __Bean;
                }
                [DebuggerStepThrough]
                set
                {
                    __Bean = value;
                }
            }

            [DebuggerStepThrough]
            public object GetValue()
            {
                // Each call asks the bean again, so the result reflects the cache at the time of
                // the call.
                return __Bean.GetValueFromCache();
            }

            [DebuggerStepThrough]
            public T GetValue<T>()
            {
                return __Bean.GetValueFromCache<T>();
            }

            [DebuggerStepThrough]
            public BaseAppCacheBeanProxy(IAppCacheBean param)
            {
                this.__Bean = param;
            }

            public void Dispose()
            {
                // Dispose only drops the reference; the cache bean stays registered with the
                // parent and is not disposed.
                this.__Bean = null;
            }
        }

        #endregion
    }
}
