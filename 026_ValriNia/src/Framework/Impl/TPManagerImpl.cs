/*
 * Loads plugins at startup from a Plugins folder under the application base directory and disposes
 * them at shutdown. Startup loads each matching assembly, reads the types listed in its
 * TPAttribute, creates each one through its parameterless constructor, and keeps every instance
 * that implements ITP after calling its Startup. Failures are caught at three levels, per
 * assembly, per type and per plugin Startup, so one bad plugin does not stop the rest from
 * loading. Dispose calls Dispose on each kept plugin and then drops the list.
 */
using Mimevan.Tools.Config.Local;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace ValriNia.Framework.Impl
{
    /// <summary>
    /// 插件管理器接口实现类
    /// </summary>
    [AppConfig(Name = "TPManager", Type = typeof(ITPManager))]
    public class TPManagerImpl : ITPManager
    {
        /// <summary>
        /// 日志接口
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 插件类列表
        /// </summary>
        private List<ITP> PluginList = new List<ITP>();

        /// <summary>
        /// 开始
        /// </summary>
        public void Startup()
        {
            //获取Plugins文件夹中的插件类
            String path = AppDomain.CurrentDomain.BaseDirectory;
            // A missing Plugins folder is not treated as an error; Startup then returns with an
            // empty plugin list.
            String pluginsPath = Path.Combine(path, "Plugins");
            if (Directory.Exists(pluginsPath))
            {
                // Only files in the folder itself that match ValriNia.*.Hardware.dll are
                // considered; this Directory.GetFiles overload does not search subfolders.
                String[] pathList = Directory.GetFiles(pluginsPath, "ValriNia.*.Hardware.dll");
                if (pathList != null && pathList.Length > 0)
                {
                    foreach (String p in pathList)
                    {
                        //创建插件实例
                        try
                        {
                            // Assembly.LoadFrom throws for a file it cannot load, and the outer
                            // catch logs that and moves on to the next file. An assembly without
                            // TPAttribute loads but contributes no plugins.
                            Assembly assembly = Assembly.LoadFrom(p);
                            if (assembly != null)
                            {
                                //获取元数据注解
                                TPAttribute attribute = assembly.GetCustomAttribute<TPAttribute>();
                                if (attribute != null)
                                {
                                    //创建插件类
                                    Type[] types = attribute.Types;
                                    if (types != null && types.Length > 0)
                                    {
                                        // Activator.CreateInstance needs a public parameterless
                                        // constructor; a type without one throws and is logged by
                                        // the per-type catch, while a type that constructs but
                                        // does not implement ITP is dropped without a log.
                                        foreach (Type type in types)
                                        {
                                            //尝试创建插件类
                                            try
                                            {
                                                //创建实例
                                                object instance = Activator.CreateInstance(type);
                                                ITP plugin = instance as ITP;
                                                if (plugin != null)
                                                {
                                                    //开始
                                                    try
                                                    {
                                                        // A plugin whose Startup throws is still added to
                                                        // the list below, so it will also receive Dispose
                                                        // later.
                                                        plugin.Startup();
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        String typeName = type.FullName;
                                                        log.Error(e, new StringBuilder("插件类初始化失败: ITP: ")
                                                            .Append(typeName).ToString());
                                                    }
                                                    //添加插件
                                                    this.PluginList.Add(plugin);
                                                }
                                            }
                                            catch (Exception e)
                                            {
                                                String typeName = type.FullName;
                                                log.Error(e, new StringBuilder("创建插件类时发生错误: Plugin Type: ")
                                                    .Append(typeName).ToString());
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            log.Error(e, "加载插件时发生错误");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public void Dispose()
        {
            // After the first Dispose the list is null, so a repeated call does nothing; each
            // plugin's Dispose is wrapped so one failure does not stop the others.
            if(this.PluginList != null)
            {
                //插件
                foreach (ITP plugin in this.PluginList)
                {
                    try
                    {
                        plugin.Dispose();
                    }
                    catch (Exception e)
                    {
                        Type type = plugin.GetType();
                        String typeName = type.FullName;
                        log.Error(e, new StringBuilder("插件销毁失败: ITP: ")
                            .Append(typeName).ToString());
                    }
                }
                //清空集合
                this.PluginList.Clear();
                this.PluginList = null;
            }
        }
    }
}
