/*
 * Holds named INI sections in a dictionary and converts them to and from INI text. Load reads a
 * file and passes its text to LoadINI, which walks the text line by line. Each header creates a
 * section through CreateSection, and each key line is added to the most recent section. ToString
 * and Save go the other way by joining each section's own text. Positional access, enumeration and
 * output all follow the dictionary's enumeration order, and callers receive the same section
 * objects the document holds, so edits made through a returned section show up in the document.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace Mimevan.Tools.IO.INI
{
    /// <summary>
    /// INI 文本文档
    /// Create:2022-05-27
    /// Update:2022-05-27
    /// </summary>
    public class INIDocument : IINIDocument
    {
        #region 字段属性
        /// <summary>
        /// INI 文档描述
        /// Create:2022-05-27
        /// Update:2022-05-27
        /// </summary>
        private string __Description;

        /// <summary>
        /// INI块散列表
        /// Create:2022-05-27
        /// Update:2022-05-27
        /// </summary>
        private Dictionary<string, IINISection> __SectionDic;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public INIDocument()
            : base()
        {
            // Every member below uses SectionDic without a null check, so the dictionary must
            // exist before any other call.
            SectionDic = new Dictionary<string, IINISection>();
        }
        #endregion

        #region 属性方法
        public string Description
        {
            get { return __Description; }
            set { __Description = value; }
        }

        /// <summary>
        /// INI块的散列表
        /// </summary>
        protected Dictionary<string,IINISection> SectionDic
        {
            get { return __SectionDic; }
            set { __SectionDic = value; }
        }

        /// <summary>
        /// Counts sections only, not the keys inside them.
        /// </summary>
        public virtual int Count
        {
            get { return SectionDic.Count; }
        }

        [Obsolete]
        public virtual bool IsReadOnly
        {
            get { throw new NotImplementedException(); }
        }

        public virtual IINISection this[int index]
        {
            get
            {
                // The index selects the index-th key in the dictionary's enumeration order. Each
                // lookup copies every key into a new list, so looping over all indexes does
                // quadratic work in total.
                if(index < 0 || index >= SectionDic.Count)
                {
                    throw new IndexOutOfRangeException("无法获取指定位置的块");
                }
                Dictionary<string,IINISection>.KeyCollection keys = SectionDic.Keys;
                if(keys != null && keys.Count > 0)
                {
                    List<string> keyList = new List<string>();
                    foreach(string tmpKey in keys)
                    {
                        keyList.Add(tmpKey);
                    }
                    string key = keyList[index];
                    IINISection section = SectionDic[key];
                    return section;
                } else
                {
                    throw new IndexOutOfRangeException("无法获取指定位置的块");
                }

            }
        }

        public virtual IINISection this[string name]
        {
            get
            {
                // An unknown name throws KeyNotFoundException rather than returning null; use
                // TryGetSection when the name may be absent.
                IINISection section = SectionDic[name];
                return section;
            }
            set
            {
                // The setter files the value under name even when value.Name is different, so the
                // key and the section's own Name can disagree. A null value is stored as it is.
                // Remove simply returns false when the name is new.
                IINISection section = value;
                SectionDic.Remove(name);
                SectionDic.Add(name, section);
            }
        }

        public virtual ICollection<string> Keys
        {
            get { return SectionDic.Keys; }
        }

        public virtual ICollection<IINISection> Values
        {
            get { return SectionDic.Values; }
        }

        /// <summary>
        /// Unlike the string indexer, Add never overwrites. A null section or an empty Name throws
        /// ArgumentNullException, and an existing name throws ArgumentException. The key is read
        /// from section.Name now, so renaming the section later leaves it filed under the old key.
        /// </summary>
        public virtual void Add(IINISection section)
        {
            if(section == null)
            {
                throw new ArgumentNullException("无法获取需要添加的块");
            }
            if(section.Name == null || section.Name.Length < 1)
            {
                throw new ArgumentNullException("块的名称不允许为空");
            }
            String name = section.Name;
            if(SectionDic.ContainsKey(name))
            {
                throw new ArgumentException("文档中已存在相同名称的块");
            }
            SectionDic.Add(name,section);
        }
        /// <summary>
        /// The new section has no description and no nodes, and it is returned for the caller to
        /// fill. LoadINI relies on this method throwing on a repeated header.
        /// </summary>
        public virtual IINISection CreateSection(string name)
        {
            if (name == null || name.Length < 1)
            {
                throw new ArgumentNullException("块的名称不允许为空");
            }
            if (SectionDic.ContainsKey(name))
            {
                throw new ArgumentException("文档中已存在该名称的块");
            }
            INISection section = new INISection(name);
            SectionDic.Add(name, section);
            return section;
        }
        public virtual IINISection CreateSection(string name, string desc)
        {
            if (name == null || name.Length < 1)
            {
                throw new ArgumentNullException("块名称不允许为空");
            }
            if (SectionDic.ContainsKey(name))
            {
                throw new ArgumentException("文档中已存在该名称的块");
            }
            // desc is passed through unchecked and may be null or empty.
            INISection section = new INISection(name,desc);
            SectionDic.Add(name, section);
            return section;
        }
        public virtual bool ContainsKey(string key)
        {
            return SectionDic.ContainsKey(key);
        }
        public virtual bool Remove(string name)
        {
            // Drops only the document's reference. The removed section and its nodes stay intact
            // for anyone still holding it, whereas Clear also empties them.
            return SectionDic.Remove(name);
        }
        public virtual bool TryGetSection(string name,out IINISection section)
        {
            return SectionDic.TryGetValue(name, out section);
        }
        public virtual void Load(string filename)
        {
            if(filename == null || filename.Length < 1)
            {
                throw new ArgumentNullException("文件路径为空");
            }
            if(!System.IO.File.Exists(filename))
            {
                throw new System.IO.FileNotFoundException("无法获取指定路径的文件");
            }
            // ReadAllText honours a byte order mark and otherwise reads the file as UTF-8.
            string iniStr = System.IO.File.ReadAllText(filename);
            LoadINI(iniStr);
        }
        public virtual void LoadINI(string iniStr)
        {
            // Null or empty text returns without changing the document. Nothing is cleared first,
            // so loading text whose header names a section already present throws at that header.
            if(iniStr != null && iniStr.Length > 0)
            {
                // Any exception thrown while parsing is stored in ex and rethrown to the caller;
                // the sections read before the error stay in place.
                Exception ex = null;
                System.IO.StringReader reader = new System.IO.StringReader(iniStr);
                try
                {
                    string tmpLine = reader.ReadLine();
                    IINISection section = null;
                    while (tmpLine != null)
                    {
                        // Each line is trimmed first, so indentation is ignored and the tests
                        // below see the first non-blank character.
                        string line = tmpLine.Trim();
                        if(line.Length > 0)
                        {
                            char first = line[0];
                            // Lines starting with '#' or ';' are dropped. As a result, the
                            // descriptions that ToString writes as "# ..." lines are not read
                            // back.
                            if(first == '#' || first == ';') // 注释
                            {
                                // do nothing
                            } else if(first == '[')  // 块
                            {
                                // Every '[' and ']' in the line is removed, not only the outer
                                // pair. For example, "[ db ]" gives "db" and "[a]b]" gives "ab".
                                // Text after the closing bracket stays part of the name.
                                string sectionName = line.Replace("[", "").Replace("]", "").Trim();
                                if(sectionName != null && sectionName.Length > 0)
                                {
                                    // A repeated section header throws from CreateSection, which
                                    // the catch below passes on, so parsing ends at the duplicate.
                                    section = CreateSection(sectionName);
                                } else
                                {
                                    // A header such as "[]" or "[ ]" reaches this branch and stops
                                    // parsing with this exception.
                                    throw new NullReferenceException("无法获取块的名称");
                                }
                            } else // 节点
                            {
                                string tmpCtx = line;
                                // Only '#' starts an inline comment, so a ';' later in the line
                                // stays in the value. A '#' inside a value also cuts the line
                                // there. For example, "color = #fff" becomes "color =", which
                                // gives key "color" and an empty value.
                                if(line.Contains("#")) // 注释
                                {
                                    int fIdx = line.IndexOf("#");
                                    tmpCtx = line.Substring(0,fIdx).Trim();
                                }

                                if (tmpCtx != null && tmpCtx.Length > 0)
                                {
                                    string key = null;
                                    string value = null;
                                    // '=' is tried before ':', and the split is at the first '='
                                    // found. "a:b=c" gives key "a:b" and value "c", and "k = a=b"
                                    // gives value "a=b". Only a line with no '=' is split at its
                                    // first ':', as in "port: 80".
                                    if (tmpCtx.Contains("="))
                                    {
                                        int idx = tmpCtx.IndexOf("=");
                                        key = tmpCtx.Substring(0,idx).Trim();
                                        value = tmpCtx.Substring(idx + 1).Trim();
                                    } else if(tmpCtx.Contains(":"))
                                    {
                                        int idx = tmpCtx.IndexOf(":");
                                        key = tmpCtx.Substring(0, idx).Trim();
                                        value = tmpCtx.Substring(idx + 1).Trim();
                                    } else
                                    {
                                        // A bare word becomes a key with a null value, which
                                        // ININode.ToString later writes without " = ".
                                        key = tmpCtx;
                                    }
                                    // A line such as "= 5" leaves an empty key and is skipped. A
                                    // key repeated within one section makes INISection.Add throw
                                    // ArgumentException, which stops parsing.
                                    if (key != null && key.Length > 0)
                                    {
                                        // A key before any section header leaves section null, and
                                        // the NullReferenceException is passed on by the catch
                                        // below.
                                        section.Add(key, value);
                                    }
                                }
                            }
                        }
                        tmpLine = reader.ReadLine();
                    }
                }catch(Exception e)
                {
                    ex = e;
                    throw;
                } finally
                {
                    // The finally block closes the reader whether parsing finished or threw.
                    if(reader != null)
                    {
                        reader.Close();
                        reader.Dispose();
                    }
                }    
            }
        }
        public virtual void Save(string filename)
        {
            if(filename == null || filename.Length < 1)
            {
                throw new ArgumentNullException("文件保存路径为空");
            }
            string iniStr = ToString();
            // When the document has no description and no sections, the file is still created or
            // truncated to zero length, so Save replaces the old file contents in every case.
            if(iniStr != null && iniStr.Length > 0)
            {
                // WriteAllText overwrites an existing file and writes UTF-8 without a byte order
                // mark.
                System.IO.File.WriteAllText(filename, this.ToString());
            } else
            {
                System.IO.FileStream fs = System.IO.File.Create(filename);
                fs.Close();
                fs.Dispose();
            }
        }
        public virtual void Clear()
        {
            // Each section is emptied before the dictionary is cleared, so section objects a
            // caller still holds lose their nodes too.
            Dictionary<string, IINISection>.ValueCollection values = SectionDic.Values;
            if(values != null && values.Count > 0)
            {
                foreach(IINISection tmpSection in values)
                {
                    tmpSection.Clear();
                }
            }
            SectionDic.Clear();
        }

        [Obsolete]
        public virtual bool Contains(IINISection item)
        {
            throw new NotImplementedException();
        }

        [Obsolete]
        public virtual void CopyTo(IINISection[] array, int arrayIndex)
        {
            throw new NotImplementedException();
        }

        [Obsolete]
        public virtual bool Remove(IINISection item)
        {
            throw new NotImplementedException();
        }

        public virtual IEnumerator<IINISection> GetEnumerator()
        {
            return SectionDic.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return SectionDic.Values.GetEnumerator();
        }

        public virtual object Clone()
        {
            // This is a deep copy: each section is duplicated through its own Clone and added with
            // Add, so the copy's keys come from the cloned sections' Name values. A clone that is
            // not an IINISection is skipped. If two sections share a Name, which the string
            // indexer allows, Add throws here.
            INIDocument doc = new INIDocument();
            doc.Description = this.Description;
            Dictionary<string, IINISection>.ValueCollection values = SectionDic.Values;
            if(values != null && values.Count > 0)
            {
                foreach(IINISection tmpSection in values)
                {
                    IINISection section = tmpSection.Clone() as IINISection;
                    if(section != null)
                    {
                        doc.Add(section);
                    }
                }
            }
            return doc;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            if (Description != null && Description.Length > 0)
            {
                // The description becomes a "# text" line followed by a blank line. Each section's
                // text already ends with "\n", so the extra "\n" below leaves a blank line between
                // sections. "\n" is used as the line break on every platform.
                builder.Append("# ");
                builder.Append(Description);
                builder.Append("\n\n");
            }
            Dictionary<string, IINISection>.ValueCollection values = SectionDic.Values;
            if (values != null && values.Count > 0)
            {
                foreach (IINISection tmpSection in values)
                {
                    builder.Append(tmpSection.ToString());
                    builder.Append("\n");
                }
            }
            return builder.ToString();
        }
        #endregion

    }
}
