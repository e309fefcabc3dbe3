/*
 * Writes an INI section as an optional '# ' description line, the [Name] header line, and one line
 * per node taken from the node dictionary of INISection.
 */
using Mimevan.Tools.IO.INI;
using System.Collections.Generic;
using System.Text;

namespace ValriNia.Common.DHCP
{
    /// <summary>
    /// <para>名称:DHCPINI配置块类</para>
    /// <para>说明:定义一个INI的配置块</para>
    /// <para>日期:2024-08-10</para>
    /// </summary>
    public class DHCPINISection : INISection
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="name">名称</param>
        public DHCPINISection(string name) : base(name)
        {

        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="desc">描述</param>
        public DHCPINISection(string name, string desc) : base(name, desc)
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
            // With an empty name only the description is written, so the header and all nodes are
            // dropped together.
            if (Name != null && Name.Length > 0) {
                builder.Append("[");
                builder.Append(Name);
                builder.Append("]");
                builder.Append("\r\n");
                if (NodeDic.Count > 0) {
                    Dictionary<string, IININode>.ValueCollection valueCollection = NodeDic.Values;
                    // Nodes are written in the dictionary's enumeration order, each followed by
                    // CRLF; the virtual ToString call gives the key=value form of DHCPININode
                    // entries.
                    foreach (IININode item in valueCollection) {
                        ININode iniNode=item as ININode;
                        builder.Append(iniNode.ToString());
                        builder.Append("\r\n");
                    }
                }
            }
            return builder.ToString();
        }
    }
}
