/*
 * Turns a type marked with AppServiceAttribute into a registered factory. It gathers the
 * attribute's Names and the full names of its Types, generates a GUID factory id, and hands the
 * client a BaseAppServiceBeanFactory for the type under all those names. Unmarked types are
 * skipped and give false. On a marked type, a null or empty name, a type without a full name, or
 * no names at all throws NullReferenceException.
 */
using Mimevan.Tools.App.Local;
using System;
using System.Collections.Generic;
using System.Text;

namespace Mimevan.Tools.Bus.Local
{
    [System.Diagnostics.DebuggerStepThrough()]
    public class BaseAppServiceBeanScanner : IAppBeanScanner
    {

        /// <summary>
        /// Example: with Names {"svc"} and Types {typeof(Ns.IFoo)}, names becomes ["svc",
        /// "Ns.IFoo"] and both map to the same factory id.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public bool Scan(Type type, IAppFactoryReptile client)
        {
            Attribute attr = Attribute.GetCustomAttribute(type, typeof(AppServiceAttribute));
            if (attr != null)
            {
                AppServiceAttribute serviceAttr = attr as AppServiceAttribute;
                List<string> names = new List<string>();
                string[] nameArray = serviceAttr.Names;
                if (nameArray != null && nameArray.Length > 0)
                {
                    foreach (string name in nameArray)
                    {
                        // A single blank entry aborts the scan of the whole type.
                        if (name != null && name.Length > 0)
                            names.Add(name);
                        else
                        {
                            StringBuilder val = new StringBuilder("对象名称不允许为空[");
                            val.Append(type.FullName);
                            val.Append("]");
                            throw new NullReferenceException(val.ToString());
                        }
                    }
                }
                Type[] typeArray = serviceAttr.Types;
                if (typeArray != null && typeArray.Length > 0)
                {
                    foreach (Type ty in typeArray)
                    {
                        // FullName is null for some types, such as generic type parameters, which
                        // leads to the throw below.
                        string name = ty.FullName;
                        if (name != null && name.Length > 0)
                            names.Add(name);
                        else
                        {
                            StringBuilder val = new StringBuilder("对象的类型不合法[");
                            val.Append(type.FullName);
                            val.Append("]");
                            throw new NullReferenceException(val.ToString());
                        }
                    }
                }
                // Reached with an empty list when the attribute sets neither Names nor Types.
                if(names != null && names.Count > 0)
                {
                    // A new GUID on every scan, so scanning the same type twice registers two
                    // separate factories with separate shared caches.
                    string factoryId = Guid.NewGuid().ToString();
                    BaseAppServiceBeanFactory factory = new BaseAppServiceBeanFactory();
                    factory.FactoryId = factoryId;
                    factory.BeanType = type;
                    client.AddFactoryById(factory, factoryId, names);
                }
                else
                {
                    StringBuilder val = new StringBuilder("对象的名称不允许为空[");
                    val.Append(type.FullName);
                    val.Append("]");
                    throw new NullReferenceException(val.ToString());
                }
                return true;
            }
            return false;
        }
    }
}
