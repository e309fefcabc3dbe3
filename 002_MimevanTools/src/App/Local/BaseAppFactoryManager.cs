/*
 * Keeps a string-keyed registry of IAppFactory instances. Callers either supply an id or get a
 * fresh GUID string back, then look factories up or remove them by that id. Dispose disposes every
 * stored factory and drops the dictionary, so no other member can be used after it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace Mimevan.Tools.App.Local
{
    /// <summary>
    /// 类名：本地基础应用对象容器工厂基础实现类
    /// 属性描述：创建并管理本地应用环境中的对象容器工厂实体
    /// </summary>
    [DebuggerStepThrough]
    public class BaseAppFactoryManager : IAppFactoryManager
    {
        #region 属性结构
        
        // 需要管理的对象容器工厂列表
        public Dictionary<string, IAppFactory> FactoryList { get; set; } = new Dictionary<string, IAppFactory>();
        
        #endregion
        
        #region 函数结构

        // 添加对象容器工厂并获得对象容器工厂的标识Id
        public string AddFactory(IAppFactory param)
        {
            // The generated id is a new GUID in hyphenated string form, and it goes through the
            // same insertion path as a caller-supplied id.
            string id = Guid.NewGuid().ToString();
            this.AddFactory(param, id);
            return id;
        }

        // 通过Id添加到对象容器工厂到字典中
        public void AddFactory(IAppFactory param, string factoryId)
        {
            try
            {
                // Dictionary.Add throws on an id already present or on a null id; either error is
                // rethrown wrapped in an exception whose message names the id and the factory.
                this.FactoryList.Add(factoryId, param);
            }
            catch (Exception e)
            {
                StringBuilder sb = new StringBuilder("无法添加ID为[");
                sb.Append(factoryId);
                sb.Append("]的对象容器工厂[");
                sb.Append(param.ToString());
                sb.Append("]");
                throw new Exception(sb.ToString(), e);
            }
        }

        // 移除字典中指定Id的对象容器工厂
        public IAppFactory RemoveFactory(string param)
        {
            // The removed factory is returned, or null for an unknown id; it is not disposed here,
            // so the caller takes it over.
            IAppFactory appFactory = this.GetFactory(param);
            if (appFactory != null)
            {
                this.FactoryList.Remove(param);
            }
            return appFactory;
        }

        // 获取指定的标识Id的对象容器工厂
        public IAppFactory GetFactory(string param)
        {
            IAppFactory factory = null;
            this.FactoryList.TryGetValue(param, out factory);
            return factory;
        }
        
        /// <summary>
        /// 函数描述：
        ///          内存清理
        /// </summary>
        public void Dispose()
        {
            if (this.FactoryList != null)
            {
                if (this.FactoryList.Count > 0)
                {
                    // Each factory is disposed before the dictionary is cleared; if a factory's
                    // Dispose throws, the loop stops and the dictionary stays filled.
                    foreach (string key in this.FactoryList.Keys)
                    {
                        IAppFactory factory = this.FactoryList[key];
                        factory.Dispose();
                    }
                    this.FactoryList.Clear();
                }
                this.FactoryList = null;
            }
        }

        #endregion
    }
}
