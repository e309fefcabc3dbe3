/*
 * Provides a bean container on top of an IAppReptile. Beans are registered under names with
 * AddBean, fetched by name or by a type's full name, and wired into objects by reflection. Inject
 * scans an object's public fields and then its public properties. Members marked
 * AppResourceAttribute receive the value of the bean named by the attribute, or by the member
 * type's full name when no name is given, while members marked AppInjectionAttribute are recursed
 * into. Free walks the same members to hand resource values back to pool beans and null them. The
 * reptile is shared, not owned.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Text;

namespace Mimevan.Tools.App.Local
{
    /// <summary>
    /// 类名：本地基础应用
    /// 属性描述：创建并管理本地应用环境
    /// </summary>
    [DebuggerStepThrough]
    internal class BaseAppSession : IAppSession, IAppChildren<IAppReptile>
    {
        /// <summary>
        /// The store that every bean lives in; all registrations and lookups go through it, so it
        /// must be set before any other member is called.
        /// </summary>
        public IAppReptile AppParent { get; set; }

        public BaseAppSession(IAppReptile param)
        {
            this.AppParent = param;
        }

        #region 函数结构

        // 添加Bean实例
        public void AddBean(IAppBean bean, string[] nameArray)
        {
            try
            {
                // Each bean is stored as an object under a fresh GUID id, with every given name as
                // an alias; if a name is already in use, the store throws and the error is
                // rewrapped below.
                AppParent.AddObjectByName(bean, nameArray);
            }
            catch (Exception e)
            {
                // The message lists the names quoted and comma-separated, for names a and b giving
                // 无法添加对象容器：["a","b"], and keeps the store's exception as the inner exception.
                StringBuilder sb = new StringBuilder("无法添加对象容器：[");
                if (nameArray != null && nameArray.Length > 0)
                {
                    StringBuilder nsb = new StringBuilder();
                    foreach (string name in nameArray)
                    {
                        if (nsb.Length > 0)
                        {
                            nsb.Append(",");
                        }
                        nsb.Append("\"");
                        nsb.Append(name);
                        nsb.Append("\"");
                    }
                    sb.Append(nsb.ToString());
                    sb.Append("]");
                }
                throw new Exception(sb.ToString(), e);
            }
        }

        // 获取Bean实例
        public IAppBean GetAppBean(string name)
        {
            // The as-cast turns both a missing name and a stored object that is not an IAppBean
            // into null, so both cases raise the same NullReferenceException.
            IAppBean appBean = AppParent.GetObjectByName(name) as IAppBean;
            if (appBean == null)
            {
                throw new NullReferenceException("无法获取名称为[" + name + "]的对象容器");
            }
            return appBean;
        }

        // 获取Bean实例
        public IAppBean GetAppBean(Type param)
        {
            // Type-based lookup only finds beans registered under a name equal to the type's
            // FullName. FullName is null for generic type parameters, and that case is rejected
            // below.
            string name = param.FullName;
            if (name == null || name.Length < 1)
            {
                throw new NullReferenceException("无法获取类型的名称");
            }
            IAppBean appBean = AppParent.GetObjectByName(name) as IAppBean;
            if (appBean == null)
            {
                throw new NullReferenceException("无法获取名称为[" + name + "]的对象容器");
            }
            return appBean;
        }

        // 依赖注入
        public void Inject(object param)
        {
            // Value types are skipped because the argument arrives boxed, so setting members on
            // the boxed copy would never reach the caller's value.
            Type type = param.GetType();
            // 如果是引用类型才进行依赖注入
            if (!type.IsValueType)
            {
                // 对类实例中的属性进行依赖注入
                FieldInfo[] fields = type.GetFields();
                // Type.GetFields() without binding flags returns only public fields, so non-public
                // members are never injected; all fields are handled before any property.
                if (fields != null && fields.Length > 0)
                {
                    // 遍历的方式设置属性
                    foreach (FieldInfo field in fields)
                    {
                        // 获取是否含有特性修饰
                        Attribute attribute = Attribute.GetCustomAttribute(field, typeof(AppResourceAttribute));
                        // AppResourceAttribute is tested first, so a member that also carries
                        // AppInjectionAttribute is resolved as a resource here and never recursed
                        // into.
                        if (attribute != null)
                        {
                            AppResourceAttribute appResource = attribute as AppResourceAttribute;
                            if (appResource != null)
                            {
                                string name = appResource.Name;
                                // With no explicit Name, the member type's full name becomes the
                                // lookup key; for example, a bare attribute on a field of type
                                // Ns.Cache is filled from the bean registered as Ns.Cache.
                                if (String.IsNullOrEmpty(name))
                                {
                                    name = field.FieldType.FullName;
                                }
                                // This second check catches member types whose FullName is null,
                                // so an unresolvable name fails with the type and field named in
                                // the message.
                                if (String.IsNullOrEmpty(name))
                                {
                                    StringBuilder nsb = new StringBuilder("无法获取需要请求的Bean的名称: {Type: [");
                                    nsb.Append(type.FullName);
                                    nsb.Append("], FieldName: [");
                                    nsb.Append(field.Name);
                                    nsb.Append("]}");
                                    throw new NullReferenceException(nsb.ToString());
                                }
                                // A missing bean, or a stored object that is not an IAppBean,
                                // stops the whole injection with an exception; fields handled
                                // before this one keep their new values.
                                IAppBean appBean = AppParent.GetObjectByName(name) as IAppBean;
                                if (appBean == null)
                                {
                                    StringBuilder nsb = new StringBuilder("无法获取请求的Bean: {BeanName: [");
                                    nsb.Append(name);
                                    nsb.Append("], Type: [");
                                    nsb.Append(type.FullName);
                                    nsb.Append("], FieldName: [");
                                    nsb.Append(field.Name);
                                    nsb.Append("]}");
                                    throw new NullReferenceException(nsb.ToString());
                                }
                                // The field receives what the bean's GetValue returns, not the
                                // bean itself; FieldInfo.SetValue throws if that value does not
                                // fit the field type.
                                field.SetValue(param, appBean.GetValue());
                            }
                        }
                        else
                        {
                            Attribute attInjection = Attribute.GetCustomAttribute(field, typeof(AppInjectionAttribute));
                            if (attInjection != null)
                            {
                                // Injection members are not replaced: their current value must
                                // already exist and is itself scanned. The chain of such members
                                // must not lead back to an object that is already being injected.
                                object obj = field.GetValue(param);
                                if (obj != null)
                                {
                                    Inject(obj);
                                }
                                else
                                {
                                    StringBuilder nsb = new StringBuilder("需要注入的字段不允许为空: {Type: [");
                                    nsb.Append(type.FullName);
                                    nsb.Append("], FieldName: [");
                                    nsb.Append(field.Name);
                                    nsb.Append("]}");
                                    throw new NullReferenceException(nsb.ToString());
                                }
                            }
                        }
                    }
                }
                // 对类实例中的属性进行依赖注入
                PropertyInfo[] propertys = type.GetProperties();
                // Properties follow the same rules as fields: GetProperties() returns only public
                // ones, resource properties get a bean value, and injection properties are
                // recursed into.
                if (propertys != null && propertys.Length > 0)
                {
                    // 遍历的方式设置属性
                    foreach (PropertyInfo app in propertys)
                    {
                        // 获取是否含有特性修饰
                        Attribute attribute = Attribute.GetCustomAttribute(app, typeof(AppResourceAttribute));
                        if (attribute != null)
                        {
                            AppResourceAttribute appResource = attribute as AppResourceAttribute;
                            if (appResource != null)
                            {
                                string name = appResource.Name;
                                object obj = null;
                                if (String.IsNullOrEmpty(name))
                                {
                                    name = app.PropertyType.FullName;
                                }
                                if (String.IsNullOrEmpty(name))
                                {
                                    StringBuilder nsb = new StringBuilder("无法获取请求的Bean的名称: {Type: [");
                                    nsb.Append(type.FullName);
                                    nsb.Append("], PropertyName: [");
                                    nsb.Append(app.Name);
                                    nsb.Append("]}");
                                    throw new NullReferenceException(nsb.ToString());
                                }
                                IAppBean appBean = AppParent.GetObjectByName(name) as IAppBean;
                                if (appBean == null)
                                {
                                    StringBuilder nsb = new StringBuilder("无法获取请求的Bean: {BeanName: [");
                                    nsb.Append(name);
                                    nsb.Append("], Type: [");
                                    nsb.Append(type.FullName);
                                    nsb.Append("], PropertyName: [");
                                    nsb.Append(app.Name);
                                    nsb.Append("]}");
                                    throw new NullReferenceException(nsb.ToString());
                                }
                                obj = appBean.GetValue();
                                // GetSetMethod() returns only a public setter and null otherwise,
                                // so a resource property needs a public setter for this Invoke to
                                // succeed.
                                MethodInfo setProperty = app.GetSetMethod();
                                setProperty.Invoke(param,
                                    new object[] { obj }
                                );
                            }
                        }
                        else
                        {
                            Attribute attInjection = Attribute.GetCustomAttribute(app, typeof(AppInjectionAttribute));
                            if (attInjection != null)
                            {
                                // The property's current value is read through its getter and must
                                // be non-null, just as for injection fields.
                                object obj = app.GetValue(param, null);
                                if (obj != null)
                                {
                                    Inject(obj);
                                }
                                else
                                {
                                    StringBuilder nsb = new StringBuilder("需要注入的属性不允许为空: {Type: [");
                                    nsb.Append(type.FullName);
                                    nsb.Append("], PropertyName: [");
                                    nsb.Append(app.Name);
                                    nsb.Append("]}");
                                    throw new NullReferenceException(nsb.ToString());
                                }
                            }
                        }
                    }
                }
            }
        }

        // 释放依赖注入
        public void Free(object param)
        {
            // Undoes what Inject set up: resource members are handed back and nulled, and
            // injection members are recursed into. Like Inject, it does nothing for value types
            // and needs a non-null argument.
            Type type = param.GetType();
            if (!type.IsValueType)
            {
                // 对类实例中的字段释放依赖注入
                FieldInfo[] fields = type.GetFields();
                if (fields != null && fields.Length > 0)
                {
                    // 遍历的方式设置属性
                    foreach (FieldInfo field in fields)
                    {
                        // 首先检查特性修饰符
                        Attribute attInjection = Attribute.GetCustomAttribute(field, typeof(AppInjectionAttribute));
                        // Here AppInjectionAttribute is tested before AppResourceAttribute, the
                        // opposite of Inject, so a member carrying both is recursed into by Free
                        // but resolved as a resource by Inject.
                        if (attInjection != null)
                        {
                            object obj = field.GetValue(param);
                            if (obj != null)
                            {
                                // A null injection member is simply skipped here, whereas Inject
                                // raises an error for it.
                                Free(obj);
                            }
                        }
                        else
                        {
                            Attribute attrResource = Attribute.GetCustomAttribute(field, typeof(AppResourceAttribute));
                            if (attrResource != null)
                            {
                                // 判断实时的对象的实例是否为空值
                                object obj = field.GetValue(param);
                                if (obj != null)
                                {
                                    Type field_type = field.FieldType;
                                    // Only reference-type fields are released and cleared;
                                    // value-type fields keep their values.
                                    if (!field_type.IsValueType)
                                    {
                                        AppResourceAttribute appResource = attrResource as AppResourceAttribute;
                                        string name = appResource.Name;
                                        if (String.IsNullOrEmpty(name))
                                        {
                                            name = field_type.FullName;
                                        }
                                        // The bean is looked up with the same naming rule as
                                        // Inject. Only a bean that is an IAppPoolBean gets the
                                        // value back through Free; a missing or other kind of bean
                                        // is passed over. Either way, the field is then set to
                                        // null.
                                        if (!String.IsNullOrEmpty(name))
                                        {
                                            // 获得可以选取的依赖注入所需的对象
                                            IAppPoolBean appBean = AppParent.GetObjectByName(name) as IAppPoolBean;
                                            if (appBean != null)
                                            {
                                                appBean.Free(obj);
                                            }

                                        }                                        
                                        // 将字段设置为空值
                                        field.SetValue(param, null);
                                    }
                                }
                            }
                        }
                    }
                }
                // 对类实例中的属性释放依赖注入
                PropertyInfo[] propertys = type.GetProperties();
                if (propertys != null && propertys.Length > 0)
                {
                    // 遍历的方式设置属性
                    foreach (PropertyInfo app in propertys)
                    {
                        // 先检查是否有依赖注入的特性修饰符
                        Attribute attInjection = Attribute.GetCustomAttribute(app, typeof(AppInjectionAttribute));
                        if (attInjection != null)
                        {
                            object obj = app.GetValue(param, null);
                            if (obj != null)
                            {
                                Free(obj);
                            }
                        }
                        else
                        {
                            // 检查依赖注入的特性修饰符
                            Attribute attrResource = Attribute.GetCustomAttribute(app, typeof(AppResourceAttribute));
                            if (attrResource != null)
                            {
                                // 判断实时的对象判断时候为可读的值
                                if (app.CanRead)
                                {
                                    // Only readable properties are released: the getter supplies
                                    // the value to return to the pool, and the later SetValue
                                    // needs a setter, so a resource property without one throws at
                                    // that point.
                                    object obj = app.GetValue(param, null);
                                    if (obj != null)
                                    {
                                        // 判断当前属性的数据类型
                                        Type app_type = app.PropertyType;
                                        // 只有引用才会在此释放
                                        if (!app_type.IsValueType)
                                        {
                                            AppResourceAttribute appResource = attrResource as AppResourceAttribute;
                                            string name = appResource.Name;
                                            if (String.IsNullOrEmpty(name))
                                            {
                                                name = app_type.FullName;
                                            }
                                            if (!String.IsNullOrEmpty(name))
                                            {
                                                // 获得可以选取的依赖注入所需的对象
                                                IAppPoolBean appBean = AppParent.GetObjectByName(name) as IAppPoolBean;
                                                // As with fields, a missing or non-pool bean only
                                                // skips the hand-back, and the property is still set
                                                // to null afterwards.
                                                if (appBean != null)
                                                {
                                                    appBean.Free(obj);
                                                }
                                            }                                            
                                            // 将访问器设置为空值
                                            app.SetValue(param, null, null);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// 函数描述：
        ///          内存清理
        /// </summary>
        public void Dispose()
        {
            // Only the reference to the reptile is dropped; the reptile and its beans are not
            // disposed, so whoever created the reptile still owns them.
            AppParent = null;
        }

        #endregion
    }
}
