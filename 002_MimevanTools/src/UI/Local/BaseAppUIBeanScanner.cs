/*
 * Turns classes marked with AppUIAttribute into UI bean factories registered on the client. Scan
 * gathers registration names from the attribute, then reads AppSingletonAttribute for the
 * singleton flag and scope. It builds a BaseAppUIBeanFactory for the type and passes it to
 * client.AddFactoryById under a fresh id. Unmarked types return false so that the scanner chain
 * can move on.
 */
using Mimevan.Tools.App.Local;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace Mimevan.Tools.UI.Local
{
    /// <summary>
    /// UI 类扫描器
    /// Create 2022-06-15
    /// Update 2022-06-15
    /// </summary>
    public class BaseAppUIBeanScanner : IAppBeanScanner
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public BaseAppUIBeanScanner() : base()
        {
        }
       

        public bool Scan(Type type, IAppFactoryReptile client)
        {
            // AppUIAttribute is declared with Inherited = false, so a subclass of a marked class
            // is picked up only if it is marked itself.
            Attribute attr = Attribute.GetCustomAttribute(type,typeof(AppUIAttribute));
            if(attr != null)
            {
                List<string> names = new List<string>();
                
                AppUIAttribute classAttr = attr as AppUIAttribute;
                // Names come first, followed by the full names of Types. For example, Names
                // {"main"} with a type whose FullName is "App.IView" gives ["main", "App.IView"].
                // Any null or empty entry throws and names the class in the message.
                string[] tmpNames = classAttr.Names;
                if(tmpNames != null && tmpNames.Length > 0)
                {
                    foreach(string tmpName in tmpNames)
                    {
                        if(tmpName != null && tmpName.Length > 0)
                        {
                            names.Add(tmpName);
                        } else
                        {
                            StringBuilder builder = new StringBuilder("对象名称不允许为空[");
                            builder.Append(type.FullName);
                            builder.Append("]");
                            throw new NullReferenceException(builder.ToString());
                        }
                    }
                }
                Type[] cTypes = classAttr.Types;
                if(cTypes != null && cTypes.Length > 0)
                {
                    foreach(Type cType in cTypes)
                    {
                        string cTypeName = cType.FullName;
                        if(cTypeName != null && cTypeName.Length > 0)
                        {
                            names.Add(cTypeName);
                        } else
                        {
                            StringBuilder builder = new StringBuilder("对象的类型不合法[");
                            builder.Append(type.FullName);
                            builder.Append("]");
                            throw new NullReferenceException(builder.ToString());
                        }
                    }
                }
                // An attribute with neither names nor types ends here with an exception, so every
                // registered factory has at least one name.
                if(names != null && names.Count > 0)
                {
                    Boolean isSingleton = false;
                    // Without AppSingletonAttribute the factory is not a singleton, and its scope
                    // stays Session.
                    AppScopeEnum scope = AppScopeEnum.Session;
                    Attribute tmpAttr = Attribute.GetCustomAttribute(type,typeof(AppSingletonAttribute));
                    if(tmpAttr != null)
                    {
                        isSingleton = true;
                        AppSingletonAttribute singletonAttr = tmpAttr as AppSingletonAttribute;
                        scope = singletonAttr.Scope;
                    }
                    // A new GUID is made on every call, so scanning the same type twice registers
                    // two factories with different ids.
                    string id = Guid.NewGuid().ToString();
                    BaseAppUIBeanFactory factory = new BaseAppUIBeanFactory();
                    factory.BeanType = type;
                    factory.IsSingleton = isSingleton;
                    factory.Scope = scope;
                    client.AddFactoryById(factory,id,names);
                    return true;
                } else
                {
                    StringBuilder builder = new StringBuilder("对象的名称不允许为空[");
                    builder.Append(type.FullName);
                    builder.Append("]");
                    throw new NullReferenceException(builder.ToString());
                }
            } else
            {
                return false;
            }
        }
    }
}
