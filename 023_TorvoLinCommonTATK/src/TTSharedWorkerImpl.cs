/*
 * Name-to-object map for values shared within one task, guarded by a private lock. Unlike
 * TTResourceWorkerImpl it stores plain objects and never disposes them. Dispose only empties and
 * drops the dictionary, so ownership of the stored values stays with whoever created them.
 */
using System;
using Mimevan.Tools;
using NLog;
using System.Collections.Generic;
namespace TorvoLin.Common.TATK
{
    public class TTSharedWorkerImpl : ITTSharedWorker, ITTObject, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        private object lockObj = new object();
        private Dictionary<string, object> __NameDictionary = new Dictionary<string, object>();

        public string Name
        {
            get { return "SharedWorker"; }
        }

        /// <summary>
        /// The first value under a name is kept; a later one under the same name is logged and
        /// ignored, and null values are accepted.
        /// </summary>
        public void AddResource(string name, object res)
        {
            lock (lockObj)
            {
                if (__NameDictionary.ContainsKey(name))
                {
                    log.Error("当前字典中已包含指定名称的资源: ResourceName: {0}", name);
                }
                else
                {
                    __NameDictionary.Add(name, res);
                }
            }
        }

        public T GetResource<T>(string name)
        {
            T tres = default(T);
            lock (lockObj)
            {
                if (__NameDictionary.ContainsKey(name))
                {
                    object res = __NameDictionary[name];
                    // A stored null, a missing name and a failed cast all give default(T), and
                    // only the last two are logged; a boxed int read as long fails the unboxing
                    // cast and returns 0.
                    if (res != null)
                    {
                        try
                        {
                            tres = (T)res;
                        }
                        catch (Exception ex)
                        {
                            Type rt = res.GetType();
                            string rn = rt.FullName;
                            Type tt = typeof(T);
                            string tn = tt.FullName;
                            log.Error(ex, "强制类型转化失败: {0} => {1}", rn, tt);
                        }
                    }
                }
                else
                {
                    log.Error("无法获取指定名称的资源: ResourceName: {0}", name);
                }
            }
            return tres;
        }

        public void Dispose()
        {
            if (__NameDictionary != null)
            {
                if (__NameDictionary.Count > 0)
                {
                    __NameDictionary.Clear();
                }
                // lockObj is kept, but with the dictionary null any later add or get throws.
                __NameDictionary = null;
            }
        }
    }
}
