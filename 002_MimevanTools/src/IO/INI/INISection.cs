/*
 * Keeps one INI section: its name, an optional description and a dictionary of nodes keyed by each
 * node's Key. The Add overloads all funnel into Add(IININode) and its duplicate check, while the
 * string indexer creates a node on first write and afterwards only changes that node's value.
 * Reads go through the indexers, TryGetNode and TryGetValue. ToString writes the header and then
 * one line per node in dictionary enumeration order. Clone builds a copy through the private
 * constructor, with each node cloned, whereas the other members hand out the stored node objects
 * themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Mimevan.Tools.IO.INI
{
    /// <summary>
    /// INI 文档块
    /// Create:2022-05-06
    /// Update:2022-05-06
    /// </summary>
    public class INISection : IINISection
    {
        #region 字段方法
        /// <summary>
        /// 块名称
        /// Create:2022-05-06
        /// Update:2022-05-06
        /// </summary>
        private string __Name;

        /// <summary>
        /// 块描述
        /// Create:2022-05-06
        /// Update:2022-05-06
        /// </summary>
        private string __Description;

        /// <summary>
        /// 节点散列表
        /// </summary>
        private Dictionary<string, IININode> __NodeDic;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name"></param>
        public INISection(string name)
            : this()
        {
            // Apart from being non-empty, the name is not checked, so names containing spaces or
            // brackets are accepted and written back unchanged by ToString.
            if (name == null || name.Length < 1)
            {
                throw new ArgumentNullException("块名称不允许为空");
            }
            Name = name;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name"></param>
        /// <param name="desc"></param>
        public INISection(string name,string desc)
            : this(name)
        {
            Description = desc;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        INISection()
            : base()
        {
            // Only this constructor creates NodeDic. The public constructors reach it through
            // this(), and Clone calls it directly to skip the name check because it copies Name
            // afterwards.
            NodeDic = new Dictionary<string,IININode>();
        }
        #endregion

        #region 属性
        /// <summary>
        /// 块名称
        /// Create:2022-05-06
        /// Update:2022-05-06
        /// </summary>
        public string Name
        {
            get { return __Name; }
            // The setter does not validate. An empty or null Name makes ToString omit both the
            // header and the nodes, and INIDocument keeps the section under whatever name it had
            // when it was added.
            set { __Name = value; }
        }
        /// <summary>
        /// 块描述
        /// Create:2022-05-06
        /// Update:2022-05-06
        /// </summary>
        public string Description
        {
            get { return __Description; }
            set { __Description = value; }
        }

        /// <summary>
        /// 节点散列表
        /// Create:2022-05-06
        /// Update:2022-05-06
        /// </summary>
        protected Dictionary<string,IININode> NodeDic
        {
            get { return __NodeDic; }
            set { __NodeDic = value; }
        }

        /// <summary>
        /// 返回节点个数
        /// Create:2022-05-06
        /// Update:2022-05-06
        /// </summary>
        public int Count
        {
            get { return NodeDic.Count; }
        }

        [Obsolete]
        public virtual bool IsReadOnly
        {
            get { throw new NotImplementedException(); }
        }

        public IININode this[int index]
        {
            get 
            {
                // As in INIDocument, the index follows the dictionary's key enumeration and copies
                // all keys on every call.
                if(index < 0 || index >= NodeDic.Count)
                {
                    throw new IndexOutOfRangeException("无法获取指定位置的INI节点");
                }
                Dictionary<string, IININode>.KeyCollection keys = NodeDic.Keys;
                if(keys != null && keys.Count > 0)
                {
                    List<string> keyList = new List<string>();
                    foreach(string tmpKey in keys)
                    {
                        keyList.Add(tmpKey);
                    }
                    string key = keyList[index];
                    IININode node = NodeDic[key];
                    return node;
                } else
                {
                    throw new IndexOutOfRangeException("无法获取指定位置的INI节点");
                }
                
            }
        }

        public string this[string key]
        {
            get
            {
                IININode node = NodeDic[key];
                // An unknown key throws KeyNotFoundException. A known key can still return null,
                // for example for a bare-key line read by LoadINI.
                return node.Value;
            }
            set
            {
                string nValue = value;
                IININode node = null;
                // An existing node only gets the new value and keeps its description. A missing
                // key creates a node without a description. A null key makes TryGetValue throw
                // ArgumentNullException, and an empty key makes the ININode constructor throw.
                NodeDic.TryGetValue(key, out node);
                if (node == null)
                {
                    node = new ININode(key);
                    NodeDic.Add(key,node);
                }
                node.Value = nValue;
            }
        }

        public ICollection<string> Keys
        {
            get { return NodeDic.Keys; }
        }

        /// <summary>
        /// 获取节点散列表中所有节点的值
        /// Create:2022-05-06
        /// Update:2022-05-06
        /// </summary>
        public ICollection<string> Values
        {
            get 
            {
                // Returns a new list of values in enumeration order, or null rather than an empty
                // list when there are no nodes, so callers must check for null.
                Dictionary<string, IININode>.ValueCollection values = NodeDic.Values;
                if(values != null && values.Count > 0)
                {
                    List<string> valueList = new List<string>();
                    foreach(IININode tmpNode in values)
                    {
                        valueList.Add(tmpNode.Value);
                    }
                    return valueList;
                } else
                {
                    return null;
                }
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 添加节点
        /// Create:2022-05-06
        /// Update:2022-05-06
        /// </summary>
        /// <param name="node">需要添加的节点</param>
        public void Add(IININode node)
        {
            // The same rules as INIDocument.Add apply: a null node or empty Key throws
            // ArgumentNullException, and a Key already present throws ArgumentException. The key
            // is read from the node now.
            if(node == null)
            {
                throw new ArgumentNullException("无法获取需要添加的节点");
            }
            if(node.Key == null || node.Key.Length < 1)
            {
                throw new ArgumentNullException("节点的名称不允许为空");
            }
            String key = node.Key;
            if(NodeDic.ContainsKey(key))
            {
                throw new ArgumentException("块中已存在相同名称的节点");
            }
            NodeDic.Add(key, node);
        }

        /// <summary>
        /// 添加节点
        /// Create:2022-05-06
        /// Update：2022-05-06
        /// </summary>
        /// <param name="key"></param>
        public IININode Add(string key)
        {
            if (key == null || key.Length < 1)
            {
                throw new ArgumentNullException("节点的名称不允许为空");
            }
            ININode node = new ININode(key);
            Add(node);
            return node;
        }

        /// <summary>
        /// 添加节点
        /// Create:2022-05-06
        /// Update:2022-05-06
        /// </summary>
        /// <param name="key">节点名称</param>
        /// <param name="value">节点值</param>
        public IININode Add(string key,string value)
        {
            if (key == null || key.Length < 1)
            {
                throw new ArgumentNullException("节点的名称不允许为空");
            }
            // INIDocument.LoadINI calls this overload for every key line, passing a null value for
            // bare keys.
            ININode node = new ININode(key,value);
            Add(node);
            return node;
        }

        /// <summary>
        /// 添加节点
        /// Create:2022-05-06
        /// Update:2022-05-06
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="desc"></param>
        public IININode Add(string key,string value,string desc)
        {
            if (key == null || key.Length < 1)
            {
                throw new ArgumentNullException("节点的名称不允许为空");
            }
            ININode node = new ININode(key,value,desc);
            Add(node);
            return node;
        }

        public bool ContainsKey(string key)
        {
            return NodeDic.ContainsKey(key);
        }

        /// <summary>
        /// 删除已存在的节点
        /// Create:2022-05-06
        /// Update:2022-05-06
        /// </summary>
        /// <param name="key"></param> 
        /// <returns></returns>
        public bool Remove(string key)
        {
            return NodeDic.Remove(key);
        }

        /// <summary>
        /// 尝试从散列表中获取键对应的节点
        /// Create:2022-05-06
        /// Update:2022-05-06
        /// </summary>
        /// <param name="key"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        public bool TryGetNode(string key,out IININode node)
        {
            return NodeDic.TryGetValue(key,out node);
        }

        /// <summary>
        /// 尝试获取指定键节点的值
        /// Create:2022-05-06
        /// Update:2022-05-06
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool TryGetValue(string key,out string value)
        {
            IININode node = null;
            NodeDic.TryGetValue(key,out node);
            // Returns true whenever the key exists, even when the stored value is null. A true
            // result with a null value therefore means a bare key.
            if(node != null)
            {
                value = node.Value;
                return true;
            } else
            {
                value = null;
                return false;
            }
            
        }

        /// <summary>
        /// 清空散列表
        /// Create:2022-05-06
        /// Update:2022-05-06
        /// </summary>
        public void Clear()
        {
            // Unlike INIDocument.Clear, the node objects themselves are left untouched.
            NodeDic.Clear();
        }

        /// <summary>
        /// 判断节点是否存在
        /// Create:2022-05-06
        /// Update:2022-05-06
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Contains(IININode item)
        {
            if(item == null)
            {
                return false;
            }
            string key = item.Key; 
            if(key == null || key.Length < 1)
            {
                return false;
            }
            IININode node = null;
            NodeDic.TryGetValue(key,out node);
            if(node == null)
            {
                return false;
            }
            // Matching is by content, not by reference: a node with the same Key, Value and
            // Description counts. For example, a new node ("port", "80") matches a stored ("port",
            // "80") when both descriptions are null, but not a stored ("port", "8080").
            return node.Value == item.Value && node.Description == item.Description;
        }

        [Obsolete]
        public virtual void CopyTo(IININode[] array, int arrayIndex)
        {
            throw new NotImplementedException();
        }

        [Obsolete]
        public virtual bool Remove(IININode item)
        {
            throw new NotImplementedException();
        }

        public IEnumerator<IININode> GetEnumerator()
        {
            return NodeDic.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return NodeDic.Values.GetEnumerator();
        }

        /// <summary>
        /// 克隆
        /// Create:2022-05-07
        /// Update:2022-05-07
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The private constructor creates the node dictionary without checking the name, and
            // Name is copied on the next line. Nodes whose Clone does not return an IININode are
            // skipped.
            INISection section = new INISection();
            section.Name = this.Name;
            section.Description = this.Description;
            Dictionary<string, IININode>.ValueCollection values = NodeDic.Values;
            if(values != null && values.Count > 0)
            {
                foreach(IININode tmpNode in values)
                {
                    IININode node = tmpNode.Clone() as IININode;
                    if(node != null)
                    {
                        section.Add(node);
                    }
                }
            }
            return section;
        }

        /// <summary>
        /// 将块转为ini的字符串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // The description becomes a "# text" line above the header. A section without a name
            // writes only that line. Otherwise every node line ends with "\n", so the text ends
            // with a line break.
            if(Description != null && Description.Length > 0)
            {
                builder.Append("# ");
                builder.Append(Description);
                builder.Append("\n");
            }
            if(Name != null && Name.Length > 0)
            {
                builder.Append("[");
                builder.Append(Name);
                builder.Append("]");
                builder.Append("\n");
                if(NodeDic.Count > 0)
                {
                    Dictionary<string, IININode>.ValueCollection values = NodeDic.Values;
                    foreach (IININode tmpNode in values)
                    {
                        builder.Append(tmpNode.ToString());
                        builder.Append("\n");
                    }
                }
            }
            return builder.ToString();
        }

        #endregion
    }
}
