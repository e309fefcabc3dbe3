/*
 * Fills the public fields and properties of an object with values looked up by name in the parent
 * container, and walks into nested objects marked for further injection. Inject, InjectFromCache
 * and InjectFromScope all run the same walk: fields first, then properties. A member with
 * AppResourceAttribute is resolved to a bean through AppParent.GetObjectByName and assigned.
 * Otherwise, a member with AppInjectionAttribute is read and the walk recurses into its current
 * value. The three differ only in the bean interface they require and the getter they call: plain
 * value, top-level cache value, or value for one scope id.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Text;

namespace Mimevan.Tools.App.Local
{
    /// <summary>
    /// 基础应用程序Bean注入器
    /// </summary>
    [DebuggerStepThrough]
    public class BaseAppBeanInjector : IAppScopeBeanInjector, IAppCacheBeanInjector
    {
        /// <summary>
        /// <para>应用程序父级容器</para>
        /// <para>父级容器反射接口</para>
        /// </summary>
        private IAppReptile __AppParent;

        /// <summary>
        /// 应用程序父级容器
        /// </summary>
        public IAppReptile AppParent
        {
            // Plain pass-through to __AppParent with no check. A null parent is accepted here and
            // only shows up when an injection call reaches a resource-marked member and calls
            // GetObjectByName on it.
            get
            {
                return __AppParent;
            }
            set
            {
                __AppParent = value;
            }
        }

        #region 请求对象
        /// <summary>
        /// 为目标对象进行注入
        /// </summary>
        /// <param name="param">注入目标</param>
        public void Inject(object param)
        {
            // Starts the plain walk. A null target throws at GetType. A value-type target, such as
            // a boxed struct, skips the whole body and is left untouched. Public fields are
            // handled before public properties, each in the order reflection returns them.
            Type targetType = param.GetType();
            //不为值类型
            if (!targetType.IsValueType)
            {
                //获得字段列表
                FieldInfo[] fieldInfos = targetType.GetFields();
                //如果字段列表不为空则进行请求
                if (fieldInfos != null && fieldInfos.Length != 0)
                {
                    //遍历每一个字段
                    foreach (FieldInfo fieldInfo in fieldInfos)
                    {
                        //资源请求
                        Attribute attribute = Attribute.GetCustomAttribute(fieldInfo, typeof(AppResourceAttribute));
                        // Resource handling takes priority. A member carrying AppResourceAttribute
                        // is only assigned. Any AppInjectionAttribute on the same member is
                        // ignored, because the recursion lives in the else branch.
                        if (attribute != null)
                        {
                            // GetCustomAttribute was asked for exactly this attribute type, so the
                            // as-cast only repeats the null check above.
                            AppResourceAttribute resourceAttribute = attribute as AppResourceAttribute;
                            if (resourceAttribute != null)
                            {
                                //初始化请求的Bean名称为本身
                                string requestBeanName = resourceAttribute.Name;
                                // When the attribute gives no name or an empty one, the bean name
                                // falls back to the field's declared type full name. For example,
                                // an unnamed resource on a field of type System.String asks the
                                // container for the bean named System.String.
                                if (string.IsNullOrEmpty(requestBeanName))
                                {
                                    requestBeanName = fieldInfo.FieldType.FullName;
                                }
                                // FullName can be null for some types, such as generic type
                                // parameters, so the fallback can still leave no name. That case
                                // throws a NullReferenceException carrying the target type and
                                // field name.
                                if (string.IsNullOrEmpty(requestBeanName))
                                {
                                    // After the leading text, the message takes the form {Type:
                                    // [Demo.Service], FieldName: [repo]}, built from the target's
                                    // full type name and the field name.
                                    StringBuilder stringBuilder = new StringBuilder("无法获取需要请求的Bean的名称: {Type: [");
                                    stringBuilder.Append(targetType.FullName);
                                    stringBuilder.Append("], FieldName: [");
                                    stringBuilder.Append(fieldInfo.Name);
                                    stringBuilder.Append("]}");
                                    throw new NullReferenceException(stringBuilder.ToString());
                                }

                                // Lookup is by name only, and the result must implement IAppBean.
                                // A missing bean and a bean of another kind both become null
                                // through the as-cast and end in the same exception. Once found,
                                // the bean's GetValue result is written straight into the field
                                // with FieldInfo.SetValue, which throws if the value's type does
                                // not fit the field.
                                IAppBean request = __AppParent.GetObjectByName(requestBeanName) as IAppBean;
                                if (request == null)
                                {
                                    // The bean-not-found message puts the requested bean name
                                    // first, e.g. BeanName: [System.String], followed by the
                                    // target type and field. This shows whether the name came from
                                    // the attribute or from the type fallback.
                                    StringBuilder stringBuilder = new StringBuilder("无法获取请求的Bean: {BeanName: [");
                                    stringBuilder.Append(requestBeanName);
                                    stringBuilder.Append("], Type: [");
                                    stringBuilder.Append(targetType.FullName);
                                    stringBuilder.Append("], FieldName: [");
                                    stringBuilder.Append(fieldInfo.Name);
                                    stringBuilder.Append("]}");
                                    throw new NullReferenceException(stringBuilder.ToString());
                                }
                                //请求资源
                                object resource = request.GetValue();
                                //将资源进行赋值
                                fieldInfo.SetValue(param, resource);
                            }
                        }
                        else
                        {
                            //向下注入
                            Attribute attribute1 = Attribute.GetCustomAttribute(fieldInfo, typeof(AppInjectionAttribute));
                            // Only reached for fields without a resource attribute. An
                            // injection-marked field is never assigned. Instead the object it
                            // already holds is injected in turn, so nested objects must be created
                            // before the outer object is injected.
                            if(attribute1 != null)
                            {
                                //获得当前对象
                                object subObject = fieldInfo.GetValue(param);
                                // A null value in an injection-marked field is an error, not a
                                // skip. It stops the whole injection with a NullReferenceException
                                // naming the owning type and field, and fields after it stay
                                // unfilled.
                                if (subObject != null)
                                {
                                    // Recursion goes through Inject again, so a nested object is
                                    // filled with the same plain GetValue lookups as its owner.
                                    // Its fields and properties are all finished before the outer
                                    // loop moves to the next member.
                                    Inject(subObject);
                                }
                                else
                                {
                                    StringBuilder stringBuilder = new StringBuilder("需要注入的字段不允许为空: {Type: [");
                                    stringBuilder.Append(targetType.FullName);
                                    stringBuilder.Append("], FieldName: [");
                                    stringBuilder.Append(fieldInfo.Name);
                                    stringBuilder.Append("]}");
                                    throw new NullReferenceException(stringBuilder.ToString());
                                }
                            }
                        }
                    }
                }
                //获得属性列表
                PropertyInfo[] propertyInfos = targetType.GetProperties();
                //如果属性列表不为空则进行请求
                if (propertyInfos != null && propertyInfos.Length != 0)
                {
                    //遍历每一个属性
                    foreach (PropertyInfo propertyInfo in propertyInfos)
                    {
                        //资源请求
                        Attribute attribute = Attribute.GetCustomAttribute(propertyInfo, typeof(AppResourceAttribute));
                        // Properties are handled only after every field of the same object. The
                        // same priority of resource over injection applies, and only public
                        // properties are visited.
                        if (attribute != null)
                        {
                            AppResourceAttribute resourceAttribute = attribute as AppResourceAttribute;
                            if (resourceAttribute != null)
                            {
                                //初始化请求的Bean名称为本身
                                string requestBeanName = resourceAttribute.Name;
                                //初始化结果对象
                                object resource = null;
                                // An empty or missing name again falls back, here to the
                                // property's declared type. For example, a property of type
                                // Demo.IRepo requests the bean Demo.IRepo.
                                if (string.IsNullOrEmpty(requestBeanName))
                                {
                                    requestBeanName = propertyInfo.PropertyType.FullName;
                                }
                                // Same rule as for fields: no usable name means a
                                // NullReferenceException naming the type and property.
                                if (string.IsNullOrEmpty(requestBeanName))
                                {
                                    StringBuilder stringBuilder = new StringBuilder("无法获取请求的Bean的名称: {Type: [");
                                    stringBuilder.Append(targetType.FullName);
                                    stringBuilder.Append("], PropertyName: [");
                                    stringBuilder.Append(propertyInfo.Name);
                                    stringBuilder.Append("]}");
                                    throw new NullReferenceException(stringBuilder.ToString());
                                }

                                // Must resolve to an IAppBean under that name. Any other object,
                                // or none, lands in the exception below with the bean name, type
                                // and property name.
                                IAppBean request = __AppParent.GetObjectByName(requestBeanName) as IAppBean;
                                if (request == null)
                                {
                                    StringBuilder stringBuilder = new StringBuilder("无法获取请求的Bean: {BeanName: [");
                                    stringBuilder.Append(requestBeanName);
                                    stringBuilder.Append("], Type: [");
                                    stringBuilder.Append(targetType.FullName);
                                    stringBuilder.Append("], PropertyName: [");
                                    stringBuilder.Append(propertyInfo.Name);
                                    stringBuilder.Append("]}");
                                    throw new NullReferenceException(stringBuilder.ToString());
                                }
                                //请求资源
                                resource = request.GetValue();
                                //请求资源的set方法
                                MethodInfo methodInfo = propertyInfo.GetSetMethod();
                                // The value is written through the public setter returned by
                                // GetSetMethod, so a resource-marked property needs a public set
                                // accessor. The assigned object must fit the property type, or
                                // Invoke throws.
                                methodInfo.Invoke(param, new object[] { resource });
                            }
                        }
                        else
                        {
                            //向下注入
                            Attribute attribute1 = Attribute.GetCustomAttribute(propertyInfo, typeof(AppInjectionAttribute));
                            // Checked only when the property has no resource attribute. The
                            // current value is read through the getter with no index arguments,
                            // and that object, not the property, is what gets injected.
                            if (attribute1 != null)
                            {
                                //获得当前对象
                                object subObject = propertyInfo.GetValue(param, null);
                                // As with fields, a null value in an injection-marked property
                                // aborts the injection with an exception naming the type and
                                // property.
                                if (subObject != null)
                                {
                                    // The nested object is filled using plain lookups, like its
                                    // owner.
                                    Inject(subObject);
                                }
                                else
                                {
                                    StringBuilder stringBuilder = new StringBuilder("需要注入的属性不允许为空: {Type: [");
                                    stringBuilder.Append(targetType.FullName);
                                    stringBuilder.Append("], PropertyName: [");
                                    stringBuilder.Append(propertyInfo.Name);
                                    stringBuilder.Append("]}");
                                    throw new NullReferenceException(stringBuilder.ToString());
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// 从顶级父层为目标对象进行注入
        /// </summary>
        /// <param name="param">注入目标</param>
        public void InjectFromCache(object param)
        {
            // Same walk as Inject, but each resource must resolve to an IAppCacheBean and is read
            // with GetValueFromCache. Nested injection recurses into InjectFromCache, so the whole
            // object graph is filled from cache lookups.
            Type targetType = param.GetType();
            //不为值类型
            if (!targetType.IsValueType)
            {
                //获得字段列表
                FieldInfo[] fieldInfos = targetType.GetFields();
                //如果字段列表不为空则进行请求
                if (fieldInfos != null && fieldInfos.Length != 0)
                {
                    //遍历每一个字段
                    foreach (FieldInfo fieldInfo in fieldInfos)
                    {
                        //资源请求
                        Attribute attribute = Attribute.GetCustomAttribute(fieldInfo, typeof(AppResourceAttribute));
                        if (attribute != null)
                        {
                            AppResourceAttribute resourceAttribute = attribute as AppResourceAttribute;
                            if (resourceAttribute != null)
                            {
                                //初始化请求的Bean名称为本身
                                string requestBeanName = resourceAttribute.Name;
                                // Name fallback to the field's declared type full name, as in
                                // Inject.
                                if (string.IsNullOrEmpty(requestBeanName))
                                {
                                    requestBeanName = fieldInfo.FieldType.FullName;
                                }
                                if (string.IsNullOrEmpty(requestBeanName))
                                {
                                    StringBuilder stringBuilder = new StringBuilder("无法获取需要请求的Bean的名称: {Type: [");
                                    stringBuilder.Append(targetType.FullName);
                                    stringBuilder.Append("], FieldName: [");
                                    stringBuilder.Append(fieldInfo.Name);
                                    stringBuilder.Append("]}");
                                    throw new NullReferenceException(stringBuilder.ToString());
                                }

                                // Requires IAppCacheBean. A bean that exists but does not
                                // implement it is reported as a missing cache bean. When found,
                                // the field receives the result of GetValueFromCache.
                                IAppCacheBean request = __AppParent.GetObjectByName(requestBeanName) as IAppCacheBean;
                                if (request == null)
                                {
                                    StringBuilder stringBuilder = new StringBuilder("无法获取请求的缓存Bean: {CacheBeanName: [");
                                    stringBuilder.Append(requestBeanName);
                                    stringBuilder.Append("], Type: [");
                                    stringBuilder.Append(targetType.FullName);
                                    stringBuilder.Append("], FieldName: [");
                                    stringBuilder.Append(fieldInfo.Name);
                                    stringBuilder.Append("]}");
                                    throw new NullReferenceException(stringBuilder.ToString());
                                }
                                //请求资源
                                object resource = request.GetValueFromCache();
                                //将资源进行赋值
                                fieldInfo.SetValue(param, resource);
                            }
                        }
                        else
                        {
                            //向下注入
                            Attribute attribute1 = Attribute.GetCustomAttribute(fieldInfo, typeof(AppInjectionAttribute));
                            // Field injection without a resource attribute follows the same
                            // non-null rule as in Inject.
                            if (attribute1 != null)
                            {
                                //获得当前对象
                                object subObject = fieldInfo.GetValue(param);
                                if (subObject != null)
                                {
                                    // Stays in cache mode for the nested object instead of
                                    // switching to plain Inject.
                                    InjectFromCache(subObject);
                                }
                                else
                                {
                                    StringBuilder stringBuilder = new StringBuilder("需要注入的字段不允许为空: {Type: [");
                                    stringBuilder.Append(targetType.FullName);
                                    stringBuilder.Append("], FieldName: [");
                                    stringBuilder.Append(fieldInfo.Name);
                                    stringBuilder.Append("]}");
                                    throw new NullReferenceException(stringBuilder.ToString());
                                }
                            }
                        }
                    }
                }
                //获得属性列表
                PropertyInfo[] propertyInfos = targetType.GetProperties();
                //如果属性列表不为空则进行请求
                if (propertyInfos != null && propertyInfos.Length != 0)
                {
                    //遍历每一个属性
                    foreach (PropertyInfo propertyInfo in propertyInfos)
                    {
                        //资源请求
                        Attribute attribute = Attribute.GetCustomAttribute(propertyInfo, typeof(AppResourceAttribute));
                        if (attribute != null)
                        {
                            AppResourceAttribute resourceAttribute = attribute as AppResourceAttribute;
                            if (resourceAttribute != null)
                            {
                                //初始化请求的Bean名称为本身
                                string requestBeanName = resourceAttribute.Name;
                                //初始化结果对象
                                object resource = null;
                                // Property name fallback to the declared property type, as in
                                // Inject.
                                if (string.IsNullOrEmpty(requestBeanName))
                                {
                                    requestBeanName = propertyInfo.PropertyType.FullName;
                                }
                                if (string.IsNullOrEmpty(requestBeanName))
                                {
                                    StringBuilder stringBuilder = new StringBuilder("无法获取请求的Bean的名称: {Type: [");
                                    stringBuilder.Append(targetType.FullName);
                                    stringBuilder.Append("], PropertyName: [");
                                    stringBuilder.Append(propertyInfo.Name);
                                    stringBuilder.Append("]}");
                                    throw new NullReferenceException(stringBuilder.ToString());
                                }

                                // The property's bean must be an IAppCacheBean. A name that
                                // resolves to another kind of bean fails here with the cache-bean
                                // message.
                                IAppCacheBean request = __AppParent.GetObjectByName(requestBeanName) as IAppCacheBean;
                                if (request == null)
                                {
                                    StringBuilder stringBuilder = new StringBuilder("无法获取请求的缓存Bean: {CacheBeanName: [");
                                    stringBuilder.Append(requestBeanName);
                                    stringBuilder.Append("], Type: [");
                                    stringBuilder.Append(targetType.FullName);
                                    stringBuilder.Append("], PropertyName: [");
                                    stringBuilder.Append(propertyInfo.Name);
                                    stringBuilder.Append("]}");
                                    throw new NullReferenceException(stringBuilder.ToString());
                                }
                                //请求资源
                                resource = request.GetValueFromCache();
                                //请求资源的set方法
                                MethodInfo methodInfo = propertyInfo.GetSetMethod();
                                // The cache value is assigned through the public setter, so the
                                // property needs one and the value must fit its type.
                                methodInfo.Invoke(param, new object[] { resource });
                            }
                        }
                        else
                        {
                            //向下注入
                            Attribute attribute1 = Attribute.GetCustomAttribute(propertyInfo, typeof(AppInjectionAttribute));
                            if (attribute1 != null)
                            {
                                //获得当前对象
                                object subObject = propertyInfo.GetValue(param, null);
                                if (subObject != null)
                                {
                                    // The nested object is filled from cache lookups as well.
                                    InjectFromCache(subObject);
                                }
                                else
                                {
                                    StringBuilder stringBuilder = new StringBuilder("需要注入的属性不允许为空: {Type: [");
                                    stringBuilder.Append(targetType.FullName);
                                    stringBuilder.Append("], PropertyName: [");
                                    stringBuilder.Append(propertyInfo.Name);
                                    stringBuilder.Append("]}");
                                    throw new NullReferenceException(stringBuilder.ToString());
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region 请求作用域对象
        /// <summary>
        /// 从作用域为目标对象进行注入
        /// </summary>
        /// <param name="param">注入目标</param>
        /// <param name="scopeId">作用域编号</param>
        public void InjectFromScope(object param, string scopeId)
        {
            // Same walk again, for one scope. scopeId is passed unchanged to every
            // GetValueFromScope call and every recursive call, so all beans injected into one
            // object graph come from the same scope id.
            Type targetType = param.GetType();
            //不为值类型
            if (!targetType.IsValueType)
            {
                //获得字段列表
                FieldInfo[] fieldInfos = targetType.GetFields();
                //如果字段列表不为空则进行请求
                if (fieldInfos != null && fieldInfos.Length != 0)
                {
                    //遍历每一个字段
                    foreach (FieldInfo fieldInfo in fieldInfos)
                    {
                        //资源请求
                        Attribute attribute = Attribute.GetCustomAttribute(fieldInfo, typeof(AppResourceAttribute));
                        if (attribute != null)
                        {
                            AppResourceAttribute resourceAttribute = attribute as AppResourceAttribute;
                            if (resourceAttribute != null)
                            {
                                //初始化请求的Bean名称为本身
                                string requestBeanName = resourceAttribute.Name;
                                // Name fallback to the field's declared type full name, as in the
                                // other two walks.
                                if (string.IsNullOrEmpty(requestBeanName))
                                {
                                    requestBeanName = fieldInfo.FieldType.FullName;
                                }
                                if (string.IsNullOrEmpty(requestBeanName))
                                {
                                    StringBuilder stringBuilder = new StringBuilder("无法获取需要请求的Bean的名称: {Type: [");
                                    stringBuilder.Append(targetType.FullName);
                                    stringBuilder.Append("], FieldName: [");
                                    stringBuilder.Append(fieldInfo.Name);
                                    stringBuilder.Append("]}");
                                    throw new NullReferenceException(stringBuilder.ToString());
                                }

                                // The resource must resolve to an IAppScopeBean. Its
                                // GetValueFromScope(scopeId) result is what the field receives.
                                IAppScopeBean request = __AppParent.GetObjectByName(requestBeanName) as IAppScopeBean;
                                if (request == null)
                                {
                                    StringBuilder stringBuilder = new StringBuilder("无法获取请求的作用域Bean: {ScopeBeanName: [");
                                    stringBuilder.Append(requestBeanName);
                                    stringBuilder.Append("], Type: [");
                                    stringBuilder.Append(targetType.FullName);
                                    stringBuilder.Append("], FieldName: [");
                                    stringBuilder.Append(fieldInfo.Name);
                                    stringBuilder.Append("]}");
                                    throw new NullReferenceException(stringBuilder.ToString());
                                }
                                //请求资源
                                object resource = request.GetValueFromScope(scopeId);
                                //将资源进行赋值
                                fieldInfo.SetValue(param, resource);
                            }
                        }
                        else
                        {
                            //向下注入
                            Attribute attribute1 = Attribute.GetCustomAttribute(fieldInfo, typeof(AppInjectionAttribute));
                            if (attribute1 != null)
                            {
                                //获得当前对象
                                object subObject = fieldInfo.GetValue(param);
                                if (subObject != null)
                                {
                                    // Recursion carries the same scopeId into the nested object.
                                    InjectFromScope(subObject, scopeId);
                                }
                                else
                                {
                                    StringBuilder stringBuilder = new StringBuilder("需要注入的字段不允许为空: {Type: [");
                                    stringBuilder.Append(targetType.FullName);
                                    stringBuilder.Append("], FieldName: [");
                                    stringBuilder.Append(fieldInfo.Name);
                                    stringBuilder.Append("]}");
                                    throw new NullReferenceException(stringBuilder.ToString());
                                }
                            }
                        }
                    }
                }
                //获得属性列表
                PropertyInfo[] propertyInfos = targetType.GetProperties();
                //如果属性列表不为空则进行请求
                if (propertyInfos != null && propertyInfos.Length != 0)
                {
                    //遍历每一个属性
                    foreach (PropertyInfo propertyInfo in propertyInfos)
                    {
                        //资源请求
                        Attribute attribute = Attribute.GetCustomAttribute(propertyInfo, typeof(AppResourceAttribute));
                        if (attribute != null)
                        {
                            AppResourceAttribute resourceAttribute = attribute as AppResourceAttribute;
                            if (resourceAttribute != null)
                            {
                                //初始化请求的Bean名称为本身
                                string requestBeanName = resourceAttribute.Name;
                                //初始化结果对象
                                object resource = null;
                                if (string.IsNullOrEmpty(requestBeanName))
                                {
                                    // Property name fallback to the declared property type.
                                    requestBeanName = propertyInfo.PropertyType.FullName;
                                }
                                if (string.IsNullOrEmpty(requestBeanName))
                                {
                                    StringBuilder stringBuilder = new StringBuilder("无法获取请求的Bean的名称: {Type: [");
                                    stringBuilder.Append(targetType.FullName);
                                    stringBuilder.Append("], PropertyName: [");
                                    stringBuilder.Append(propertyInfo.Name);
                                    stringBuilder.Append("]}");
                                    throw new NullReferenceException(stringBuilder.ToString());
                                }

                                // Property resources must resolve to an IAppScopeBean, or the
                                // scope-bean exception is thrown with the bean name, type and
                                // property.
                                IAppScopeBean request = __AppParent.GetObjectByName(requestBeanName) as IAppScopeBean;
                                if (request == null)
                                {
                                    StringBuilder stringBuilder = new StringBuilder("无法获取请求的作用域Bean: {ScopeBeanName: [");
                                    stringBuilder.Append(requestBeanName);
                                    stringBuilder.Append("], Type: [");
                                    stringBuilder.Append(targetType.FullName);
                                    stringBuilder.Append("], PropertyName: [");
                                    stringBuilder.Append(propertyInfo.Name);
                                    stringBuilder.Append("]}");
                                    throw new NullReferenceException(stringBuilder.ToString());
                                }
                                //请求资源
                                resource = request.GetValueFromScope(scopeId);
                                //请求资源的set方法
                                MethodInfo methodInfo = propertyInfo.GetSetMethod();
                                // The scoped value is assigned through the public setter.
                                methodInfo.Invoke(param, new object[] { resource });
                            }
                        }
                        else
                        {
                            //向下注入
                            Attribute attribute1 = Attribute.GetCustomAttribute(propertyInfo, typeof(AppInjectionAttribute));
                            if (attribute1 != null)
                            {
                                //获得当前对象
                                object subObject = propertyInfo.GetValue(param, null);
                                if (subObject != null)
                                {
                                    // The nested property object is injected from the same scope.
                                    InjectFromScope(subObject, scopeId);
                                }
                                else
                                {
                                    StringBuilder stringBuilder = new StringBuilder("需要注入的属性不允许为空: {Type: [");
                                    stringBuilder.Append(targetType.FullName);
                                    stringBuilder.Append("], PropertyName: [");
                                    stringBuilder.Append(propertyInfo.Name);
                                    stringBuilder.Append("]}");
                                    throw new NullReferenceException(stringBuilder.ToString());
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 注销资源
        /// </summary>
        public void Dispose()
        {
            // Only drops the reference to the parent container; the container itself is not
            // disposed here. A later injection call that reaches a resource member then finds
            // AppParent null.
            if (__AppParent != null)
            {
                __AppParent = null;
            }
        }
    }
}
