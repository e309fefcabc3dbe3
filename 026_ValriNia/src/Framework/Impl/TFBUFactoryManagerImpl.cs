/*
 * Registers ITFBUFactory instances by their Name and starts a firmware batch upgrade by handing a
 * JSON parameter to the factory named in its TFBUFactory field. AddFactory and the lookup in
 * Startup share one lock, but the chosen factory's Startup runs after the lock is released. Each
 * failure, from a missing argument to a throwing factory, is logged and not rethrown. Dispose
 * disposes each registered factory, clears the dictionary, and nulls both the dictionary and the
 * lock.
 */
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Text;

namespace ValriNia.Framework.Impl
{
    /// <summary>
    /// 固件批量升级工厂管理器接口实现类
    /// </summary>
    [AppConfig(Name = "TFBUFactoryManager", Type = typeof(ITFBUFactoryManager))]
    public class TFBUFactoryManagerImpl : ITFBUFactoryManager
    {
        /// <summary>
        /// 日志接口
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 工厂字典集合
        /// </summary>
        private Dictionary<String, ITFBUFactory> __FactoryDictionary = new Dictionary<String, ITFBUFactory>();

        /// <summary>
        /// Guards __FactoryDictionary for AddFactory and the lookup in Startup; Dispose sets it to
        /// null.
        /// </summary>
        private object lockObj = new object();

        /// <summary>
        /// 添加固件批量升级工厂
        /// </summary>
        /// <param name="param">固件批量升级工厂</param>
        public void AddFactory(ITFBUFactory param)
        {
            if(param == null)
            {
                log.Error("需要添加固件批量升级工厂不能为空");
                return;
            }
            //名称
            String name = param.Name;
            // The name is the dictionary key, so a factory without one could never be selected by
            // Startup and is refused here.
            if (string.IsNullOrEmpty(name))
            {
                Type type = param.GetType();
                String typeName = type.FullName;
                //无法获取固件批量升级工厂的名称
                log.Error(new StringBuilder("无法获取固件批量升级工厂的名称: ITFBUFactory: ").Append(typeName).ToString());
                return;
            }
            // A name already present is rejected and the factory first registered under it stays;
            // the newcomer is only logged.
            lock (this.lockObj)
            {
                //字典集合中是否存在指定名称的工厂
                if (this.__FactoryDictionary.ContainsKey(name))
                {
                    Type type = param.GetType();
                    String typeName = type.FullName;
                    //已存在
                    log.Error(new StringBuilder("指定名称的固件批量升级工厂已存在: {IFBUFactory: [")
                        .Append(typeName)
                        .Append("], FactoryName: [")
                        .Append(name)
                        .Append("]}").ToString());
                    return;
                }
                else
                {
                    //添加
                    this.__FactoryDictionary.Add(name, param);
                }
            }
        }

        /// <summary>
        /// 开始固件批量升级
        /// </summary>
        /// <param name="param">开始固件批量升级的参数</param>
        public void Startup(JToken param)
        {
            if(param == null)
            {
                log.Error("无法获取开始固件批量升级的参数");
                return;
            }
            //获取固件批量升级工厂
            String factoryName = param.Value<String>("TFBUFactory");
            // The same token both selects the factory and is passed whole to it, so the factory
            // also sees the TFBUFactory field. Example: a param with TFBUFactory "X" is handed to
            // the factory whose Name is "X".
            if (string.IsNullOrEmpty(factoryName))
            {
                log.Error("无法获取开始固件批量升级的参数的固件批量升级工厂名称: StartupParam: " + param.ToString());
                return;
            }
            // Stays null when the name is unknown, which is the only signal the code after the
            // lock uses to stop.
            ITFBUFactory factory = null;
            lock (this.lockObj)
            {
                if (this.__FactoryDictionary.ContainsKey(factoryName))
                {
                    factory = this.__FactoryDictionary[factoryName];
                }
                else
                {
                    log.Error(new StringBuilder("指定名称的固件批量升级工厂不存在: TFBUFactory: ").Append(factoryName).ToString());
                }
            }
            if (factory == null)
            {
                return;
            }
            //开始
            try
            {
                // The factory is started outside the lock, so a long upgrade does not block
                // AddFactory or other Startup calls; its exceptions are logged with the factory's
                // type and not rethrown.
                factory.Startup(param);
            }
            catch (Exception e)
            {
                Type type = factory.GetType();
                String typeName = type.FullName;
                log.Error(e, new StringBuilder("批量升级固件时发生错误: ITFBUFactory: ")
                    .Append(typeName).ToString());
            }
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public void Dispose()
        {
            if(this.__FactoryDictionary != null)
            {
                if(this.__FactoryDictionary.Count > 0)
                {
                    // The dictionary is cleared only after this loop, so it is not modified during
                    // enumeration; each Dispose is wrapped so one failing factory does not stop
                    // the rest.
                    foreach (String factoryName in this.__FactoryDictionary.Keys)
                    {
                        ITFBUFactory factory = this.__FactoryDictionary[factoryName];
                        try
                        {
                            //销毁工厂
                            factory.Dispose();
                        }
                        catch (Exception e)
                        {
                            Type type = factory.GetType();
                            String typeName = type.FullName;
                            log.Error(e, new StringBuilder("销毁固件批量升级工厂时发生错误: ITFBUFactory: ")
                                .Append(typeName).ToString());
                        }
                    }
                    //清空集合
                    this.__FactoryDictionary.Clear();
                }
                // Both references are nulled only inside the null check, so a second Dispose finds
                // a null dictionary and does nothing.
                this.__FactoryDictionary = null;
                this.lockObj = null;
            }
        }
    }
}
