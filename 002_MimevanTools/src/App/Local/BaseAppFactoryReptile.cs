/*
 * Lets factories be reached by id or by alias: FactoryManager maps ids to factories and
 * NamesManager maps any number of names to one id. Each registering overload stores the factory
 * first, generating a GUID id when none is given, and then attaches the names. Name lookups
 * resolve the id through NamesManager and then fetch the factory. Dispose disposes and nulls both
 * managers, after which no member can be used.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Mimevan.Tools.App.Local
{
    /// <summary>
    /// 类名：本地基础应用的对象容器工厂容器管理基础实现类
    /// 属性描述：创建并管理本地应用环境中的对象容器工厂容器实体
    /// </summary>
    [DebuggerStepThrough]
    public class BaseAppFactoryReptile : IAppFactoryReptile
    {
        #region 属性结构
        
        // 管理对象容器工厂
        public IAppFactoryManager FactoryManager { get; set; } = new BaseAppFactoryManager();

        // 管理对象容器工厂的别名
        public IAppNamesManager NamesManager { get; set; } = new BaseAppNamesManager();
        
        #endregion
        
        #region 函数结构

        // 添加对象容器工厂并获得唯一Id值
        public string AddFactory(IAppFactory factory)
        {
            return FactoryManager.AddFactory(factory);
        }

        // 添加对象，并使对象绑定一个ID
        public void AddFactoryById(IAppFactory factory, string factoryId)
        {
            FactoryManager.AddFactory(factory, factoryId);
        }

        // 添加对象，并使对象绑定一个ID，并获得一个ID的别名
        public void AddFactoryById(IAppFactory factory, string factoryId, string name)
        {
            // The factory is already stored when the name is attached, so if the name is taken and
            // that step throws, the factory stays registered under factoryId without the name.
            FactoryManager.AddFactory(factory, factoryId);
            NamesManager.AddName(name, factoryId);
        }

        // 添加对象，并使对象绑定一个ID，并获得一组别名ID的集合
        public void AddFactoryById(IAppFactory factory, string factoryId, string[] nameArray)
        {
            FactoryManager.AddFactory(factory, factoryId);
            NamesManager.AddNameArray(nameArray, factoryId);
        }

        // 添加对象，并使对象绑定一个ID，并获得一组别名ID的集合
        public void AddFactoryById(IAppFactory factory, string factoryId, List<string> nameList)
        {
            FactoryManager.AddFactory(factory, factoryId);
            NamesManager.AddNameList(nameList, factoryId);
        }
        
        // 添加对象容器工厂对象的别名
        public void AddName(string name, string factoryId)
        {
            // Names are added without checking that factoryId exists in FactoryManager. A name can
            // therefore point at an id with no factory, and GetFactoryByName then returns null for
            // it.
            NamesManager.AddName(name, factoryId);
        }

        // 使一个对象设置一组别名
        public void AddNameArray(string[] nameArray, string factoryId)
        {
            NamesManager.AddNameArray(nameArray, factoryId);
        }

        // 使一个对象设置一组别名
        public void AddNameList(List<string> nameList, string factoryId)
        {
            NamesManager.AddNameList(nameList, factoryId);
        }

        // 存储一个对象
        public string AddFactoryByName(IAppFactory factory, string name)
        {
            // The generated id is returned because, apart from the name, it is the only key to the
            // stored factory.
            string id = FactoryManager.AddFactory(factory);
            NamesManager.AddName(name, id);
            return id;
        }

        // 存储一个对象，并自动生成ID
        public string AddFactoryByName(IAppFactory factory, string[] nameArray)
        {
            // With the default names manager, a null or empty array attaches no name, leaving the
            // factory reachable only through the returned id.
            string id = FactoryManager.AddFactory(factory);
            NamesManager.AddNameArray(nameArray, id);
            return id;
        }

        // 存储一个对象，并自动生成ID
        public string AddFactoryByName(IAppFactory factory, List<string> nameList)
        {
            string id = FactoryManager.AddFactory(factory);
            NamesManager.AddNameList(nameList, id);
            return id;
        }
        
        // 根据对象容器工厂别名获得ID
        public string GetFactoryId(string param)
        {
            return NamesManager.GetObjectId(param);
        }

        // 获得一个指定ID的对象容器工厂
        public IAppFactory GetFactoryById(string param)
        {
            return FactoryManager.GetFactory(param);
        }

        // 获得一个指定别名为的对象容器工厂
        public IAppFactory GetFactoryByName(string param)
        {
            IAppFactory factory = null;
            string id = NamesManager.GetObjectId(param);
            // An unknown name gives a null id, and a null or empty id skips the factory lookup, so
            // both cases return null instead of throwing.
            if (id != null && id.Length > 0)
            {
                factory = FactoryManager.GetFactory(id);
            }
            return factory;
        }
        
        /// <summary>
        /// 函数描述：
        ///          内存清理
        /// </summary>
        public void Dispose()
        {
            // Names are released before factories, and each manager is nulled after disposal so a
            // second Dispose call does nothing.
            if (NamesManager != null)
            {
                NamesManager.Dispose();
                NamesManager = null;
            }
            if (FactoryManager != null)
            {
                FactoryManager.Dispose();
                FactoryManager = null;
            }
        }

        #endregion
    }
}
