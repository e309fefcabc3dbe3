/*
 * Name-keyed store for a task's worker objects, which helpers reach by fixed keys such as
 * "ReportWorker" or "TimeoutChecker". Every read and write holds lockObj, so adds, lookups and
 * removals from different threads do not interleave. Lookups are typed: an entry stored under
 * another type counts as absent and is logged. Dispose empties the store under the lock and
 * disposes the taken objects outside it.
 */
using System;
using System.Collections.Generic;
using NLog;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务容器：按唯一名称保存任务的工作者；销毁时销毁其中所有的工作者；
    /// </summary>
    public class TTContainerImpl : ITTContainer, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        private object lockObj = new object();

        private Dictionary<string, ITTObject> __NameDictionary = new Dictionary<string, ITTObject>();

        /// <summary>
        /// 添加对象；同名对象已存在时记录错误并保留原对象；
        /// </summary>
        public void AddObject(ITTObject param)
        {
            if (param == null)
            {
                return;
            }
            lock (lockObj)
            {
                // Keys come from each worker's fixed Name, so a container holds at most one of
                // each kind; a second CancelWorker, for example, is dropped and the first kept.
                if (__NameDictionary.ContainsKey(param.Name))
                {
                    log.Error("任务对象已存在: Name: {0}", param.Name);
                }
                else
                {
                    __NameDictionary.Add(param.Name, param);
                }
            }
        }

        /// <summary>
        /// 获取对象；不存在或类型不符时返回default(T)；
        /// </summary>
        public T GetObject<T>(string param)
        {
            T t = default(T);
            TryGetObject<T>(param, out t);
            return t;
        }

        /// <summary>
        /// 尝试获取对象；
        /// </summary>
        public bool TryGetObject<T>(string name, out T t)
        {
            t = default(T);
            lock (lockObj)
            {
                ITTObject obj = null;
                // Checking for null first returns false instead of letting the dictionary throw on
                // a null key.
                if (name == null || !__NameDictionary.TryGetValue(name, out obj))
                {
                    return false;
                }
                // Example: TryGetObject<ITTReportWorker>("TimeoutChecker") finds a
                // TTTimeoutCheckerImpl, fails this check, logs and returns false with t left as
                // default.
                if (obj is T)
                {
                    t = (T)obj;
                    return true;
                }
                log.Error("任务对象类型不符: Name: {0}, Type: {1}", name, typeof(T).FullName);
                return false;
            }
        }

        /// <summary>
        /// 移除对象；返回被移除的对象，不存在时返回default(T)；
        /// </summary>
        public T RemoveObject<T>(string name)
        {
            T t = default(T);
            lock (lockObj)
            {
                // TryGetObject takes lockObj again; C# lock is re-entrant on the same thread, and
                // holding it across the check and the removal stops another thread changing the
                // entry in between.
                if (TryGetObject<T>(name, out t))
                {
                    // An entry of the wrong type is not removed; the call returns default and the
                    // entry stays.
                    __NameDictionary.Remove(name);
                }
            }
            return t;
        }

        /// <summary>
        /// 销毁容器中剩余的所有对象，单个对象的错误不影响其他对象；
        /// </summary>
        public void Dispose()
        {
            List<ITTObject> objects;
            lock (lockObj)
            {
                // Copying before clearing lets the Dispose calls run without the lock; objects
                // added after the clear stay in the container and are not disposed by this call.
                objects = new List<ITTObject>(__NameDictionary.Values);
                __NameDictionary.Clear();
            }
            foreach (ITTObject obj in objects)
            {
                try
                {
                    obj.Dispose();
                }
                catch (Exception ex)
                {
                    log.Error(ex, "销毁任务对象时发生错误: Name: {0}", obj.Name);
                }
            }
        }
    }
}
