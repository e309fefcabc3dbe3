/*
 * Registers a class marked AppConfigAttribute as a class config factory, keyed by a fresh GUID and
 * by every name it declares. It then registers each public field and property carrying the same
 * attribute as a member factory under the class factory's id. Names come from the attribute's
 * Names, followed by the full names of its Types. Member scans go no deeper, so a member's own
 * type is not searched for further config members, and any empty name or nameless type aborts the
 * scan with a NullReferenceException.
 */
using Mimevan.Tools.App.Local;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text;

namespace Mimevan.Tools.Config.Local
{
    /// <summary>
    /// 扫描配置对象到资源库
    /// </summary>
    [DebuggerStepThrough]
    public class BaseAppConfigBeanScanner : IAppBeanScanner
    {
        /// <summary>
        /// Returns true when the class carried the attribute and was registered, false otherwise. A
        /// marked class with no names at all is still registered by its id alone.
        /// </summary>
        public Boolean Scan(Type type, IAppFactoryReptile client)
        {
            var attribute = Attribute.GetCustomAttribute(type, typeof(AppConfigAttribute));

            if (attribute != null)
            {
                var names = new List<String>();
                var config = attribute as AppConfigAttribute;
                var nameArray = config.Names;
                if (nameArray != null && nameArray.Length > 0)
                {
                    foreach (var n in nameArray)
                    {
                        // A null or empty entry in Names is rejected rather than skipped.
                        if (n != null && n.Length > 0)
                        {
                            names.Add(n);
                        }
                        else
                        {
                            var buffer = new StringBuilder("对象名称不允许为空[");
                            buffer.Append(type.FullName);
                            buffer.Append("]");
                            throw new NullReferenceException(buffer.ToString());
                        }
                    }
                }
                var typeArray = config.Types;
                if (typeArray != null && typeArray.Length > 0)
                {
                    foreach (var t in typeArray)
                    {
                        // Type.FullName is null for some types, such as generic type parameters,
                        // and that case is rejected. For Names {"db"} and Types
                        // {typeof(System.IDisposable)} the key list becomes "db",
                        // "System.IDisposable".
                        var n = t.FullName;
                        if (n != null && n.Length > 0)
                        {
                            names.Add(n);
                        }
                        else
                        {
                            var buffer = new StringBuilder("对象的类型不合法[");
                            buffer.Append(type.FullName);
                            buffer.Append("]");
                            throw new NullReferenceException(buffer.ToString());
                        }
                    }
                }

                // 创建对象
                var uniqueId = Guid.NewGuid().ToString();
                // The class factory records the attribute's Scope and the type to build; the
                // member factories below do not read a scope from their own attribute.
                var bean = new BaseAppClassConfigBeanFactory();
                bean.FactoryId = uniqueId;
                bean.Scope = config.Scope;
                bean.BeanType = type;
                if (names != null && names.Count > 0)
                {
                    // With names the factory can be reached by each name as well as by its id;
                    // without names, only by its id.
                    client.AddFactoryById(bean, uniqueId, names);
                } else
                {
                    client.AddFactoryById(bean, uniqueId);
                }

                // Members are scanned only after the class factory is registered, because their
                // error messages look it up by uniqueId. Unlike the controller scanner, no
                // container attribute is needed, so every public field and property is checked.
                var fieldArray = type.GetFields();
                if (fieldArray != null && fieldArray.Length > 0)
                {
                    foreach (var f in fieldArray)
                    {
                        Scan(f, uniqueId, client);
                    }
                }
                var propArray = type.GetProperties();
                if (propArray != null && propArray.Length > 0)
                {
                    foreach (var p in propArray)
                    {
                        Scan(p, uniqueId, client);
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
        /// Registers a public field marked AppConfigAttribute as a field config factory whose
        /// parent is the class factory, with names collected the same way as for the class.
        /// Unmarked fields return false.
        /// </summary>
        private Boolean Scan(FieldInfo fieldInfo, String parentFactoryId, IAppFactoryReptile client)
        {
            var attribute = Attribute.GetCustomAttribute(fieldInfo, typeof(AppConfigAttribute));
            if (attribute != null)
            {
                var config = attribute as AppConfigAttribute;

                var names = new List<String>();
                var nameArray = config.Names;
                if (nameArray != null && nameArray.Length > 0)
                {
                    foreach (var n in nameArray)
                    {
                        if (n != null && n.Length > 0)
                        {
                            names.Add(n);
                        }
                        else
                        {
                            var buffer = new StringBuilder("对象名称不允许为空[");
                            buffer.Append(client.GetFactoryById(parentFactoryId).ToString());
                            buffer.Append(".");
                            buffer.Append(fieldInfo.Name);
                            buffer.Append("]");
                            throw new NullReferenceException(buffer.ToString());
                        }
                    }
                }
                var typeArray = config.Types;
                if (typeArray != null && typeArray.Length > 0)
                {
                    foreach (var t in typeArray)
                    {
                        var n = t.FullName;
                        if (n != null && n.Length > 0)
                        {
                            names.Add(n);
                        }
                        else
                        {
                            var buffer = new StringBuilder("对象的类型不合法[");
                            buffer.Append(client.GetFactoryById(parentFactoryId).ToString());
                            buffer.Append(".");
                            buffer.Append(fieldInfo.Name);
                            buffer.Append("]");
                            throw new NullReferenceException(buffer.ToString());
                        }
                    }
                }

                // Unlike the class case, a member with neither Names nor Types is rejected, so
                // every member factory can be reached by at least one name.
                if (names.Count < 1)
                {
                    var buffer = new StringBuilder("类型的名称不允许为空[");
                    buffer.Append(client.GetFactoryById(parentFactoryId).ToString());
                    buffer.Append(".");
                    buffer.Append(fieldInfo.Name);
                    buffer.Append("]");
                    throw new NullReferenceException(buffer.ToString());
                }

                // 创建对象
                var factoryId = Guid.NewGuid().ToString();
                var factory = new BaseAppFieldConfigBeanFactory();
                factory.AppParent = client;
                // AppParent and ParentFactoryId link this factory back to the class factory that
                // owns the field.
                factory.ParentFactoryId = parentFactoryId;
                factory.BeanField = fieldInfo;
                client.AddFactoryById(factory, factoryId, names);

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Property counterpart of the field scan, with the same name rules and errors, producing a
        /// property config factory.
        /// </summary>
        private Boolean Scan(PropertyInfo propertyInfo, String parentFactoryId, IAppFactoryReptile client)
        {
            var attribute = Attribute.GetCustomAttribute(propertyInfo, typeof(AppConfigAttribute));
            if (attribute != null)
            {
                var config = attribute as AppConfigAttribute;

                var names = new List<String>();
                var nameArray = config.Names;
                if (nameArray != null && nameArray.Length > 0)
                {
                    foreach (var n in nameArray)
                    {
                        if (n != null && n.Length > 0)
                        {
                            names.Add(n);
                        }
                        else
                        {
                            var buffer = new StringBuilder("对象名称不允许为空[");
                            buffer.Append(client.GetFactoryById(parentFactoryId).ToString());
                            buffer.Append(".");
                            buffer.Append(propertyInfo.Name);
                            buffer.Append("]");
                            throw new NullReferenceException(buffer.ToString());
                        }
                    }
                }
                var typeArray = config.Types;
                if (typeArray != null && typeArray.Length > 0)
                {
                    foreach (var t in typeArray)
                    {
                        var n = t.FullName;
                        if (n != null && n.Length > 0)
                        {
                            names.Add(n);
                        }
                        else
                        {
                            var buffer = new StringBuilder("对象的类型不合法[");
                            buffer.Append(client.GetFactoryById(parentFactoryId).ToString());
                            buffer.Append(".");
                            buffer.Append(propertyInfo.Name);
                            buffer.Append("]");
                            throw new NullReferenceException(buffer.ToString());
                        }
                    }
                }

                if (names.Count < 1)
                {
                    var buffer = new StringBuilder("类型的名称不允许为空[");
                    buffer.Append(client.GetFactoryById(parentFactoryId).ToString());
                    buffer.Append(".");
                    buffer.Append(propertyInfo.Name);
                    buffer.Append("]");
                    throw new NullReferenceException(buffer.ToString());
                }

                // 创建对象
                var factoryId = Guid.NewGuid().ToString();
                var factory = new BaseAppPropertyConfigBeanFactory();
                factory.AppParent = client;
                factory.ParentFactoryId = parentFactoryId;
                factory.BeanProperty = propertyInfo;
                client.AddFactoryById(factory, factoryId, names);

                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
