using System;
using System.Linq;
using System.Text;

namespace Mimevan.Tools.IO.INI
{
    /// <summary>
    /// ini 配置文件节点
    /// Create:2022-5-6
    /// Update:2022-5-6
    /// </summary>
    public class ININode : IININode
    {
        #region 字段属性
        /// <summary>
        /// 节点名称
        /// Create:2022-05-06
        /// Update:2022-05-06
        /// </summary>
        private string __Key;

        /// <summary>
        /// 节点值
        /// Create:2022-05-06
        /// Update:2022-05-06
        /// </summary>
        private string __Value;

        /// <summary>
        /// 节点描述
        /// Create:2022-05-06
        /// Update:2022-05-06
        /// </summary>
        private string __Description;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// Create:2022-05-06
        /// Update:2022-05-06
        /// </summary>
        /// <param name="key">节点名称</param>
        public ININode(string key)
            : this()
        {
            // The key is what the parent section indexes on, so an empty key is rejected at
            // construction.
            if(key == null || key.Length < 1)
            {
                throw new ArgumentNullException("节点名称不允许为空");
            }
            Key = key;
        }

        /// <summary>
        /// 构造函数
        /// Create:2022-05-06
        /// Update:2022-05-06
        /// </summary>
        /// <param name="key">节点名称</param>
        /// <param name="value">节点值</param>
        public ININode(string key,string value) : this(key)
        {
            Value = value;
        }

        /// <summary>
        /// 构造函数
        /// Create:2022-05-06
        /// Update:2022-05-06
        /// </summary>
        /// <param name="key">节点名称</param>
        /// <param name="value">节点值</param>
        /// <param name="desc">节点描述</param>
        public ININode (string key,string value,string desc) : this(key,value)
        {
            Description = desc;
        }

        /// <summary>
        /// 构造函数
        /// Create:2022-05-06
        /// Update:2022-05-06
        /// </summary>
        private ININode()
            : base()
        {

        }
        #endregion

        #region 属性方法
        /// <summary>
        /// 节点名称
        /// Create:2022-05-06
        /// Update:2022-05-06
        /// </summary>
        public string Key
        {
            get { return __Key; }
            set { __Key = value; }
        }

        /// <summary>
        /// 节点的值
        /// Create:2022-05-06
        /// Udpate:2022-05-06
        /// </summary>
        public string Value
        {
            get { return __Value; }
            set { __Value = value; } 
        }

        /// <summary>
        /// 节点描述信息
        /// Create:2022-05-06
        /// Update:2022-05-06
        /// </summary>
        public string Description
        {
            get { return __Description; }
            set { __Description = value; }
        }

        /// <summary>
        /// 克隆
        /// Create:2022-05-07
        /// Update:2022-05-07
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The private constructor bypasses the key check, so cloning copies whatever Key holds
            // without validating it.
            ININode node = new ININode();
            node.Key = this.Key;
            node.Value = this.Value;
            node.Description = this.Description;
            return node;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            if(Description !=  null && Description.Length > 0)
            {
                builder.Append("# ");
                builder.Append(Description);
                builder.Append("\n");
            }
            // A node with no key writes only its note; a null or empty value writes the bare key
            // with no " = ", which LoadINI reads back as a key with a null value.
            if(Key != null && Key.Length > 0)
            {
                builder.Append(Key);
                if(Value != null && Value.Length > 0)
                {
                    builder.Append(" = ");
                    builder.Append(Value);
                }
            }
            return builder.ToString();
        }
        #endregion
    }
}
