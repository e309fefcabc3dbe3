/*
 * Registry of named disposable resources belonging to one task. Resources are added either
 * directly as IDisposable or wrapped in ITTResource. GetResource unwraps a wrapper's Tag or casts
 * the stored object. Additions and lookups take a private lock. Dispose disposes every stored
 * resource, logging and continuing past failures, then drops the dictionary and the lock.
 */
using System;
using Mimevan.Tools;
using NLog;
using System.Collections.Generic;
namespace TorvoLin.Common.TATK
{
    public class TTResourceWorkerImpl : ITTResourceWorker, ITTObject, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        private object lockObj = new object();
        private Dictionary<string, IDisposable> __NameDictionary = new Dictionary<string, IDisposable>();

        public string Name
        {
            get { return "ResourceWorker"; }
        }

        /// <summary>
        /// The first resource under a name wins; a duplicate is logged, not stored, and not
        /// disposed.
        /// </summary>
        public void AddResource<T>(string name, T res) where T : IDisposable
        {
            lock (lockObj)
            {
                if (__NameDictionary.ContainsKey(name))
                {
                    log.Error("资源已存在: ResourceName: {0}", name);
                }
                else
                {
                    __NameDictionary.Add(name, res);
                }
            }
        }

        /// <summary>
        /// Wrapper overload: the ITTResource itself is stored, so it is the wrapper's Dispose that
        /// runs on teardown.
        /// </summary>
        public void AddResource<T>(string name, ITTResource<T> res)
        {
            lock (lockObj)
            {
                if (__NameDictionary.ContainsKey(name))
                {
                    log.Error("资源已存在: ResourceName: {0}", name);
                }
                else
                {
                    __NameDictionary.Add(name, res);
                }
            }
        }

        /// <summary>
        /// Returns default(T) when the name is missing or conversion fails; failures are logged,
        /// not thrown.
        /// </summary>
        public T GetResource<T>(string name)
        {
            T tres = default(T);
            lock (lockObj)
            {
                if (__NameDictionary.ContainsKey(name))
                {
                    IDisposable res = __NameDictionary[name];
                    // A wrapper for exactly T is unwrapped through Tag; otherwise the stored
                    // object itself is cast, so a TTManagedResourceImpl<string> requested as int
                    // fails the cast and yields 0.
                    ITTResource<T> tts = res as ITTResource<T>;
                    if (tts == null)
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
                            log.Error(ex, "强制类型转换失败: {0} => {1}", rn, tn);
                        }
                    }
                    else
                    {
                        try
                        {
                            tres = tts.Tag;
                        }
                        catch (Exception ex)
                        {
                            Type rt = res.GetType();
                            string rn = rt.FullName;
                            Type tt = typeof(T);
                            string tn = tt.FullName;
                            log.Error(ex, "强制类型转换失败: {0} => {1}", rn, tn);
                        }
                    }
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
                    foreach (IDisposable res in __NameDictionary.Values)
                    {
                        try
                        {
                            // Each resource is disposed inside its own try, so one failure does
                            // not stop the rest.
                            res.Dispose();
                        }
                        catch (Exception ex)
                        {
                            Type rt = res.GetType();
                            string rn = rt.FullName;
                            log.Error(ex, "销毁资源时发生错误: Resource: {0}", rn);
                        }
                    }
                    __NameDictionary.Clear();
                }
                // After this, AddResource and GetResource throw because lockObj is null, and a
                // second Dispose does nothing.
                __NameDictionary = null;
                lockObj = null;
            }
        }
    }
}
