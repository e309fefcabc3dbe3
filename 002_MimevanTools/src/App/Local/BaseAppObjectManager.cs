/*
 * Keeps a string-keyed registry of IAppObject instances. Objects are added under a caller-chosen
 * id or a generated GUID string, and fetched or removed by that id. Dispose disposes each stored
 * object before dropping the dictionary, after which no other member can be used.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace Mimevan.Tools.App.Local
{
    /// <summary>
    /// 类名：本地基础应用对象容器基础实现类
    /// 属性描述：创建并管理本地应用环境中的对象容器实体
    /// </summary>
    [DebuggerStepThrough]
    public class BaseAppObjectManager : IAppObjectManager
    {
        #region 属性结构
        
        // 需要管理的对象容器列表
        public Dictionary<string, IAppObject> ObjectList { get; set; } = new Dictionary<string, IAppObject>();
        
        #endregion

        #region 函数结构

        // 添加对象容器并获得对象容器的标识Id
        public string AddObject(IAppObject param)
        {
            string id = Guid.NewGuid().ToString();
            this.AddObject(param, id);
            return id;
        }

        // 通过Id添加到对象容器到字典中
        public void AddObject(IAppObject param, string objectId)
        {
            try
            {
                // A duplicate or null id makes Dictionary.Add throw; the error is rethrown wrapped
                // in an exception whose message names the id and the object.
                this.ObjectList.Add(objectId, param);
            }
            catch (Exception e)
            {
                StringBuilder sb = new StringBuilder("无法添加ID为[");
                sb.Append(objectId);
                sb.Append("]的对象[");
                sb.Append(param.ToString());
                sb.Append("]");
                throw new Exception(sb.ToString(), e);
            }
        }

        // 移除字典中指定Id的对象容器
        public IAppObject RemoveObject(string param)
        {
            // The removed object is returned, or null if the id is unknown; it is not disposed
            // here, so the caller takes it over.
            IAppObject appObject = this.GetObject(param);
            if (appObject != null)
            {
                this.ObjectList.Remove(param);
            }
            return appObject;
        }

        // 获取指定的标识Id的对象容器
        public IAppObject GetObject(string param)
        {
            IAppObject appObject = null;
            // TryGetValue leaves appObject null on a miss, so an absent id gives null rather than
            // a KeyNotFoundException.
            this.ObjectList.TryGetValue(param, out appObject);
            return appObject;
        }
        
        /// <summary>
        /// 函数描述：
        ///          内存清理
        /// </summary>
        public void Dispose()
        {
            if (this.ObjectList != null)
            {
                if (this.ObjectList.Count > 0)
                {
                    foreach (string key in this.ObjectList.Keys)
                    {
                        IAppObject obj = this.ObjectList[key];
                        obj.Dispose();
                    }
                    this.ObjectList.Clear();
                }
                this.ObjectList = null;
            }
        }

        #endregion
    }
}
