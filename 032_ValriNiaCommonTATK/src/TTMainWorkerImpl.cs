/*
 * Holds the state of a task's main work: a lock taken by checks and cancellation, an integer
 * status the timer compares with TaskStatusEnum.Stop, an AutoResetEvent for waiting on the task,
 * the OnCancel veto and a result slot. It also keeps named shared resources as stacks, where each
 * name maps to a list and the latest object added is the one returned. Removing a name or
 * disposing the worker releases each object according to its kind. Dispose signals the event so
 * waiters wake, releases all resources and drops the lock, after which the resource methods do
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using NLog;

namespace ValriNia.Common.TATK
{
    /// <summary>
    /// 主要任务的工作实现。
    /// </summary>
    public class TTMainWorkerImpl : ITTMainWorker
    {
        //日志实例
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Held by the timer's check thread through Monitor.TryEnter and by Shutdown and Cancel;
        /// while the task's own work holds it, periodic checks are skipped.
        /// </summary>
        private object __TaskLock = new object();
        private int __Status = 0;
        /// <summary>
        /// Not created here; whoever sets it can wait on it, and Dispose sets it once before
        /// closing it.
        /// </summary>
        private AutoResetEvent __ARE = null;
        private Func<object, bool> __OnCancel = null;
        private object __TaskResult = null;

        #region ITTMainWorker 成员

        /// <summary>
        /// 任务锁对象。
        /// </summary>
        public object TaskLock
        {
            get { return __TaskLock; }
            set { __TaskLock = value; }
        }

        /// <summary>
        /// 任务的当前状态。
        /// </summary>
        public int Status
        {
            get { return __Status; }
            set { __Status = value; }
        }

        /// <summary>
        /// 任务同步对象。
        /// </summary>
        public AutoResetEvent ARE
        {
            get { return __ARE; }
            set { __ARE = value; }
        }

        /// <summary>
        /// 任务取消的回调方法。
        /// </summary>
        public Func<object, bool> OnCancel
        {
            get { return __OnCancel; }
            set { __OnCancel = value; }
        }

        /// <summary>
        /// 返回任务的执行结果。
        /// </summary>
        public object TaskResult
        {
            get { return __TaskResult; }
            set { __TaskResult = value; }
        }

        /// <summary>
        /// 任务共享资源字典。
        /// </summary>
        private Dictionary<string, object> ResourceList = new Dictionary<string, object>();

        /// <summary>
        /// 添加任务共享资源。
        /// </summary>
        /// <param name="name">名称。</param>
        /// <param name="param">资源对象。</param>
        public void AddResource(string name, object param)
        {
            // After Dispose the dictionary is null, so adding is silently ignored.
            if (ResourceList != null)
            {
                string key = name;
                // A null or empty name is stored under "__DEFAULT". GetResource and RemoveResource
                // do no such mapping, so that key must be passed to reach these entries.
                if (key == null || key.Length < 1)
                {
                    key = "__DEFAULT";
                }

                List<object> list = null;
                if (ResourceList.ContainsKey(key))
                {
                    // Each dictionary value is a List<object>, so a repeated name stacks the new
                    // object on the existing list rather than replacing it.
                    list = ResourceList[key] as List<object>;
                }
                else
                {
                    list = new List<object>();
                    ResourceList.Add(key, list);
                }
                // The same object may be added twice and is then listed twice.
                list.Add(param);
            }
        }

        /// <summary>
        /// 获得任务共享资源。
        /// </summary>
        /// <param name="name">名称。</param>
        /// <returns>资源对象。</returns>
        public object GetResource(string name)
        {
            object result = null;

            if (ResourceList != null)
            {
                List<object> list = null;
                // A null name makes ContainsKey throw ArgumentNullException.
                if (ResourceList.ContainsKey(name))
                {
                    list = ResourceList[name] as List<object>;
                }
                // Returns the most recently added object: after adding A then B under one name
                // this yields B. An unknown name or an emptied list yields null.
                if (list != null && list.Count > 0)
                {
                    //先获取列表最后一个元素
                    result = list[list.Count - 1];
                }
            }

            return result;
        }

        /// <summary>
        /// 移除任务共享资源。
        /// </summary>
        /// <param name="name">名称。</param>
        public void RemoveResource(string name)
        {
            if (ResourceList != null)
            {
                if (ResourceList.ContainsKey(name))
                {
                    //清空列表里的所有对象
                    List<object> list = ResourceList[name] as List<object>;
                    // Each object under the name goes through DisposeObject, which logs rather
                    // than rethrows failures of CloseUI or Dispose.
                    foreach (object param in list)
                    {
                        //销毁对象
                        DisposeObject(param, name);
                    }
                    // The name stays in the dictionary with an empty list, so GetResource returns
                    // null until a later AddResource reuses it.
                    list.Clear();
                }
            }
        }

        #endregion

        #region IDisposable 成员

        /// <summary>
        /// 清理任务资源。
        /// </summary>
        public void Dispose()
        {
            //任务同步对象取消等待
            if (__ARE != null)
            {
                // Setting the event before closing it wakes a thread waiting on it, so Dispose
                // does not leave that thread blocked.
                __ARE.Set();
                __ARE.Close();
                __ARE = null;
            }

            //清理任务共享资源
            if (ResourceList != null)
            {
                //清空所有共享资源
                foreach (string key in ResourceList.Keys)
                {
                    //清空列表里的所有对象
                    List<object> list = ResourceList[key] as List<object>;
                    foreach (object param in list)
                    {
                        //销毁对象
                        DisposeObject(param, key);
                    }
                    list.Clear();
                }

                //清空任务共享资源
                ResourceList.Clear();
                // With the dictionary null, later AddResource, GetResource and RemoveResource
                // calls do nothing.
                ResourceList = null;
            }

            //清理任务锁对象
            __TaskLock = null;
        }

        /// <summary>
        /// 释放单个对象资源。
        /// </summary>
        /// <param name="resObject">要释放的目标对象。</param>
        /// <param name="name">对象相关的名称。</param>
        private void DisposeObject(object resObject, string name)
        {
            //存在处理界面对象
            if (resObject is IAppUI)
            {
                // IAppUI is checked first, so a UI object that is also a Form or a disposable is
                // closed only through CloseUI.
                IAppUI ui = resObject as IAppUI;
                if (ui != null)
                {
                    try
                    {
                        ui.CloseUI();
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "销毁资源时发生错误: Name: " + name);
                    }
                }
            }
            //界面对象
            else if (resObject is Form)
            {
                // Forms, controls and components are checked before IDisposable, so they are only
                // logged and never disposed here, though they implement IDisposable.
                log.Debug("该资源是窗口，不需要销毁: Name: " + name);
            }
            //可视控件
            else if (resObject is Control)
            {
                log.Debug("该资源是控件，不需要销毁: Name: " + name);
            }
            //用户控件
            else if (resObject is UserControl)
            {
                log.Debug("该资源是用户控件，不需要销毁: Name: " + name);
            }
            //组件
            else if (resObject is IComponent)
            {
                log.Debug("该资源是组件，不需要销毁: Name: " + name);
            }
            //存在释放资源对象
            else if (resObject is IDisposable)
            {
                // Any other disposable object is disposed; a failure is logged and does not stop
                // the remaining resources.
                IDisposable dispoableObj = resObject as IDisposable;
                if (dispoableObj != null)
                {
                    try
                    {
                        dispoableObj.Dispose();
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "销毁资源时发生错误: Name: " + name);
                    }
                }
            }
            //字符串
            else if (resObject is string)
            {
                log.Debug("该资源是字符串，不需要销毁: Name: " + name);
            }
            //Json资源
            else if (resObject is JToken)
            {
                log.Debug("该资源是JSON对象，不需要销毁: Name: " + name);
            }
            //值类型
            else
            {
                // Boxed value types need no release; any other reference type is left alone with a
                // warning.
                Type type = resObject.GetType();
                if (type.IsValueType)
                {
                    log.Debug("该资源是值引用，不需要销毁: Name: " + name);
                }
                else
                {
                    log.Warn("未知资源，无法销毁: Name: " + name);
                }
            }
        }

        #endregion
    }
}
