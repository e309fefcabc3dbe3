using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Mimevan.Tools.IO.INI;

namespace ValriNia.P600.IO.INI
{
    /// <summary>
    /// INI文件的默认块
    /// </summary>
    public class INIDefaultSection : IINISection, ICollection<IININode>, IEnumerable<IININode>, IEnumerable, ICloneable
    {
        #region constructors

        /// <summary>
        /// Starts empty. Entries are keyed by node key, so every key appears at most once in the
        /// section.
        /// </summary>
        public INIDefaultSection() : base()
            => NodeDic = new Dictionary<string, IININode>();

        #endregion

        #region property

        public string Name
        {
            // The default section has no header in the file, so it has no name. Both reading and
            // writing throw.
            get => throw new NotImplementedException("默认块没有名称");

            set => throw new NotImplementedException("默认块没有名称");
        }

        public string Description
        {
            // The default section carries no description. Both reading and writing throw.
            get => throw new NotImplementedException("默认块没有备注");

            set => throw new NotImplementedException("默认块没有备注");
        }


        private Dictionary<string, IININode> __NodeDic;
        protected Dictionary<string, IININode> NodeDic
        {
            get => this.__NodeDic;

            set => this.__NodeDic = value;
        }

        /// <summary>
        /// 获取块中的项数。
        /// </summary>
        /// 
        /// <returns>
        /// <see cref="INIDefaultSection" /> 中包含的项数。
        /// </returns>
        public int Count
            => NodeDic.Count;


        /// <summary>
        /// 获取一个值，该值指示 <see cref="INIDefaultSection" /> 是否为只读。
        /// </summary>
        /// 
        /// <returns>
        /// 如果集合为只读，则为 true；否则为 false。
        /// </returns>
        [Obsolete]
        public virtual bool IsReadOnly
            => throw new NotImplementedException();


        /// <summary>
        /// 获取指定序号的INI节点，该索引是从零开始的。
        /// </summary>
        /// 
        /// <returns>
        /// 位于指定索引处的元素。
        /// </returns>
        /// <param name="index">
        /// 要获得的元素的从零开始的索引。
        /// </param>
        /// <exception cref="T:System.IndexOutOfRangeException">
        /// <paramref name="index" /> 不是 <see cref="INIDefaultSection" /> 中的有效索引。
        /// </exception>
        public IININode this[int index]
        {
            get
            {
                // Index must be from 0 to Count-1. An empty section always fails here, so any
                // index throws IndexOutOfRangeException.
                if (index < 0 || index >= NodeDic.Count)
                    throw new IndexOutOfRangeException("无法获取指定位置的INI节点");

                var keys = NodeDic.Keys;
                if (keys != null && keys.Count > 0)
                {
                    // Keys are copied into a list in the dictionary's enumeration order, and the
                    // index is taken from that order. Every lookup costs O(n) in the number of
                    // nodes. For example, keys a, b, c in enumeration order make index 1 return
                    // the node for b.
                    List<string> keys1 = new List<string>();
                    foreach (var key in keys) keys1.Add(key);
                    var key1 = keys1[index];
                    var node = NodeDic[key1];
                    return node;
                }
                else
                    throw new IndexOutOfRangeException("无法获取指定位置的INI节点");
            }
        }

        /// <summary>
        /// 获取或设置具有指定键的项。
        /// </summary>
        /// 
        /// <returns>
        /// 具有指定键的元素。如果找不到该键，则 get 操作引发 <see cref="T:System.Collections.Generic.KeyNotFoundException" />，而 set 操作创建一个具有指定键的新元素。
        /// </returns>
        /// <param name="key">
        /// 要获得或设置的元素的键。
        /// </param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="key" /> 为 null。
        /// </exception>
        /// <exception cref="T:System.Collections.Generic.KeyNotFoundException">
        /// 已检索该属性，并且 <paramref name="key" /> 未找到。
        /// </exception>
        public string this[string key]
        {
            get
            {
                // A missing key throws KeyNotFoundException, and a null key throws
                // ArgumentNullException. Use TryGetValue when a key may be absent.
                var node = NodeDic[key];
                return node.Value;
            }

            set
            {
                var vlaue = value;
                IININode node = null;
                // Setting a missing key creates a new node for it. Setting an existing key changes
                // only that node's Value and keeps its description.
                NodeDic.TryGetValue(key, out node);

                if (node == null)
                {
                    node = new ININode(key);
                    NodeDic.Add(key, node);
                }

                node.Value = vlaue;
            }
        }


        /// <summary>
        /// 获取包含此<see cref="INIDefaultSection" /> 中的键的集合。
        /// </summary>
        /// 
        /// <returns>
        /// 包含此 <see cref="INIDefaultSection" /> 中的键的集合。
        /// </returns>
        public ICollection<string> Keys => NodeDic.Keys;


        /// <summary>
        /// 获取包含此 <see cref="INIDefaultSection" /> 中的值的集合。
        /// </summary>
        /// 
        /// <returns>
        /// 包含此 <see cref="INIDefaultSection" /> 中的值的集合。
        /// </returns>
        public ICollection<string> Values
        {
            get
            {
                var values = NodeDic.Values;
                // An empty section returns null here, not an empty collection, so callers must
                // check for null. The list is a snapshot, and changing it does not change the
                // section.
                if (values != null && values.Count > 0)
                {
                    List<string> valueL = new List<string>();
                    foreach (var node in values) valueL.Add(node.Value);
                    return valueL;
                }
                else return null;
            }
        }

        #endregion

        #region method

        /// <summary>
        /// 将指定的ININode 添加到 ICollection 中。
        /// </summary>
        /// 
        /// <param name="node">
        /// 要添加到 ICollection&lt;ININode&gt; 的 ININode。
        /// </param>
        public void Add(IININode node)
        {
            if (node == null) 
                throw new ArgumentNullException("无法获取需要添加的节点");

            // Null or empty keys are refused. This keeps every stored key usable as a dictionary
            // key and keeps the nameless entry distinct.
            if (node.Key == null || node.Key.Length < 1)
                throw new ArgumentNullException("节点的名称不允许为空");

            var key = node.Key;
            // Duplicate keys throw instead of replacing the node. To overwrite a value, use the
            // string indexer.
            if (NodeDic.ContainsKey(key))
                throw new ArgumentException("块中已存在相同名称的节点");

            NodeDic.Add(key, node);
        }

        /// <summary>
        /// 快速往块中添加一个节点
        /// </summary>
        /// <param name="key">键</param>
        public IININode Add(string key)
        {
            // Checks the key here so the error is raised before a node is built.
            if (key == null || key.Length < 1)
                throw new ArgumentNullException("节点的名称不允许为空");

            ININode node = new ININode(key);
            this.Add(node);
            return node;
        }

        /// <summary>
        /// 快速往块中添加一个节点
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        public IININode Add(string key, string value)
        {
            if (key == null || key.Length < 1)
                throw new ArgumentNullException("节点的名称不允许为空");

            ININode node = new ININode(key, value);
            this.Add(node);
            return node;
        }

        /// <summary>
        /// 快速往块中添加一个节点
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        /// <param name="desc">备注</param>
        public IININode Add(string key, string value, string desc)
        {
            if (key == null || key.Length < 1)
                throw new ArgumentNullException("节点的名称不允许为空");

            ININode node = new ININode(key, value, desc);
            this.Add(node);
            return node;
        }

        /// <summary>
        /// 判断是否存在指定节点名称的节点
        /// </summary>
        /// <param name="key">节点名称</param>
        /// <returns>是否存在</returns>
        public bool ContainsKey(string key)
            => NodeDic.ContainsKey(key);

        /// <summary>
        /// 移除指定节点名的节点
        /// </summary>
        /// <param name="key">需要移除的节点名称</param>
        /// <returns>是否成功</returns>
        public bool Remove(string key)
        {
            return NodeDic.Remove(key);
        }

        /// <summary>
        /// 尝试获取指定名称的节点
        /// </summary>
        /// <param name="key">需要获取的节点的名称</param>
        /// <param name="node">获取到的节点</param>
        /// <returns>是否成功</returns>
        public bool TryGetNode(string key, out IININode node)
            => NodeDic.TryGetValue(key, out node);

        /// <summary>
        /// 尝试获取指定名称的节点的值
        /// </summary>
        /// <param name="key">节点名称</param>
        /// <param name="value">获取到的值</param>
        /// <returns>是否成功</returns>
        public bool TryGetValue(string key, out string value)
        {
            IININode node = null;
            NodeDic.TryGetValue(key, out node);

            // A key that is absent, or whose stored node is null, reports false and sets value to
            // null.
            if (node != null)
            {
                value = node.Value;
                return true;
            }
            else
            {
                value = null;
                return false;
            }
        }

        /// <summary>
        /// 从 ICollection 中移除所有项。
        /// </summary>
        public void Clear()
        {
            NodeDic.Clear();
        }

        /// <summary>
        /// 确定 ICollection 中是否包含特定值。
        /// </summary>
        /// 
        /// <returns>
        /// 如果在 <see cref="INIDefaultSection" /> 中找到 <paramref name="item" />，则为 true；否则为 false。
        /// </returns>
        /// <param name="item">
        /// 要在 ICollection 中定位的对象。
        /// </param>
        public bool Contains(IININode item)
        {
            // Matching is by content, not by reference. The node with the same key must also have
            // the same Value and Description. A node with the same key but a different value
            // counts as not contained.
            if (item == null)
                return false;

            var key = item.Key;
            if (key == null || key.Length < 1)
                return false;

            IININode node = null;
            NodeDic.TryGetValue(key, out node);

            if (node == null)
                return false;

            return node.Value == item.Value && node.Description == item.Description;
        }

        /// <summary>
        /// 从特定的数组索引开始，将 <see cref="INIDefaultSection" /> 的元素复制到一个 <see cref="T:System.Array" /> 中。(禁止使用）
        /// </summary>
        /// <param name="array">作为从 <see cref="INIDefaultSection" /> 复制的元素的目标的一维 <see cref="T:System.Array" />。</param><param name="arrayIndex"><paramref name="array" /> 中从零开始的索引，从此索引处开始进行复制。</param>
        [Obsolete]
        public virtual void CopyTo(IININode[] array, int arrayIndex)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 从 ICollection 中移除特定对象的第一个匹配项。(禁止使用）
        /// </summary>
        /// 
        /// <param name="item">
        /// 从 ICollection 中移除的对象。
        /// </param>
        [Obsolete]
        public virtual bool Remove(IININode item)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 返回循环访问集合的枚举数。
        /// </summary>
        /// 
        /// <returns>
        /// 可用于循环访问集合的 <see cref="T:System.Collections.Generic.IEnumerator`1" />。
        /// </returns>
        public IEnumerator<IININode> GetEnumerator()
            => this.NodeDic.Values.GetEnumerator();

        /// <summary>
        /// 返回一个循环访问集合的枚举数。
        /// </summary>
        /// 
        /// <returns>
        /// 可用于循环访问集合的 <see cref="T:System.Collections.IEnumerator" />。
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
            => this.NodeDic.Values.GetEnumerator();

        /// <summary>
        /// 复制
        /// </summary>
        /// <returns>复制结果</returns>
        public object Clone()
        {
            INIDefaultSection newSection = new INIDefaultSection();
            var values = NodeDic.Values;
            if (values != null && values.Count > 0)
            {
                foreach (var node in values)
                {
                    // Each node is copied through ICloneable, so the new section does not share
                    // nodes with this one. A node that is not ICloneable makes the cast throw
                    // InvalidCastException. A clone that is not an IININode is left out of the
                    // copy.
                    var newNode = node.Clone() as IININode;
                    if (newNode != null)
                        newSection.Add(newNode);
                }
            }

            return newSection;
        }

        /// <summary>
        /// 转换成字符串
        /// </summary>
        /// <returns>转换结果</returns>
        public override string ToString()
        {
            // Each node is written on its own line, ending with "\n", and the last line also ends
            // with "\n". An empty section gives an empty string. Line order follows the
            // dictionary's enumeration order.
            StringBuilder strB = new StringBuilder();
            if (NodeDic.Count > 0)
            {
                var nodes = NodeDic.Values;

                foreach (var node in nodes)
                {
                    strB.Append(node.ToString());
                    strB.Append("\n");
                }
            }

            return strB.ToString();
        }

        #endregion
    }
}
