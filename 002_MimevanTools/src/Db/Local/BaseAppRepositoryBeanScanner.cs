/*
 * Registers a class as a repository when it carries AppRepositoryAttribute, and returns false for
 * any other class. Names come from the attribute's Names strings and the full names of its Types,
 * merged into one list. The class must yield at least one name and implement IAppRepository, or an
 * exception is thrown. Each accepted class gets a new factory with a fresh GUID id, which is
 * passed to the client together with all its names.
 */
#pragma warning disable
using Mimevan.Tools.App.Local;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Mimevan.Tools.Db.Local
{
    /// <summary>
    /// 基于<see cref="AppRepositoryAttribute"/>的类扫描器
    /// 注：仅扫描实现<see cref="IAppRepository"/>接口的类
    /// </summary>
    public class BaseAppRepositoryBeanScanner : IAppBeanScanner
    {
        public bool Scan(Type type, IAppFactoryReptile client)
        {
            Attribute attribute = Attribute.GetCustomAttribute(type, typeof(AppRepositoryAttribute));
            if (attribute != null)
            {
                AppRepositoryAttribute anRepository = attribute as AppRepositoryAttribute;

                List<string> names = new List<string>();
                string[] namesArr = anRepository.Names;
                if (namesArr != null && namesArr.Length > 0)
                {
                    foreach (string name in namesArr)
                    {
                        // A null or empty entry rejects the whole class rather than being skipped.
                        if (name != null && name.Length > 0)
                        {
                            names.Add(name);
                        }
                        else
                        {
                            StringBuilder msg = new StringBuilder("对象名称不允许为空[");
                            msg.Append(type.FullName);
                            msg.Append("]");
                            throw new NullReferenceException(msg.ToString());
                        }
                    }
                }

                Type[] typeArr = anRepository.Types;
                if (typeArr != null && typeArr.Length > 0)
                {
                    foreach (Type _type in typeArr)
                    {
                        // Type.FullName can be null, for example for a generic type parameter, and
                        // that case is rejected.
                        string name = _type.FullName;
                        if (name != null && name.Length > 0)
                        {
                            names.Add(name);
                        }
                        else
                        {
                            StringBuilder msg = new StringBuilder("对象的类型不合法[");
                            msg.Append(type.FullName);
                            msg.Append("]");
                            throw new NullReferenceException(msg.ToString());
                        }
                    }
                }

                // Names are not de-duplicated. For example, Names = {"userDao"} and Types =
                // {typeof(IUserDao)} give two names mapped to one factory id.
                if (names != null && names.Count > 0)
                {
                    // The interface is checked only after the names, so a class without names
                    // fails with the name error even if it also lacks the interface.
                    if (typeof(IAppRepository).IsAssignableFrom(type))
                    {
                        // A new GUID is made per call, so scanning the same class twice registers
                        // two separate factories.
                        string factoryId = Guid.NewGuid().ToString();
                        BaseAppRepositoryBeanFactory _AppRepositoryBeanFactory = new BaseAppRepositoryBeanFactory();
                        _AppRepositoryBeanFactory.FactoryId = factoryId;
                        _AppRepositoryBeanFactory.BeanType = type;
                        // Copied as given; a null or empty value makes the bean fall back to
                        // looking up the session by type.
                        _AppRepositoryBeanFactory.DataSource = anRepository.DataSource;

                        client.AddFactoryById(_AppRepositoryBeanFactory, factoryId, names);
                    }
                    else
                    {
                        StringBuilder msg = new StringBuilder("DAO对象[");
                        msg.Append(type.FullName);
                        msg.Append("]没有实现接口[");
                        msg.Append(typeof(IAppRepository).FullName);
                        msg.Append("]");
                        throw new InvalidCastException(msg.ToString());
                    }
                }
                else
                {
                    StringBuilder msg = new StringBuilder("对象的名称不允许为空[");
                    msg.Append(type.FullName);
                    msg.Append("]");
                    throw new NullReferenceException(msg.ToString());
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
