/*
 * Writes one INI entry as an optional '# ' description line followed by the entry itself, using
 * the key, value and description held by ININode.
 */
using Mimevan.Tools.IO.INI;
using System.Text;

namespace ValriNia.Common.DHCP
{
    /// <summary>
    /// <para>名称:DHCPINI节点</para>
    /// <para>说明:定义一个INI的节点</para>
    /// <para>日期:2024-08-10</para>
    /// </summary>
    public class DHCPININode : ININode
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="key">名称</param>
        public DHCPININode(string key) : base(key)
        {
            
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="key">名称</param>
        /// <param name="value">值</param>
        public DHCPININode(string key, string value) : base(key, value)
        {
            
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="key">名称</param>
        /// <param name="value">值</param>
        /// <param name="desc">描述</param>
        public DHCPININode(string key, string value, string desc) : base(key, value, desc)
        {
            
        }

        /// <summary>
        /// 实现获取字符串格式的方法
        /// </summary>
        /// <returns>返回字符格式</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            if (Description != null && Description.Length > 0) {
                builder.Append("# ");
                builder.Append(Description);
                builder.Append("\r\n");
            }
            if (Key != null && Key.Length > 0) {
                builder.Append(Key);
                if (Value != null && Value.Length > 0) {
                    builder.Append("=");
                    builder.Append(Value);
                }
            }
            // No line break follows the entry; DHCPINISection adds one after each node.
            return builder.ToString();
        }
    }
}
