/*
 * Lets objects be stored once and reached by id or by any number of alias names, by pairing
 * ObjectManager (id to object) with NamesManager (name to id). Each registering overload stores
 * the object first, using a generated GUID id when none is supplied, and then attaches the names.
 * GetObjectByName resolves a name to an id and then fetches the object. BaseAppSession works
 * against the IAppReptile interface implemented here, through AddObjectByName and GetObjectByName.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Mimevan.Tools.App.Local
{
    /// <summary>
    /// 类名：本地基础应用的对象容器管理基础实现类
    /// 属性描述：创建并管理本地应用环境中的对象容器实体
    /// </summary>
    [DebuggerStepThrough]
    public class BaseAppReptile : IAppReptile
    {
        #region 属性结构
        
        // 管理对象容器
        public IAppObjectManager ObjectManager { get; set; } = new BaseAppObjectManager();

        // 管理对象容器的别名
        public IAppNamesManager NamesManager { get; set; } = new BaseAppNamesManager();
        
        #endregion
        
        #region 函数结构

        // 添加对象容器并获得唯一Id值
        public string AddObject(IAppObject appObject)
        {
            return this.ObjectManager.AddObject(appObject);
        }

        // 添加对象，并使对象绑定一个ID
        public void AddObjectById(IAppObject appObject, string objectId)
        {
            this.ObjectManager.AddObject(appObject, objectId);
        }

        // 添加对象，并使对象绑定一个ID，并获得一个ID的别名
        public void AddObjectById(IAppObject appObject, string objectId, string name)
        {
            this.ObjectManager.AddObject(appObject, objectId);
            // The object is already stored when the name is attached, so a taken name throws but
            // leaves the object registered under objectId.
            this.NamesManager.AddName(name, objectId);
        }

        // 添加对象，并使对象绑定一个ID，并获得一组别名ID的集合
        public void AddObjectById(IAppObject appObject, string objectId, string[] nameArray)
        {
            this.ObjectManager.AddObject(appObject, objectId);
            this.NamesManager.AddNameArray(nameArray, objectId);
        }

        // 添加对象，并使对象绑定一个ID，并获得一组别名ID的集合
        public void AddObjectById(IAppObject appObject, string objectId, List<string> nameList)
        {
            this.ObjectManager.AddObject(appObject, objectId);
            this.NamesManager.AddNameList(nameList, objectId);
        }

        // 存储一个对象
        public string AddObjectByName(IAppObject appObject, string name)
        {
            // The generated id is returned because, besides the name, it is the only key to the
            // stored object.
            string id = this.ObjectManager.AddObject(appObject);
            this.NamesManager.AddName(name, id);
            return id;
        }

        // 存储一个对象，并自动生成ID
        public string AddObjectByName(IAppObject appObject, string[] nameArray)
        {
            // With the default names manager, a null or empty array attaches no name, leaving the
            // object reachable only through the returned id.
            string id = this.ObjectManager.AddObject(appObject);
            this.NamesManager.AddNameArray(nameArray, id);
            return id;
        }

        // 存储一个对象，并自动生成ID
        public string AddObjectByName(IAppObject appObject, List<string> nameList)
        {
            string id = this.ObjectManager.AddObject(appObject);
            this.NamesManager.AddNameList(nameList, id);
            return id;
        }

        // 添加对象管理列表的别名
        public void AddName(string name, string objectId)
        {
            // No check is made that objectId is registered; a name pointing at a missing id makes
            // GetObjectByName return null.
            this.NamesManager.AddName(name, objectId);
        }

        // 使一个对象设置一组别名
        public void AddNameArray(string[] nameArray, string objectId)
        {
            this.NamesManager.AddNameArray(nameArray, objectId);
        }

        // 使一个对象设置一组别名
        public void AddNameList(List<string> nameList, string objectId)
        {
            this.NamesManager.AddNameList(nameList, objectId);
        }

        // 根据实体类的名称获得ID
        public string GetObjectId(string name)
        {
            return this.NamesManager.GetObjectId(name);
        }

        // 获得一个指定ID的实体类
        public IAppObject GetObjectById(string param)
        {
            return this.ObjectManager.GetObject(param);
        }

        // 获得一个指定名称的实体类
        public IAppObject GetObjectByName(string param)
        {
            IAppObject appObject = null;
            string id = this.NamesManager.GetObjectId(param);
            // An unknown name gives a null id and skips the object lookup, so the method returns
            // null instead of throwing.
            if (id != null && id.Length > 0)
            {
                appObject = this.ObjectManager.GetObject(id);
            }
            return appObject;
        }
        
        /// <summary>
        /// 函数描述：
        ///          内存清理
        /// </summary>
        public void Dispose()
        {
            // Objects are disposed before their names, the reverse of the factory reptile's order;
            // both managers are nulled so a repeated Dispose does nothing.
            if (this.ObjectManager != null)
            {
                this.ObjectManager.Dispose();
                this.ObjectManager = null;
            }
            if (this.NamesManager != null)
            {
                this.NamesManager.Dispose();
                this.NamesManager = null;
            }
        }

        #endregion
    }
}
