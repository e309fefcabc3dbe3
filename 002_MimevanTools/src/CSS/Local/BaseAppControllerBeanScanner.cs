/*
 * Walks a type by reflection and registers factories with the IAppFactoryReptile client, each
 * under a fresh GUID id. A type marked AppControllerAttribute becomes a class controller factory.
 * Its public methods marked AppUriAttribute become endpoint factories keyed by the joined URL. If
 * the type also carries AppContainerAttribute, its public fields and properties marked
 * AppControllerAttribute become field or property controller factories, which are scanned the same
 * way with their own URL segment appended. A type marked only AppModuleAttribute is instead
 * instantiated and initialised, and every child factory records the GUID of the factory that found
 * it as ParentFactoryId.
 */
using Mimevan.Tools.App.Local;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Text;

namespace Mimevan.Tools.CSS.Local
{
    /// <summary>
    /// 扫描控制器对象到资源库
    /// </summary>
    [DebuggerStepThrough]
    public class BaseAppControllerBeanScanner : IAppBeanScanner
    {
        /// <summary>
        /// Normalises each non-empty part to start with one "/" and drop one trailing "/", then
        /// puts parent before url. For example parent "api/" and url "user" become "/api" and
        /// "/user", giving "/api/user". Null or empty parts are skipped, so ("", "x") gives "/x",
        /// and if both parts are empty the result is null rather than an empty string. Only a
        /// single trailing slash is removed, so "a//" becomes "/a/".
        /// </summary>
        private string JoinUrl(string parent, string url)
        {
            var p = parent;
            var u = url;
            if (p != null && p.Length > 0)
            {
                if (p.EndsWith("/"))
                {
                    p = p.Substring(0, p.Length - 1);
                }
                if (!p.StartsWith("/"))
                {
                    p = "/" + p;
                }
            }
            if (u != null && u.Length > 0)
            {
                if (u.EndsWith("/"))
                {
                    u = u.Substring(0, u.Length - 1);
                }
                if (!u.StartsWith("/"))
                {
                    u = "/" + u;
                }
            }

            var buffer = new StringBuilder();
            if (p != null && p.Length > 0)
            {
                buffer.Append(p);
            }
            if (u != null && u.Length > 0)
            {
                buffer.Append(u);
            }
            var result = buffer.ToString();
            if (result != null && result.Length > 0)
            {
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the declared type of the first parameter, in declaration order, that carries
        /// AppParameterAttribute, or null when no parameter does; later marked parameters are
        /// ignored. The endpoint factory stores this as its ParameterType.
        /// </summary>
        private Type ScanRouterMethodParameters(MethodInfo method)
        {
            Type parameterType = null;
            var parameterArray = method.GetParameters();
            if (parameterArray != null && parameterArray.Length > 0)
            {
                foreach (var param in parameterArray)
                {
                    var attribute = Attribute.GetCustomAttribute(param, typeof(AppParameterAttribute));
                    if (attribute != null)
                    {
                        var routerParam = attribute as AppParameterAttribute;
                        if (routerParam != null)
                        {
                            parameterType = param.ParameterType;
                            break;
                        }
                    }
                }
            }
            return parameterType;
        }

        /// <summary>
        /// Registers an endpoint factory for each method marked AppUriAttribute, with its URL built
        /// by JoinUrl from parentUrl and the attribute's Name. The result is true whenever the
        /// array is non-empty, even if no method was marked, and false for a null or empty array;
        /// the callers here ignore it.
        /// </summary>
        private Boolean Scan(MethodInfo[] methodInfoArray, String parentFactoryId, String parentUrl, IAppFactoryReptile client)
        {
            if (methodInfoArray != null && methodInfoArray.Length > 0)
            {
                foreach (var method in methodInfoArray)
                {
                    var attribute = Attribute.GetCustomAttribute(method, typeof(AppUriAttribute));
                    if (attribute != null)
                    {
                        var routerParam = attribute as AppUriAttribute;
                        var url = routerParam.Name;
                        if (url != null && url.Length > 0)
                        {
                            // 获取URL的路径
                            var finalUrl = JoinUrl(parentUrl, url);

                            // 扫描被标记为请求方法的参数中是否含有请求的参数
                            var paramJsonType = ScanRouterMethodParameters(method);

                            // 创建对象
                            var factoryId = Guid.NewGuid().ToString();
                            // Only endpoint factories are registered under a URL key; controller
                            // factories get just their GUID id.
                            var factory = new BaseAppEndPointFactory();
                            factory.AppParent = client;
                            factory.ParentFactoryId = parentFactoryId;
                            factory.RequestMethod = method;
                            factory.ParameterType = paramJsonType;
                            client.AddFactoryById(factory, factoryId, finalUrl);
                        }
                        else
                        {
                            // An empty Name aborts the whole scan. The message names the parent
                            // factory through GetFactoryById, so the parent must already be
                            // registered before its methods are scanned.
                            var buffer = new StringBuilder("路由名称不允许为空[");
                            buffer.Append(client.GetFactoryById(parentFactoryId).ToString());
                            buffer.Append(".");
                            buffer.Append(method.Name);
                            buffer.Append("]");
                            throw new NullReferenceException(buffer.ToString());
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
        /// Handles a field of a container controller. If the field is marked
        /// AppControllerAttribute, registers a field controller factory, then scans the field's
        /// declared type for endpoints and, when the field carries AppContainerAttribute, for
        /// further nested controllers. Unmarked fields return false and are skipped silently.
        /// </summary>
        private Boolean Scan(FieldInfo fieldInfo, String parentFactoryId, String parentUrl, IAppFactoryReptile client)
        {
            var attribute = Attribute.GetCustomAttribute(fieldInfo, typeof(AppControllerAttribute));
            if (attribute != null)
            {
                var type = attribute as AppControllerAttribute;
                var url = type.Name;
                if (url != null && url.Length > 0)
                {
                    // 创建对象
                    var factoryId = Guid.NewGuid().ToString();
                    var factory = new BaseAppFieldControllerBeanFactory();
                    factory.AppParent = client;
                    factory.ParentFactoryId = parentFactoryId;
                    factory.BeanField = fieldInfo;
                    // Registered before its methods and members are scanned, because their error
                    // paths look this factory up by factoryId to build the message.
                    client.AddFactoryById(factory, factoryId);

                    // The URL accumulates down the nesting: root Name "api" is passed raw, this
                    // field's "user" gives JoinUrl("api", "user") = "/api/user", and a method
                    // "get" then gives "/api/user/get".
                    var finalUrl = JoinUrl(parentUrl, url);

                    // 继续扫描
                    Scan(fieldInfo.FieldType.GetMethods(), factoryId, finalUrl, client);

                    // 控制器是否允许被其作用域对象的容器管理
                    var container = Attribute.GetCustomAttribute(fieldInfo, typeof(AppContainerAttribute));
                    if (container != null)
                    {
                        var currType = fieldInfo.FieldType;
                        var fieldArray = currType.GetFields();
                        if (fieldArray != null && fieldArray.Length > 0)
                        {
                            foreach (var f in fieldArray)
                            {
                                Scan(f, factoryId, finalUrl, client);
                            }
                        }
                        var propArray = currType.GetProperties();
                        if (propArray != null && propArray.Length > 0)
                        {
                            foreach (var p in propArray)
                            {
                                Scan(p, factoryId, finalUrl, client);
                            }
                        }
                    }
                }
                else
                {
                    var buffer = new StringBuilder("控制器的名称不允许为空[");
                    buffer.Append(client.GetFactoryById(parentFactoryId).ToString());
                    buffer.Append(".");
                    buffer.Append(fieldInfo.Name);
                    buffer.Append("]");
                    throw new NullReferenceException(buffer.ToString());
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Same steps as the field overload, but builds a property controller factory and scans the
        /// property's declared type.
        /// </summary>
        private Boolean Scan(PropertyInfo propertyInfo, String parentFactoryId, String parentUrl, IAppFactoryReptile client)
        {
            var attribute = Attribute.GetCustomAttribute(propertyInfo, typeof(AppControllerAttribute));
            if (attribute != null)
            {
                var type = attribute as AppControllerAttribute;
                var url = type.Name;
                if (url != null && url.Length > 0)
                {
                    // 创建对象
                    var factoryId = Guid.NewGuid().ToString();
                    var factory = new BaseAppPropertyControllerBeanFactory();
                    factory.AppParent = client;
                    factory.ParentFactoryId = parentFactoryId;
                    factory.BeanProperty = propertyInfo;
                    client.AddFactoryById(factory, factoryId);

                    var finalUrl = JoinUrl(parentUrl, url);

                    // 继续扫描
                    Scan(propertyInfo.PropertyType.GetMethods(), factoryId, finalUrl, client);

                    // 控制器是否允许被其作用域对象的容器管理
                    var container = Attribute.GetCustomAttribute(propertyInfo, typeof(AppContainerAttribute));
                    if (container != null)
                    {
                        var currType = propertyInfo.PropertyType;
                        var fieldArray = currType.GetFields();
                        if (fieldArray != null && fieldArray.Length > 0)
                        {
                            foreach (var f in fieldArray)
                            {
                                Scan(f, factoryId, finalUrl, client);
                            }
                        }
                        var propArray = currType.GetProperties();
                        if (propArray != null && propArray.Length > 0)
                        {
                            foreach (var p in propArray)
                            {
                                Scan(p, factoryId, finalUrl, client);
                            }
                        }
                    }
                }
                else
                {
                    var buffer = new StringBuilder("控制器的名称不允许为空[");
                    buffer.Append(client.GetFactoryById(parentFactoryId).ToString());
                    buffer.Append(".");
                    buffer.Append(propertyInfo.Name);
                    buffer.Append("]");
                    throw new NullReferenceException(buffer.ToString());
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Entry point. Returns true if the type was handled as a controller or a module, and false
        /// if it carries neither attribute.
        /// </summary>
        public bool Scan(Type type, IAppFactoryReptile client)
        {
            var attribute = Attribute.GetCustomAttribute(type, typeof(AppControllerAttribute));
            if (attribute != null)
            {
                var controlerInfo = attribute as AppControllerAttribute;

                var url = controlerInfo.Name;
                if (url != null && url.Length > 0)
                {
                    var methodInfoArray = type.GetMethods();

                    // The class factory gets its own FactoryId and ControllerType but no AppParent
                    // or ParentFactoryId; it is the root of this scan's tree.
                    var factoryId = Guid.NewGuid().ToString();
                    var appFactory = new BaseAppClassControllerBeanFactory();
                    appFactory.FactoryId = factoryId;
                    appFactory.ControllerType = type;
                    client.AddFactoryById(appFactory, factoryId);

                    // The raw attribute Name is passed as parentUrl and only normalised by JoinUrl
                    // when child URLs are built, so the root itself is never stored under a URL.
                    Scan(methodInfoArray, factoryId, url, client);

                    var container = Attribute.GetCustomAttribute(type, typeof(AppContainerAttribute));
                    if (container != null)
                    {
                        // Only public fields and properties are looked at, since GetFields and
                        // GetProperties are called without binding flags, and only when the type
                        // carries AppContainerAttribute.
                        var fieldArray = type.GetFields();
                        if (fieldArray != null && fieldArray.Length > 0)
                        {
                            foreach (var f in fieldArray)
                            {
                                Scan(f, factoryId, url, client);
                            }
                        }
                        var propArray = type.GetProperties();
                        if (propArray != null && propArray.Length > 0)
                        {
                            foreach (var p in propArray)
                            {
                                Scan(p, factoryId, url, client);
                            }
                        }
                    }
                }
                else
                {
                    var buffer = new StringBuilder("控制器的名称不允许为空[");
                    buffer.Append(type.FullName);
                    buffer.Append("]");
                    throw new NullReferenceException(buffer.ToString());
                }
                return true;
            }
            else
            {
                // Modules are checked only when the controller attribute is absent, so a type
                // carrying both is treated as a controller.
                var moduleAttribute = Attribute.GetCustomAttribute(type, typeof(AppModuleAttribute));
                if (moduleAttribute != null)
                {
                    // Activator.CreateInstance needs a public parameterless constructor and throws
                    // otherwise. The instance is not registered with the client and is used only
                    // for Initialization. True is returned even if it does not implement
                    // IAppModule.
                    var obj = Activator.CreateInstance(type);

                    var module = obj as IAppModule;
                    if (module != null)
                    {
                        module.Initialization();
                    }

                    return true;
                }
                return false;
            }
        }
    }
}
