/*
 * Maps alias names to object ids: one id can carry many names, but each name points at a single
 * id. Names are added singly or from an array or list and resolved with GetObjectId. They are
 * removed by name, or all at once for a given id. Dispose clears the map and sets it to null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace Mimevan.Tools.App.Local
{
    /// <summary>
    /// 类名：本地基础应用的对象容器工厂名称管理器基础类
    /// 属性描述：管理所有对象容器工厂名称
    /// </summary>
    [DebuggerStepThrough]
    public class BaseAppNamesManager : IAppNamesManager
    {
        #region 属性结构

        // 需要存储名称的名称列表
        public Dictionary<string, string> NameList { get; set; } = new Dictionary<string, string>();
        
        #endregion
        
        #region 函数结构

        // 添加或者是对对象名称的集合
        public void AddName(string name, string objectId)
        {
            try
            {
                // A name already in use or a null name makes Dictionary.Add throw; the error is
                // rethrown with the name and id in the message, so an existing name is never
                // silently reassigned.
                this.NameList.Add(name, objectId);
            }
            catch (Exception e)
            {
                StringBuilder sb = new StringBuilder("无法添加名称为[");
                sb.Append(name);
                sb.Append("]的对象容器[");
                sb.Append(objectId);
                sb.Append("]");
                throw new Exception(sb.ToString(), e);
            }
        }

        // 添加或者是对对象名称集合
        public void AddNameArray(string[] nameArray, string objectId)
        {
            // A null or empty array adds nothing. Otherwise names are added in order, and the
            // first failing name aborts the loop, leaving the names before it registered.
            if (nameArray != null && nameArray.Length > 0)
            {
                foreach (string name in nameArray)
                {
                    this.AddName(name, objectId);
                }
            }
        }

        // 添加或者是对对象名称集合
        public void AddNameList(List<string> nameList, string objectId)
        {
            if (nameList != null && nameList.Count > 0)
            {
                foreach (string name in nameList)
                {
                    this.AddName(name, objectId);
                }
            }
        }

        // 获取名称对应的对象的ID
        public string GetObjectId(string name)
        {
            string objectId = null;
            this.NameList.TryGetValue(name, out objectId);
            return objectId;
        }

        // 通过ID清除所有的名称
        public void RemoveById(string param)
        {
            if (this.NameList != null && this.NameList.Count > 0)
            {
                // Matching keys are gathered first and removed in a second pass, because removing
                // from a Dictionary while enumerating its Keys throws InvalidOperationException.
                // Example: with {a:1, b:2, c:1} and param 1, keys a and c are collected and only b
                // remains.
                List<string> needRemoveKeys = new List<string>();
                foreach (string key in this.NameList.Keys)
                {
                    string id = this.NameList[key];
                    if (id == param)
                    {
                        needRemoveKeys.Add(key);
                    }
                }
                if (needRemoveKeys.Count > 0)
                {
                    foreach (string key in needRemoveKeys)
                    {
                        this.NameList.Remove(key);
                    }
                }
            }
        }

        // 通过名称清除特定的名称
        public void RemoveByName(string param)
        {
            // Dictionary.Remove returns false for an absent name, so unknown names are ignored
            // rather than raising an error.
            this.NameList.Remove(param);
        }

        
        /// <summary>
        /// 函数描述：
        ///          内存清理
        /// </summary>
        public void Dispose()
        {
            if (this.NameList != null)
            {
                if (this.NameList.Count > 0)
                {
                    NameList.Clear();
                }
                NameList = null;
            }
        }

        #endregion
    }
}
