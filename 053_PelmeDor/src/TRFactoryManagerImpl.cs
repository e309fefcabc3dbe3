/*
 * Finds resource factories in plug-in assemblies at construction and serves them by resource type
 * name. LoadFactory loads each matching DLL and reads its TRAttribute entries. It creates one
 * factory per valid attribute, stores it under a new GUID key and maps each named resource type to
 * that key. GetFactory resolves a type name through both maps, and Dispose disposes every factory
 * and drops the maps. Load and creation failures are logged and skipped, so one bad plug-in does
 * not stop the others from loading.
 */
namespace PelmeDor
{
    using Mimevan.Tools.Config.Local;
    using NLog;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>
    /// 资源工厂管理类
    /// </summary>
    [AppConfig(Name = "TRFactoryManager", Type = typeof(ITRFactoryManager))]
    public class TRFactoryManagerImpl : ITRFactoryManager
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Maps a GUID key to a factory instance, with one entry per factory that was created.
        /// </summary>
        private Dictionary<string, ITRFactory> TRFactorys = new Dictionary<string, ITRFactory>();
        /// <summary>
        /// Maps a resource type name to a GUID key, so several names can point at the same factory.
        /// Example: an attribute with Names {"X","Y"} and factory type F gives one F under key g,
        /// plus the entries X→g and Y→g.
        /// </summary>
        private Dictionary<string, string> NameList = new Dictionary<string, string>();

        /// <summary>
        /// 默认构造方法
        /// </summary>
        public TRFactoryManagerImpl()
        {
            // Loading runs inside the constructor, so all plug-ins are loaded before the first
            // GetFactory call.
            this.LoadFactory();
        }

        /// <summary>
        /// 获取资源工厂
        /// </summary>
        /// <param name="param">资源类型</param>
        /// <returns></returns>
        public ITRFactory GetFactory(string param)
        {
            log.Debug("获取资源工厂...");
            // Stays null unless both lookups succeed. A null or empty type name, an unknown name,
            // or maps emptied or nulled by Dispose all return null without throwing.
            ITRFactory tr = null;

            //检查参数param
            if(String.IsNullOrEmpty(param))
            {
                log.Error("无法获取资源类型");
            }
            else if (this.NameList != null && this.NameList.Count > 0)
            {
                string trName = null;
                // First lookup turns the type name into the GUID key, and the second turns the key
                // into the factory; with the example above, GetFactory("Y") returns the F
                // instance.
                this.NameList.TryGetValue(param, out trName);
                if (String.IsNullOrEmpty(trName))
                {
                    log.Warn("无法为资源类型[{0}]找到资源工厂", param);
                }
                else if (this.TRFactorys != null && this.TRFactorys.Count > 0)
                {
                    log.Debug("获取资源工厂[{0}]", trName);
                    this.TRFactorys.TryGetValue(trName, out tr);
                }
            }

            log.Debug("获取完成");
            return tr;
        }

        /// <summary>
        /// 退出应用
        /// </summary>
        public void Dispose()
        {
            if (this.TRFactorys != null)
            {
                if (this.TRFactorys.Count > 0)
                {
                    // Every loaded factory is disposed, including any whose names were all
                    // rejected as duplicates.
                    foreach (string func in this.TRFactorys.Keys)
                    {
                        this.TRFactorys[func].Dispose();
                    }
                    this.TRFactorys.Clear();
                }
                this.TRFactorys = null;
            }

            if (this.NameList != null)
            {
                if (this.NameList.Count > 0)
                {
                    this.NameList.Clear();
                }
                this.NameList = null;
            }
        }

        private void LoadFactory()
        {
            //加载资源工厂
            log.Debug("加载资源工厂...");
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            // Plug-ins are searched only in Sytavik\Factory under the application base directory,
            // matching PelmeDor.*.Hardware.dll, without subdirectories.
            string moduleDir = Path.Combine(baseDir, "Sytavik");
            string TRDir = Path.Combine(moduleDir, "Factory");
            if (!Directory.Exists(TRDir))
            {
                log.Warn("资源工厂目录[{0}]不存在", TRDir);
            }
            else
            {
                string[] TRFiles = Directory.GetFiles(TRDir, "PelmeDor.*.Hardware.dll");
                if (TRFiles == null)
                {
                    log.Warn("未找到资源工厂文件");
                }
                else if (TRFiles.Length < 1)
                {
                    log.Warn("未找到资源工厂文件");
                }
                else
                {
                    foreach (string TRFile in TRFiles)
                    {
                        log.Debug("加载资源工厂文件[{0}]", TRFile);
                        Assembly assembly = null;
                        try
                        {
                            // A file that fails to load is logged, and the loop moves on to the
                            // next file.
                            assembly = Assembly.LoadFrom(TRFile);
                        }
                        catch (System.Exception ex)
                        {
                            log.Error(ex, "资源工厂文件[{0}]加载失败", TRFile);
                            continue;
                        }
                        if (assembly == null)
                        {
                            log.Warn("未能加载资源工厂文件[{0}]", TRFile);
                        }
                        else
                        {
                            // One assembly may carry several TRAttribute entries, and each is
                            // handled independently.
                            object[] TRAttributes = assembly.GetCustomAttributes(typeof(TRAttribute), true);
                            if (TRAttributes == null)
                            {
                                log.Warn("未能在资源工厂文件[{0}]中找到资源工厂", TRFile);
                            }
                            else if (TRAttributes.Length < 1)
                            {
                                log.Warn("未能在资源工厂文件[{0}]中找到资源工厂", TRFile);
                            }
                            else
                            {
                                foreach (Object item in TRAttributes)
                                {
                                    TRAttribute TRAttribute = item as TRAttribute;
                                    if (TRAttribute == null)
                                    {
                                        continue;
                                    }

                                    string[] trNames = TRAttribute.Names;
                                    Type TRType = TRAttribute.Type;
                                    // An attribute without names or without a type is logged and
                                    // skipped.
                                    if (trNames == null)
                                    {
                                        log.Error("资源工厂文件[{0}]中的资源工厂的资源类型为空", TRFile);
                                    }
                                    else if (trNames.Length < 1)
                                    {
                                        log.Error("资源工厂文件[{0}]中的资源工厂的资源类型为空", TRFile);
                                    }
                                    else if (TRType == null)
                                    {
                                        log.Error("资源工厂文件[{0}]中的资源工厂的类型为空", TRFile);
                                    }
                                    else
                                    {
                                        ITRFactory TRFactory = null;
                                        string TRTypeName = TRType.FullName;
                                        try
                                        {
                                            // Uses the type's public parameterless constructor. A
                                            // type that does not implement ITRFactory yields null
                                            // from the cast and is skipped below.
                                            TRFactory = Activator.CreateInstance(TRType) as ITRFactory;
                                        }
                                        catch (Exception ex)
                                        {
                                            log.Error(ex, "创建资源工厂文件[{0}]中的资源工厂[{1}]时发生错误",
                                                TRFile, TRTypeName);
                                            continue;
                                        }

                                        if (TRFactory == null)
                                        {
                                            log.Error("未能成功加载资源工厂文件[{0}]中的资源工厂[{1}]", TRFile, TRTypeName);
                                            continue;
                                        }

                                        // A new GUID keeps each created factory separate, even if
                                        // two attributes name the same type.
                                        string name = Guid.NewGuid().ToString();
                                        log.Debug("添加资源工厂[[{0}] => [{1}]]", name, TRTypeName);
                                        this.TRFactorys.Add(name, TRFactory);
                                        foreach (string trName in trNames)
                                        {
                                            // The first factory to claim a name keeps it, and
                                            // later claims are logged and ignored, though their
                                            // factory stays in TRFactorys.
                                            if (this.NameList.ContainsKey(trName))
                                            {
                                                log.Error("资源类型[{0}]已被注册", trName);
                                            }
                                            else
                                            {
                                                log.Debug("添加资源类型[[{0}] => [{1}]]", trName, TRTypeName);
                                                this.NameList.Add(trName, name);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            log.Debug("加载完成");
        }
    }
}
