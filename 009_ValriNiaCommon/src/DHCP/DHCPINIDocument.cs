/*
 * Keeps an ordered list of INI sections beside a list of distinct section names, and parses INI
 * text into DHCPINISection objects. Add and both CreateSection overloads append a section and
 * register its name once, so several sections may share a name while the name list holds it only
 * once. Name lookups use the name list as a quick membership test and then scan the section list
 * for the first match. LoadINI sends every header through CreateSection, and ToString writes the
 * sections back in list order.
 */
using Mimevan.Tools.IO.INI;
using System;
using System.Collections.Generic;
using System.Text;

namespace ValriNia.Common.DHCP
{
    /// <summary>
    /// <para>名称:DHCP配置文件文档类</para>
    /// <para>说明:定义DHCP配置文件文档类</para>
    /// <para>日期:2024-08-10</para>
    /// </summary>
    public class DHCPINIDocument : INIDocument, IDHCPINIDocument
    {
        /// <summary>
        /// 配置块列表
        /// </summary>
        private List<IINISection> __SectionList = null;

        /// <summary>
        /// 配置块名称列表
        /// </summary>
        private List<string> __SectionNameList = null;

        /// <summary>
        /// 配置块列表
        /// </summary>
        protected List<IINISection> SectionList
        {
            // Sections stay in insertion order and may repeat a name; Count, the int indexer and
            // enumeration all see every entry.
            get => __SectionList;
            set => __SectionList = value;
        }
        /// <summary>
        /// 配置块名称列表
        /// </summary>
        protected List<string> SectionNameList
        {
            // One entry per distinct name, checked before the scan of the section list in the name
            // lookups, so both lists have to change together when sections are added or removed.
            get => __SectionNameList;
            set => __SectionNameList = value;
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public DHCPINIDocument()
        {
            SectionList = new List<IINISection>();
            SectionNameList = new List<string>();
        }

        /// <summary>
        /// 实现配置块数量属性
        /// </summary>
        public override int Count
        {
            get
            {
                // Counts every section entry, so two sections both named RANGE_SET count as 2.
                return SectionList.Count;
            }
        }

        /// <summary>
        /// 实现通过指定下标获取INI配置块的索引器
        /// </summary>
        /// <param name="index">下标</param>
        /// <returns></returns>
        public override IINISection this[int index]
        {
            get
            {
                // An index outside 0..Count-1 throws, unlike the name indexer, which returns null
                // for an unknown name.
                if (index < 0 || index >= SectionList.Count) {
                    throw new IndexOutOfRangeException("无法获取指定位置的块");
                }
                return SectionList[index];
            }
        }

        /// <summary>
        /// 实现通过指定名称获取INI配置块的索引器
        /// </summary>
        /// <param name="name">名称</param>
        /// <returns></returns>
        public override IINISection this[string name]
        {
            get
            {
                IINISection section = null;
                // A null, empty or unknown name returns null rather than throwing; with duplicate
                // names the first section in list order wins.
                if (name != null && name.Length > 0) {
                    if (SectionNameList.Contains(name)) {
                        foreach (IINISection item in SectionList) {
                            if (item.Name == name) {
                                section = item;
                                break;
                            }
                        }
                    }
                }
                return section;
            }
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// 实现获取所有配置块名称的属性
        /// </summary>
        [Obsolete]
        public override ICollection<string> Keys
        {
            // Returns the internal name list itself, not a copy.
            get => SectionNameList;
        }

        /// <summary>
        /// 实现获取所有配置块的属性
        /// </summary>
        public override ICollection<IINISection> Values
        {
            // Returns the internal section list itself, so changes made through it skip the name
            // bookkeeping done by Add, CreateSection and Remove.
            get => SectionList;
        }

        /// <summary>
        /// 实现添加配置块的方法
        /// </summary>
        /// <param name="section"></param>
        public override void Add(IINISection section)
        {
            // A null section or one without a name is rejected before either list is touched.
            if (section == null) {
                throw new ArgumentNullException("无法获取需要添加的块");
            }
            if (section.Name == null || section.Name.Length < 1) {
                throw new ArgumentNullException("块的名称不允许为空");
            }
            // The section is appended even when one with the same name already exists; only the
            // name list is kept free of duplicates.
            SectionList.Add(section);
            string sectionName = section.Name;
            if (!SectionNameList.Contains(sectionName)) {
                SectionNameList.Add(sectionName);
            }
        }

        /// <summary>
        /// 实现创建配置块的方法
        /// </summary>
        /// <param name="name">块名称</param>
        /// <returns></returns>
        public override IINISection CreateSection(string name)
        {
            if (name == null || name.Length < 1) {
                throw new ArgumentNullException("块的名称不允许为空");
            }
            // Builds a DHCPINISection, so sections created here and those parsed by LoadINI use
            // that class's serialization.
            DHCPINISection section = new DHCPINISection(name);
            SectionList.Add(section);
            if (!SectionNameList.Contains(name)) {
                SectionNameList.Add(name);
            }
            return section;
        }

        /// <summary>
        /// 实现创建配置块的方法
        /// </summary>
        /// <param name="name">块名称</param>
        /// <param name="desc">块描述</param>
        /// <returns></returns>
        public override IINISection CreateSection(string name, string desc)
        {
            if (name == null || name.Length < 1) {
                throw new ArgumentNullException("块名称不允许为空");
            }
            DHCPINISection section = new DHCPINISection(name, desc);
            SectionList.Add(section);
            if (!SectionNameList.Contains(name)) {
                SectionNameList.Add(name);
            }
            return section;
        }

        /// <summary>
        /// 实现判断是否包含指定的名称
        /// </summary>
        /// <param name="key">名称</param>
        /// <returns></returns>
        [Obsolete]
        public override bool ContainsKey(string key)
        {
            return SectionNameList.Contains(key);
        }

        /// <summary>
        /// 实现移除指定名称的INI配置块的方法
        /// </summary>
        /// <param name="name">名称</param>
        /// <returns>成功返回true，失败返回false</returns>
        public override bool Remove(string name)
        {
            bool result = false;
            if (name != null && name.Length > 0) {
                if (SectionNameList.Contains(name)) {
                    // The section list is rebuilt without every section of that name, so all
                    // duplicates go at once: [A, B, A] with "A" removed leaves [B] and returns
                    // true.
                    List<IINISection> sectionList = new List<IINISection>();
                    foreach (IINISection item in SectionList) {
                        if (item.Name == name) {
                            result = true;
                            continue;
                        }
                        sectionList.Add(item);
                    }
                    SectionList.Clear();
                    SectionList.AddRange(sectionList);
                    // The name leaves the name list only when at least one section was actually
                    // dropped.
                    if (result) {
                        SectionNameList.Remove(name);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 实现判断是否包含指定的名称
        /// </summary>
        /// <param name="name">需要判断的名称</param>
        /// <param name="section">名称对应的配置块</param>
        /// <returns>返回判断对象</returns>
        public override bool TryGetSection(string name, out IINISection section)
        {
            bool result = false;
            section = null;
            if (name != null && name.Length > 0) {
                if (SectionNameList.Contains(name)) {
                    foreach (IINISection item in SectionList) {
                        // Stops at the first section with that name, the same one the name indexer
                        // returns.
                        if (item.Name == name) {
                            section = item;
                            result = true;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 实现载入INI数据的方法
        /// </summary>
        /// <param name="iniStr">要载入的INI字符串</param>
        public override void LoadINI(string iniStr)
        {
            // Null or empty text leaves the document unchanged; otherwise parsed sections are
            // appended to the existing ones, since nothing is cleared first.
            if (iniStr != null && iniStr.Length > 0) {
                // A parse error is held here and rethrown once the reader has been disposed;
                // ExceptionDispatchInfo keeps the original stack trace.
                Exception exception = null;
                
                using (System.IO.StringReader stringReader = new System.IO.StringReader(iniStr)) {
                    try {
                        string line = stringReader.ReadLine();
                        IINISection currentSection = null;
                        while (line != null) {
                            // Lines are trimmed, so indentation is ignored and lines of only
                            // whitespace are skipped like empty ones.
                            line = line.Trim();
                            if (line.Length <= 0) {
                                line = stringReader.ReadLine();
                                continue;
                            }
                            char indexAt = line[0];
                            // Only lines that begin with '#' or ';' are whole-line comments.
                            if (indexAt == '#' || indexAt == ';') {
                                line = stringReader.ReadLine();
                                continue;
                            }
                            else if (indexAt == '[') {
                                // Every bracket in the line is removed, so "[ RANGE_SET ]" gives
                                // "RANGE_SET"; a header that is empty after this, such as "[]",
                                // throws.
                                string name = line.Replace("[", "").Replace("]", "").Trim();
                                if (name != null && name.Length > 0) {
                                    // Each header creates a new section, so a header that appears
                                    // twice yields two sections with the same name.
                                    currentSection = CreateSection(name);
                                }
                                else {
                                    // This exception is caught below and rethrown to the caller of
                                    // LoadINI.
                                    throw new NullReferenceException("无法获取块的名称");
                                }
                            }
                            else {
                                string iniItem = line;
                                if (line.Contains("#")) {
                                    int startIndex = line.IndexOf("#");
                                    iniItem = line.Substring(0, startIndex).Trim();
                                }

                                if (iniItem != null && iniItem.Length > 0) {
                                    string iniKey = null;
                                    string iniValue = null;
                                    // '=' is tried before ':', and each splits at its first
                                    // occurrence: "a:b=c" gives key "a:b" and value "c", and
                                    // "k=v=w" gives key "k" and value "v=w".
                                    if (iniItem.Contains("=")) {
                                        int separatorIndex = iniItem.IndexOf("=");
                                        iniKey = iniItem.Substring(0, separatorIndex).Trim();
                                        iniValue = iniItem.Substring(separatorIndex + 1).Trim();
                                    }
                                    else if (iniItem.Contains(":")) {
                                        int separatorIndex = iniItem.IndexOf(":");
                                        iniKey = iniItem.Substring(0, separatorIndex).Trim();
                                        iniValue = iniItem.Substring(separatorIndex + 1).Trim();
                                    }
                                    else {
                                        // A line with neither separator becomes a key with a null
                                        // value, which is how a bare address under LISTEN_ON is
                                        // read.
                                        iniKey = iniItem;
                                    }
                                    if (iniKey != null && iniKey.Length > 0) {
                                        // Key lines need an earlier header, since currentSection
                                        // stays null until one is read.
                                        currentSection.Add(iniKey, iniValue);
                                    }
                                }
                            }
                            line = stringReader.ReadLine();
                        }
                    }
                    catch (Exception ex) {
                        exception = ex;
                    }
                }
                if (exception != null) {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(exception).Throw();
                }
            }
        }

        /// <summary>
        /// 实现清除数据的方法
        /// </summary>
        public override void Clear()
        {
            // Each section's own Clear runs before the list is emptied.
            if (SectionList != null && SectionList.Count > 0) {
                foreach (IINISection item in SectionList) {
                    item.Clear();
                }
            }
            SectionList.Clear();
        }

        /// <summary>
        /// 实现获取集合迭代器的方法
        /// </summary>
        /// <returns></returns>
        public override IEnumerator<IINISection> GetEnumerator()
        {
            return SectionList.GetEnumerator();
        }

        /// <summary>
        /// 实现克隆的方法
        /// </summary>
        /// <returns>返回一个副本</returns>
        public override object Clone()
        {
            // The copy gets the same Description and each section's Clone result added through
            // Add; a result that is not an IINISection is skipped, and one without a name makes
            // Add throw.
            DHCPINIDocument iniFile = new DHCPINIDocument();
            iniFile.Description = this.Description;
            if (SectionList != null && SectionList.Count > 0) {
                foreach(IINISection item in SectionList) {
                    IINISection iniSection=item.Clone() as IINISection;
                    if (iniSection != null) {
                        iniFile.Add(iniSection);
                    }
                }
            }
            return iniFile;
        }

        /// <summary>
        /// 实现获取字符串格式的方法
        /// </summary>
        /// <returns>返回字符格式</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // The description becomes a '# ' line and a blank line; LoadINI skips lines starting
            // with '#', so the description is not read back.
            if (Description != null && Description.Length > 0) {
                builder.Append("# ");
                builder.Append(Description);
                builder.Append("\r\n\r\n");
            }
            if (SectionList != null && SectionList.Count > 0) {
                foreach (IINISection item in SectionList) {
                    // Section text already ends each line with CRLF, so this extra CRLF leaves a
                    // blank line between sections.
                    builder.Append(item.ToString());
                    builder.Append("\r\n");
                }
            }
            return builder.ToString();
        }
    }
}
