/*
 * Reads marker attributes from a type and registers a class bean factory for it on the given
 * IAppFactoryReptile. For singleton containers it then walks the public fields and properties and
 * registers child factories that point back to their parent by id. The public Scan(Type, ...)
 * builds the name list, the lifetime flags and the optional initialization and dispose methods.
 * The two private Scan overloads handle members, and they recurse into a member's declared type
 * when that member is also marked as a container. Each factory gets a fresh GUID id, and a parent
 * is added to the client before its members are scanned, because the member overloads look the
 * parent up by that id when they build error messages. An invalid declaration stops the scan with
 * a NullReferenceException that carries the type name.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace Mimevan.Tools.App.Local
{
    /// <summary>
    /// APP本地对象扫描器
    /// </summary>
    public class BaseAppBeanScanner : IAppBeanScanner
    {
        /// <summary>
        /// Returns false and registers nothing when the type lacks AppBeanAttribute. Otherwise it
        /// registers a factory and returns true, or it throws.
        /// </summary>
        public bool Scan(System.Type type, IAppFactoryReptile client)
        {
            System.Attribute attribute = System.Attribute.GetCustomAttribute(type, typeof(AppBeanAttribute));

            if (attribute != null)
            {
                // Collects the lookup names: the explicit Names come first, then the full name of
                // every entry in Types. For Names = {"a"} and Types = {typeof(IFoo)} in namespace
                // N, the list becomes ["a", "N.IFoo"]. Duplicates are not removed here.
                List<string> names = new List<string>();
                AppBeanAttribute appBeanAttribute = attribute as AppBeanAttribute;
                string[] ns = appBeanAttribute.Names;
                if (ns != null && ns.Length > 0)
                {
                    foreach (string n in ns)
                    {
                        // A null or empty name aborts the whole scan instead of being skipped.
                        if (n != null && n.Length > 0)
                        {
                            names.Add(n);
                        }
                        else
                        {
                            StringBuilder stringBuilder = new StringBuilder("对象名称不允许为空[");
                            stringBuilder.Append(type.FullName);
                            stringBuilder.Append("]");
                            throw new System.NullReferenceException(stringBuilder.ToString());
                        }
                    }
                }
                System.Type[] ts = appBeanAttribute.Types;
                if (ts != null && ts.Length > 0)
                {
                    foreach (System.Type t in ts)
                    {
                        string tn = t.FullName;
                        // Type.FullName can be null, for example for a generic type parameter.
                        // Such an entry is rejected in the same way as an empty name.
                        if (tn != null && tn.Length > 0)
                        {
                            names.Add(tn);
                        }
                        else
                        {
                            StringBuilder stringBuilder = new StringBuilder("对象的类型不合法[");
                            stringBuilder.Append(type.FullName);
                            stringBuilder.Append("]");
                            throw new System.NullReferenceException(stringBuilder.ToString());
                        }
                    }
                }
                // Without AppSingletonAttribute the bean is not a singleton, and its scope stays
                // at the Session default. Only that attribute can change the scope.
                bool isSingleton = false;
                AppScopeEnum appScope = AppScopeEnum.Session;
                System.Attribute __attribute1 = System.Attribute.GetCustomAttribute(type, typeof(AppSingletonAttribute));
                if (__attribute1 != null)
                {
                    isSingleton = true;
                    AppSingletonAttribute appSingletonAttribute = __attribute1 as AppSingletonAttribute;
                    appScope = appSingletonAttribute.Scope;
                }
                // GetMethods returns public methods only, so an initialization or dispose method
                // marked with an attribute must be public to be found here.
                MethodInfo[] methodInfos = type.GetMethods();
                bool isInitializable = false;
                MethodInfo initializationMethod = null;
                System.Attribute __attribute2 = System.Attribute.GetCustomAttribute(type, typeof(AppInitializableAttribute));
                if (__attribute2 != null)
                {
                    isInitializable = true;
                    if (methodInfos != null && methodInfos.Length > 0)
                    {
                        // The first method found that carries the attribute is used, and any later
                        // ones are ignored.
                        foreach (MethodInfo methodInfo in methodInfos)
                        {
                            System.Attribute __attribute = System.Attribute.GetCustomAttribute(methodInfo, typeof(AppInitializableAttribute));
                            if (__attribute != null)
                            {
                                initializationMethod = methodInfo;
                                break;
                            }
                        }
                    }
                    // If no public method is marked, the type must implement IAppInitializable
                    // instead. InitializationMethod is then left null.
                    if (initializationMethod == null)
                    {
                        if (!typeof(IAppInitializable).IsAssignableFrom(type))
                        {
                            StringBuilder stringBuilder = new StringBuilder("类型[");
                            stringBuilder.Append(type.FullName);
                            stringBuilder.Append("]需要初始化，但没有指定初始化的方法，也没有实现Mimevan.Tools.App.IAppInitializable接口");
                            throw new System.NullReferenceException(stringBuilder.ToString());
                        }
                    }
                }
                bool isDisposable = false;
                MethodInfo disposeMethod = null;
                System.Attribute __attribute3 = System.Attribute.GetCustomAttribute(type, typeof(AppDisposableAttribute));
                if (__attribute3 != null)
                {
                    isDisposable = true;
                    if (methodInfos != null && methodInfos.Length > 0)
                    {
                        foreach (MethodInfo methodInfo in methodInfos)
                        {
                            System.Attribute __attribute = System.Attribute.GetCustomAttribute(methodInfo, typeof(AppDisposableAttribute));
                            if (__attribute != null)
                            {
                                disposeMethod = methodInfo;
                                break;
                            }
                        }
                    }
                    // Disposal follows the same rule. Without a public method marked
                    // AppDisposableAttribute, the type must implement System.IDisposable, and
                    // DisposeMethod stays null. The caches in this folder then fall back to
                    // IDisposable, or to an IAppBeanReleaser, when they dispose the object.
                    if (disposeMethod == null)
                    {
                        if (!typeof(System.IDisposable).IsAssignableFrom(type))
                        {
                            StringBuilder stringBuilder = new StringBuilder("类型[");
                            stringBuilder.Append(type.FullName);
                            stringBuilder.Append("]需要由应用释放资源，但没有指定释放资源的方法，也没有实现System.IDisposable接口");
                            throw new System.NullReferenceException(stringBuilder.ToString());
                        }
                    }
                }
                bool isPool = false;
                // Pooling is considered only for non-singletons. A singleton that is also marked
                // with AppPoolAttribute still gets IsPool false.
                if (!isSingleton)
                {
                    System.Attribute __attribute = System.Attribute.GetCustomAttribute(type, typeof(AppPoolAttribute));
                    if (__attribute != null)
                    {
                        isPool = true;
                    }
                }
                // The GUID is the key the client stores this factory under. It is also the parent
                // id passed to any member factories registered below.
                string fid = System.Guid.NewGuid().ToString();
                BaseAppClassBeanFactory appClassBeanFactory = new BaseAppClassBeanFactory();
                appClassBeanFactory.FactoryId = fid;
                appClassBeanFactory.BeanType = type;
                appClassBeanFactory.IsSingleton = isSingleton;
                appClassBeanFactory.Scope = appScope;
                appClassBeanFactory.IsInitializable = isInitializable;
                appClassBeanFactory.InitializationMethod = initializationMethod;
                appClassBeanFactory.IsDisposable = isDisposable;
                appClassBeanFactory.DisposeMethod = disposeMethod;
                appClassBeanFactory.IsPool = isPool;
                // A named factory is registered under its id and all its names. A factory with no
                // names can only be reached by id, and that is accepted only for singletons. A
                // non-singleton without names throws after all the other checks have passed, so
                // nothing is registered for it.
                if (names != null && names.Count > 0)
                {
                    client.AddFactoryById(appClassBeanFactory, fid, names);
                }
                else
                {
                    if (isSingleton)
                    {
                        client.AddFactoryById(appClassBeanFactory, fid);
                    }
                    else
                    {
                        StringBuilder stringBuilder = new StringBuilder("对象[");
                        stringBuilder.Append(type.FullName);
                        stringBuilder.Append("]不是单例，名称不允许为空");
                        throw new System.NullReferenceException(stringBuilder.ToString());
                    }
                }
                // Members are scanned after registration so that the parent can already be
                // retrieved by fid. Only public fields and properties are scanned, and only for
                // singletons marked AppContainerAttribute. A member without AppBeanAttribute is
                // skipped, because its overload returns false.
                if (isSingleton)
                {
                    System.Attribute __attribute = System.Attribute.GetCustomAttribute(type, typeof(AppContainerAttribute));
                    if (__attribute != null)
                    {
                        FieldInfo[] fieldInfos = type.GetFields();
                        if (fieldInfos != null && fieldInfos.Length > 0)
                        {
                            foreach (FieldInfo fieldInfo in fieldInfos)
                            {
                                Scan(fieldInfo, fid, client);
                            }
                        }
                        PropertyInfo[] propertyInfos = type.GetProperties();
                        if (propertyInfos != null && propertyInfos.Length > 0)
                        {
                            foreach (PropertyInfo propertyInfo in propertyInfos)
                            {
                                Scan(propertyInfo, fid, client);
                            }
                        }
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Registers a field of a container as a bean of its own. Its factory records the parent
        /// factory id, the field and the client. If the field is also marked as a container, the
        /// method recurses into the field's declared type.
        /// </summary>
        private bool Scan(FieldInfo fieldInfo, string parentFactoryId, IAppFactoryReptile client)
        {
            System.Attribute attribute = System.Attribute.GetCustomAttribute(fieldInfo, typeof(AppBeanAttribute));
            if (attribute != null)
            {
                AppBeanAttribute appBeanAttribute = attribute as AppBeanAttribute;
                List<string> names = new List<string>();
                string[] ns = appBeanAttribute.Names;
                if (ns != null && ns.Length > 0)
                {
                    foreach (string n in ns)
                    {
                        if (n != null && n.Length > 0)
                        {
                            names.Add(n);
                        }
                        else
                        {
                            StringBuilder stringBuilder = new StringBuilder("对象名称不允许为空[");
                            // The error text is built from the parent factory's ToString, so the
                            // parent must already be registered under parentFactoryId.
                            stringBuilder.Append(client.GetFactoryById(parentFactoryId).ToString());
                            stringBuilder.Append(".");
                            stringBuilder.Append(fieldInfo.Name);
                            stringBuilder.Append("]");
                            throw new System.NullReferenceException(stringBuilder.ToString());
                        }
                    }
                }
                System.Type[] ts = appBeanAttribute.Types;
                if (ts != null && ts.Length > 0)
                {
                    foreach (System.Type t in ts)
                    {
                        string tn = t.FullName;
                        if (tn != null && tn.Length > 0)
                        {
                            names.Add(tn);
                        }
                        else
                        {
                            StringBuilder stringBuilder = new StringBuilder("对象的类型不合法[");
                            stringBuilder.Append(client.GetFactoryById(parentFactoryId).ToString());
                            stringBuilder.Append(".");
                            stringBuilder.Append(fieldInfo.Name);
                            stringBuilder.Append("]");
                            throw new System.NullReferenceException(stringBuilder.ToString());
                        }
                    }
                }
                // Unlike a class bean, a member bean has no id-only fallback. It must end up with
                // at least one name from Names or Types.
                if (names.Count < 1)
                {
                    StringBuilder stringBuilder = new StringBuilder("类型的名称不允许为空[");
                    stringBuilder.Append(client.GetFactoryById(parentFactoryId).ToString());
                    stringBuilder.Append(".");
                    stringBuilder.Append(fieldInfo.Name);
                    stringBuilder.Append("]");
                    throw new System.NullReferenceException(stringBuilder.ToString());
                }
                string fid = System.Guid.NewGuid().ToString();
                BaseAppFieldBeanFactory appFieldBeanFactory = new BaseAppFieldBeanFactory();
                appFieldBeanFactory.ParentFactoryId = parentFactoryId;
                appFieldBeanFactory.BeanField = fieldInfo;
                appFieldBeanFactory.AppParent = client;
                client.AddFactoryById(appFieldBeanFactory, fid, names);
                // Recursion uses the declared FieldType, not the runtime type of the value. It
                // passes this field factory's id as the new parent, so nested members form a chain
                // of parent ids leading back to the class factory.
                System.Attribute __attribute = System.Attribute.GetCustomAttribute(fieldInfo, typeof(AppContainerAttribute));
                if (__attribute != null)
                {
                    System.Type type = fieldInfo.FieldType;
                    FieldInfo[] fieldInfos = type.GetFields();
                    if (fieldInfos != null && fieldInfos.Length > 0)
                    {
                        foreach (FieldInfo __fieldInfo in fieldInfos)
                        {
                            Scan(__fieldInfo, fid, client);
                        }
                    }
                    PropertyInfo[] propertyInfos = type.GetProperties();
                    if (propertyInfos != null && propertyInfos.Length > 0)
                    {
                        foreach (PropertyInfo __propertyInfo in propertyInfos)
                        {
                            Scan(__propertyInfo, fid, client);
                        }
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Follows the same steps as the field overload, applied to a public property.
        /// </summary>
        private bool Scan(PropertyInfo propertyInfo, string parentFactoryId, IAppFactoryReptile client)
        {
            System.Attribute attribute = System.Attribute.GetCustomAttribute(propertyInfo, typeof(AppBeanAttribute));
            if (attribute != null)
            {
                AppBeanAttribute appBeanAttribute = attribute as AppBeanAttribute;
                List<string> names = new List<string>();
                string[] ns = appBeanAttribute.Names;
                if (ns != null && ns.Length > 0)
                {
                    foreach (string n in ns)
                    {
                        if (n != null && n.Length > 0)
                        {
                            names.Add(n);
                        }
                        else
                        {
                            StringBuilder stringBuilder = new StringBuilder("对象名称不允许为空[");
                            stringBuilder.Append(client.GetFactoryById(parentFactoryId).ToString());
                            stringBuilder.Append(".");
                            stringBuilder.Append(propertyInfo.Name);
                            stringBuilder.Append("]");
                            throw new System.NullReferenceException(stringBuilder.ToString());
                        }
                    }
                }
                System.Type[] ts = appBeanAttribute.Types;
                if (ts != null && ts.Length > 0)
                {
                    foreach (System.Type t in ts)
                    {
                        string tn = t.FullName;
                        if (tn != null && tn.Length > 0)
                        {
                            names.Add(tn);
                        }
                        else
                        {
                            StringBuilder stringBuilder = new StringBuilder("对象的类型不合法[");
                            stringBuilder.Append(client.GetFactoryById(parentFactoryId).ToString());
                            stringBuilder.Append(".");
                            stringBuilder.Append(propertyInfo.Name);
                            stringBuilder.Append("]");
                            throw new System.NullReferenceException(stringBuilder.ToString());
                        }
                    }
                }
                // A property that has AppBeanAttribute but neither names nor types fails here.
                if (names.Count < 1)
                {
                    StringBuilder stringBuilder = new StringBuilder("类型的名称不允许为空[");
                    stringBuilder.Append(client.GetFactoryById(parentFactoryId).ToString());
                    stringBuilder.Append(".");
                    stringBuilder.Append(propertyInfo.Name);
                    stringBuilder.Append("]");
                    throw new System.NullReferenceException(stringBuilder.ToString());
                }
                string fid = System.Guid.NewGuid().ToString();
                BaseAppPropertyBeanFactory appPropertyBeanFactory = new BaseAppPropertyBeanFactory();
                appPropertyBeanFactory.ParentFactoryId = parentFactoryId;
                appPropertyBeanFactory.BeanProperty = propertyInfo;
                appPropertyBeanFactory.AppParent = client;
                client.AddFactoryById(appPropertyBeanFactory, fid, names);
                System.Attribute __attribute = System.Attribute.GetCustomAttribute(propertyInfo, typeof(AppContainerAttribute));
                if (__attribute != null)
                {
                    // As with fields, the container's members are scanned through the declared
                    // PropertyType, with this property factory's id as their parent.
                    System.Type type = propertyInfo.PropertyType;
                    FieldInfo[] fieldInfos = type.GetFields();
                    if (fieldInfos != null && fieldInfos.Length > 0)
                    {
                        foreach (FieldInfo __fieldInfo in fieldInfos)
                        {
                            Scan(__fieldInfo, fid, client);
                        }
                    }
                    PropertyInfo[] propertyInfos = type.GetProperties();
                    if (propertyInfos != null && propertyInfos.Length > 0)
                    {
                        foreach (PropertyInfo __propertyInfo in propertyInfos)
                        {
                            Scan(__propertyInfo, fid, client);
                        }
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
