using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;

namespace ValriNia.P600.IO.INI
{
	/// <summary>
	/// INI文档类型
	/// </summary>
	public class INIDocument : Mimevan.Tools.IO.INI.IINIDocument
	{
		/// <summary>
		/// 构造方法
		/// </summary>
		public INIDocument()
		{
			// Named sections live here; the default (nameless) section is kept apart in
			// __DefaultSection and never enters this dictionary.
			this.SectionDic = new Dictionary<string, Mimevan.Tools.IO.INI.IINISection>();
		}
		
		/// <summary>
		/// 文档描述
		/// </summary>
		private string __Description;
		
		/// <summary>
		/// 文档描述
		/// </summary>
		public string Description
		{
			get { return this.__Description; }
			set { this.__Description = value; }
		}
		
		/// <summary>
		/// 默认的块
		/// </summary>
		private Mimevan.Tools.IO.INI.IINISection __DefaultSection;
		
		/// <summary>
		/// 默认的块
		/// </summary>
		public Mimevan.Tools.IO.INI.IINISection DefaultSection
		{
			get { return this.__DefaultSection; }
			set { this.__DefaultSection = value; }
		}

		/// <summary>
		/// 块的集合
		/// </summary>
		private Dictionary<string, Mimevan.Tools.IO.INI.IINISection> __SectionDic;

		/// <summary>
		/// 块的集合
		/// </summary>
		protected Dictionary<string, Mimevan.Tools.IO.INI.IINISection> SectionDic
		{
			get { return this.__SectionDic; }
			set { this.__SectionDic = value; }
		}
		
		/// <summary>
		/// 数量
		/// </summary>
		public virtual int Count
		{
			get { return this.SectionDic.Count; }
		}
		
		/// <summary>
		/// 是否只读
		/// </summary>
		[Obsolete]
		public virtual bool IsReadOnly
		{
			get { throw new NotSupportedException(); }
		}
		
		/// <summary>
		/// 块
		/// </summary>
		/// <param name="index">
		/// 索引
		/// </param>
		/// <exception cref="IndexOutOfRangeException">
		/// 无法获取指定位置的块
		/// </exception>
		/// <returns>
		/// 块
		/// </returns>
		public virtual Mimevan.Tools.IO.INI.IINISection this[int index]
		{
			get
			{
				// The bound allows index == Count because index 0 is the default section and named
				// sections start at 1, so with two named sections the valid range is 0..2.
				if (index < 0 || index > this.SectionDic.Count)
				{
					throw new IndexOutOfRangeException("无法获取指定位置的块");
				}

				if (index == 0)
				{
					// Index 0 returns the default section even when it is null, so a caller can
					// get null back rather than an exception.
					return this.__DefaultSection;
				}
				else
				{
					// Section order follows dictionary enumeration order, so index 2 maps to the
					// second key enumerated.
					int secNum = index - 1;
					Dictionary<string, Mimevan.Tools.IO.INI.IINISection>.KeyCollection keys = this.SectionDic.Keys;
					if (keys != null && keys.Count > 0)
					{
						List<string> secNames = new List<string>();
						foreach (string secName in keys)
						{
							secNames.Add(secName);
						}

						string key = secNames[secNum];
						Mimevan.Tools.IO.INI.IINISection section = this.SectionDic[key];
						return section;
					}
					else
					{
						throw new IndexOutOfRangeException("无法获取指定位置的块");
					}
				}
			}
		}
		
		/// <summary>
		/// 块
		/// </summary>
		/// <param name="name">
		/// 名称
		/// </param>
		/// <returns>
		/// 块
		/// </returns>
		public virtual Mimevan.Tools.IO.INI.IINISection this[string name]
		{
			get
			{
				// A null or empty name addresses the default section; any other name must exist,
				// or the dictionary throws KeyNotFoundException.
				if (string.IsNullOrEmpty(name))
				{
					return this.__DefaultSection;
				}
				else
				{
					Mimevan.Tools.IO.INI.IINISection section = this.SectionDic[name];
					return section;
				}
			}
			set
			{
				if (string.IsNullOrEmpty(name))
				{
					this.__DefaultSection = value;
				}
				else
				{
					Mimevan.Tools.IO.INI.IINISection section = value;
					
					// Remove-then-Add lets the setter replace an existing section without the
					// duplicate-key exception that Add alone would raise.
					this.SectionDic.Remove(name);
					this.SectionDic.Add(name, section);
				}
			}
		}
		
		/// <summary>
		/// 块名称集合
		/// </summary>
		public virtual ICollection<string> Keys
		{
			get
			{
				List<string> keys = new List<string>();
				if (this.__DefaultSection != null)
				{
					// A null key stands for the default section, so Keys and Values line up
					// position by position with the default first.
					keys.Add(null);
				}

				keys.AddRange(this.SectionDic.Keys);

				return keys;
			}
		}
		
		/// <summary>
		/// 块的集合
		/// </summary>
		public virtual ICollection<Mimevan.Tools.IO.INI.IINISection> Values
		{
			get
			{
				List<Mimevan.Tools.IO.INI.IINISection> values = new List<Mimevan.Tools.IO.INI.IINISection>();
				if (this.__DefaultSection != null)
				{
					values.Add(this.__DefaultSection);
				}
				
				values.AddRange(this.SectionDic.Values);
				
				return values;
			}
		}

		/// <summary>
		/// 添加块
		/// </summary>
		/// <param name="section">
		/// 块
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// 无法获取需要添加的块
		/// </exception>
		/// <exception cref="ArgumentNullException">
		/// 块的名称不允许为空
		/// </exception>
		/// <exception cref="ArgumentException">
		/// 文档中已存在相同名称的块
		/// </exception>
		public virtual void Add(Mimevan.Tools.IO.INI.IINISection section)
		{
			if (section == null)
			{
				throw new ArgumentNullException("无法获取需要添加的块");
			}

			// Nameless sections are refused here because the empty name is reserved for the
			// default section.
			if (section.Name == null || section.Name.Length < 1)
			{
				throw new ArgumentNullException("块的名称不允许为空");
			}

			string key = section.Name;
			if (this.SectionDic.ContainsKey(key))
			{
				throw new ArgumentException("文档中已存在相同名称的块");
			}
			else
			{
				this.SectionDic.Add(key, section);
			}
		}

		/// <summary>
		/// 创建块
		/// </summary>
		/// <param name="name">
		/// 名称
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// 块的名称不允许为空
		/// </exception>
		/// <exception cref="ArgumentException">
		/// 文档中已存在该名称的块
		/// </exception>
		/// <returns>
		/// 块
		/// </returns>
		public virtual Mimevan.Tools.IO.INI.IINISection CreateSection(string name)
		{
			if (name == null || name.Length < 1)
			{
				throw new ArgumentNullException("块的名称不允许为空");
			}
			
			if (this.SectionDic.ContainsKey(name))
			{
				throw new ArgumentException("文档中已存在该名称的块");
			}
			
			Mimevan.Tools.IO.INI.INISection section = new Mimevan.Tools.IO.INI.INISection(name);
			this.SectionDic.Add(name, section);
			
			return section;
		}
		
		/// <summary>
		/// 创建块
		/// </summary>
		/// <param name="name">
		/// 名称
		/// </param>
		/// <param name="desc">
		/// 描述
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// 块名称不允许为空
		/// </exception>
		/// <exception cref="ArgumentException">
		/// 文档中已存在该名称的块
		/// </exception>
		/// <returns>
		/// 块
		/// </returns>
		public virtual Mimevan.Tools.IO.INI.IINISection CreateSection(string name, string desc)
		{
			if (name == null || name.Length < 1)
			{
				throw new ArgumentNullException("块名称不允许为空");
			}
			
			if (this.SectionDic.ContainsKey(name))
			{
				throw new ArgumentException("文档中已存在该名称的块");
			}
			
			Mimevan.Tools.IO.INI.INISection section = new Mimevan.Tools.IO.INI.INISection(name, desc);
			this.SectionDic.Add(name, section);
			
			return section;
		}

		/// <summary>
		/// 判断操作
		/// </summary>
		/// <param name="key">
		/// 键
		/// </param>
		/// <returns>
		/// 是否存在
		/// </returns>
		public virtual bool ContainsKey(string key)
		{
			return this.SectionDic.ContainsKey(key);
		}
		
		/// <summary>
		/// 移除块
		/// </summary>
		/// <param name="name">
		/// 名称
		/// </param>
		/// <returns>
		/// 是否成功
		/// </returns>
		public virtual bool Remove(string name)
		{
			return this.SectionDic.Remove(name);
		}
		
		/// <summary>
		/// 获取指定名称的块
		/// </summary>
		/// <param name="name">
		/// 名称
		/// </param>
		/// <param name="section">
		/// 块
		/// </param>
		/// <returns>
		/// 是否成功
		/// </returns>
		public virtual bool TryGetSection(string name, out Mimevan.Tools.IO.INI.IINISection section)
		{
			return this.SectionDic.TryGetValue(name, out section);
		}
		
		/// <summary>
		/// 从文件中加载INI格式
		/// </summary>
		/// <param name="filename">
		/// 文件路径
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// 文件路径为空
		/// </exception>
		/// <exception cref="FileNotFoundException">
		/// 无法获取指定路径的文件
		/// </exception>
		public virtual void Load(string filename)
		{
			if (filename == null || filename.Length < 1)
			{
				throw new ArgumentNullException("文件路径为空");
			}
			
			if (!File.Exists(filename))
			{
				throw new FileNotFoundException("无法获取指定路径的文件");
			}
			
			string text = File.ReadAllText(filename);
			this.LoadINI(text);
		}
		
		/// <summary>
		/// 加载INI格式字符串
		/// </summary>
		/// <param name="iniStr">
		/// INI格式字符串
		/// </param>
		/// <exception cref="NullReferenceException">
		/// 无法获取块的名称
		/// </exception>
		public virtual void LoadINI(string iniStr)
		{
			if (iniStr != null && iniStr.Length > 0)
			{
				Exception error = null;
				
				// Lines are read one at a time; state carries over between lines only through the
				// current section variable.
				StringReader sReader = new StringReader(iniStr);
				try
				{
					string line = sReader.ReadLine();
					Mimevan.Tools.IO.INI.IINISection section = null;
					while (line != null)
					{
						// 清理空白字符
						string pureLine = line.Trim();
						if (pureLine.Length > 0)
						{
							// 注释行
							char chr = pureLine[0];
							// Only lines that start with '#' or ';' count as comments; a ';' later
							// in a line stays part of the value.
							if (chr != '#' && chr != ';')
							{
								if (chr == '[')
								{
									// 块名称行
									string secName = pureLine.Replace("[", "").Replace("]", "").Trim();
									if (secName != null && secName.Length > 0)
									{
										// CreateSection throws on a repeated section name, which
										// ends the parse at that line.
										section = this.CreateSection(secName);
									}
									else
									{
										throw new NullReferenceException("无法获取块的名称");
									}
								}
								else
								{
									// 配置信息行
									string info = pureLine;
									
									// 行末存在注释
									if (pureLine.Contains("#"))
									{
										// The first '#' cuts the line, so a value that contains
										// '#' is truncated at that character.
										int lastIndex = pureLine.IndexOf("#");
										info = pureLine.Substring(0, lastIndex).Trim();
									}
									
									if (info != null && info.Length > 0)
									{
										string key = null;
										string value = null;
										
										// 使用等号进行分隔
										if (info.Contains("="))
										{
											int lastIndex = info.IndexOf("=");
											key = info.Substring(0, lastIndex).Trim();
											value = info.Substring(lastIndex + 1).Trim();
										}
										// 使用冒号进行分隔
										else if (info.Contains(":"))
										{
											int lastIndex = info.IndexOf(":");
											key = info.Substring(0, lastIndex).Trim();
											value = info.Substring(lastIndex + 1).Trim();
										}
										// 没有分隔符
										else
										{
											// A line with no separator becomes a key with a null
											// value.
											key = info;
										}
										
										if (key != null && key.Length > 0)
										{
											// Key lines that come before any [section] header go
											// into the default section, which is created on first
											// use.
											if (section == null)
											{
												if (this.__DefaultSection == null)
												{
													this.__DefaultSection = new INIDefaultSection();
												}
												section = this.__DefaultSection;
											}
											section.Add(key, value);
										}
									}
								}
							}
						}
						
						line = sReader.ReadLine();
					}
				}
				catch (Exception ex)
				{
					// Any parse error is stored in error and passed on to the caller; the sections
					// parsed before the failing line stay in place.
					error = ex;
					throw;
				}
				finally
				{
					if (sReader != null)
					{
						sReader.Close();
						sReader.Dispose();
					}
				}
			}
		}
		
		/// <summary>
		/// 保存到文件
		/// </summary>
		/// <param name="filename">
		/// 文件路径
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// 文件保存路径为空
		/// </exception>
		public virtual void Save(string filename)
		{
			if (filename == null || filename.Length < 1)
			{
				throw new ArgumentNullException("文件保存路径为空");
			}
			
			string iniStr = this.ToString();
			
			if (iniStr != null && iniStr.Length > 0)
			{
				File.WriteAllText(filename, this.ToString());
			}
			else
			{
				// An empty document still creates or truncates the target file, leaving it with
				// zero length.
				FileStream oStream = File.Create(filename);
				oStream.Close();
				oStream.Dispose();
			}
		}
		
		/// <summary>
		/// 清除
		/// </summary>
		public virtual void Clear()
		{
			if (this.__DefaultSection != null)
			{
				// The default section is emptied before the reference is dropped, so any other
				// holder of that object sees it empty too.
				this.__DefaultSection.Clear();
				this.__DefaultSection = null;
			}
			
			Dictionary<string, Mimevan.Tools.IO.INI.IINISection>.ValueCollection values = this.SectionDic.Values;
			if (values != null && values.Count > 0)
			{
				foreach (Mimevan.Tools.IO.INI.IINISection section in values)
				{
					section.Clear();
				}
			}
			
			this.SectionDic.Clear();
		}

		/// <summary>
		/// 判断操作
		/// </summary>
		/// <param name="item">
		/// 块
		/// </param>
		/// <returns>
		/// 是否存在
		/// </returns>
		[Obsolete]
		public virtual bool Contains(Mimevan.Tools.IO.INI.IINISection item)
		{
			throw new NotSupportedException();
		}
		
		/// <summary>
		/// 复制到数组
		/// </summary>
		/// <param name="array">
		/// 目标数组
		/// </param>
		/// <param name="arrayIndex">
		/// 位置索引
		/// </param>
		[Obsolete]
		public virtual void CopyTo(Mimevan.Tools.IO.INI.IINISection[] array, int arrayIndex)
		{
			throw new NotSupportedException();
		}
		
		/// <summary>
		/// 移除块
		/// </summary>
		/// <param name="item">
		/// 块
		/// </param>
		/// <returns>
		/// 是否成功
		/// </returns>
		[Obsolete]
		public virtual bool Remove(Mimevan.Tools.IO.INI.IINISection item)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// 获取枚举器
		/// </summary>
		/// <returns>
		/// 枚举器
		/// </returns>
		public virtual IEnumerator<Mimevan.Tools.IO.INI.IINISection> GetEnumerator()
		{
			// Enumeration yields only the named sections; the default section is left out, unlike
			// Values and the int indexer.
			return this.SectionDic.Values.GetEnumerator();
		}
		
		/// <summary>
		/// 获取枚举器
		/// </summary>
		/// <returns>
		/// 枚举器
		/// </returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.SectionDic.Values.GetEnumerator();
		}

		/// <summary>
		/// 克隆对象
		/// </summary>
		/// <returns>
		/// 克隆的新对象
		/// </returns>
		public virtual object Clone()
		{
			INIDocument newDoc = new INIDocument();
			newDoc.Description = this.Description;

			if (this.__DefaultSection != null)
			{
				// The default section is cloned directly because Add would refuse its empty name.
				newDoc.__DefaultSection = this.__DefaultSection.Clone() as Mimevan.Tools.IO.INI.IINISection;
			}

			Dictionary<string, Mimevan.Tools.IO.INI.IINISection>.ValueCollection sections = this.SectionDic.Values;
			if (sections != null && sections.Count > 0)
			{
				foreach (Mimevan.Tools.IO.INI.IINISection section in sections)
				{
					Mimevan.Tools.IO.INI.IINISection newSec = section.Clone() as Mimevan.Tools.IO.INI.IINISection;
					if (newSec != null)
					{
						// A cloned section that is not an IINISection is dropped without notice.
						newDoc.Add(newSec);
					}
				}
			}

			return newDoc;
		}
		
		/// <summary>
		/// 打印
		/// </summary>
		/// <returns>
		/// 字符串
		/// </returns>
		public override string ToString()
		{
			StringBuilder strBuilder = new StringBuilder();
			if (this.Description != null && this.Description.Length > 0)
			{
				// The description is written as a '#' line, so LoadINI skips it and does not
				// restore it into Description.
				strBuilder.Append("# ");
				strBuilder.Append(this.Description);
				strBuilder.Append("\n\n");
			}
			
			if (this.__DefaultSection != null)
			{
				strBuilder.Append(this.__DefaultSection.ToString());
				strBuilder.Append("\n");
			}
			
			Dictionary<string, Mimevan.Tools.IO.INI.IINISection>.ValueCollection sections = this.SectionDic.Values;
			if (sections != null && sections.Count > 0)
			{
				foreach (Mimevan.Tools.IO.INI.IINISection section in sections)
				{
					strBuilder.Append(section.ToString());
					strBuilder.Append("\n");
				}
			}
			
			return strBuilder.ToString();
		}
	}
}
