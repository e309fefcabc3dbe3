/*
 * Carries named IDisposable resources and a set of listeners keyed by ID, and runs the listeners
 * when Emit is called. The message owns both sets: removing, replacing or clearing an entry
 * disposes it, and Dispose disposes all of them. Emit calls OnTrigger on each enabled listener,
 * then disposes and drops the listeners marked DisposeOnTriggered. It then either disposes the
 * whole message or clears listeners and resources, as the three OnEmited flags say. One lock
 * object guards both dictionaries, and failures in listeners or Dispose calls are logged while the
 * loop continues.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace TorvoLin
{
     /// <summary>
     /// 消息
     /// </summary>
     public class TMessageImpl : ITMessage, IDisposable
     {
          private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

          /// <summary>
          /// 消息ID
          /// </summary>
          public string Id { get => __Id; set => __Id = value; }

          /// <summary>
          /// 消息名称
          /// </summary>
          public string Name { get => __Id; set => __Id = value; }

          /// <summary>
          /// 在事件被触发后销毁消息
          /// </summary>
          public bool DisposeOnEmited { get => __DisposeOnEmited; set => __DisposeOnEmited = value; }

          /// <summary>
          /// 在事件被触发后清空资源列表
          /// </summary>
          public bool ClearResourceOnEmited { get => __ClearResourceOnEmited; set => __ClearResourceOnEmited = value; }

          /// <summary>
          /// 在事件被触发后清空监听器列表
          /// </summary>
          public bool ClearListenerOnEmited { get => __ClearListenerOnEmited; set => __ClearListenerOnEmited = value; }

          /// <summary>
          /// 锁对象
          /// </summary>
          private object lockObj = new object();

          /// <summary>
          /// 消息ID
          /// </summary>
          private String __Id = null;

          /// <summary>
          /// 在事件被触发后销毁消息
          /// </summary>
          private Boolean __DisposeOnEmited = false;

          /// <summary>
          /// 在事件被触发后清空资源列表
          /// </summary>
          private Boolean __ClearResourceOnEmited = false;

          /// <summary>
          /// 在事件触发后清空监听器列表
          /// </summary>
          private Boolean __ClearListenerOnEmited = false;

          /// <summary>
          /// 名称 =&gt; 资源
          /// </summary>
          private Dictionary<String, IDisposable> __ResourceNameDictionary = new Dictionary<string, IDisposable>();

          /// <summary>
          /// ID =&gt; 监听器
          /// </summary>
          private Dictionary<String, ITMessageListener> __ListenerIdDictionary = new Dictionary<string, ITMessageListener>();

          /// <summary>
          /// 添加资源
          /// </summary>
          /// <typeparam name="T">需要添加的资源类型</typeparam>
          /// <param name="name">需要添加的资源的名称, 名称不允许为空, 指定名称不允许已存在</param>
          /// <param name="res">需要添加的资源</param>
          public void AddResource<T>(string name, T res) where T : IDisposable
          {
               /* 参数验证 */
               if (String.IsNullOrEmpty(name))
               {
                    // Names compare case-sensitively under the default string comparer, so "Img"
                    // and "img" are two separate resources.
                    log.Error("资源名称不允许为空");
                    return;
               }

               // When the name is new, a null res is stored too; the disposal paths skip null
               // entries.
               lock (lockObj)
               {
                    /* 指定名称已存在时 */
                    if (__ResourceNameDictionary.ContainsKey(name))
                    {
                         /* 获取类型信息 */
                         Type type = res.GetType();
                         String typeName = type.FullName;

                         /* 构造异常信息 */
                         StringBuilder builder = new StringBuilder("消息中已包含指定名称的资源: {Name: [");
                         builder.Append(name);
                         builder.Append("], MessageResource: [");
                         builder.Append(typeName);
                         builder.Append("]}");

                         // On a duplicate name the existing resource is kept, and the new one is
                         // neither stored nor disposed, so it stays with the caller.
                         log.Error(builder.ToString());
                         return;
                    }

                    /* 添加资源 */
                    __ResourceNameDictionary.Add(name, res);

               }/* lock 结束 */

          }

          /// <summary>
          /// 添加资源
          /// </summary>
          /// <typeparam name="T">需要添加的资源类型</typeparam>
          /// <param name="name">需要添加的资源的名称, 名称不允许为空, 指定名称不允许已存在</param>
          /// <param name="res">需要添加的资源</param>
          public void AddResource<T>(string name, ITMessageResource<T> res)
          {
               /* 参数验证 */
               if (String.IsNullOrEmpty(name))
               {
                    log.Error("资源名称不允许为空");
                    return;
               }

               // Wrapped resources go into the same dictionary as plain ones and share its names,
               // so a name used by either overload blocks the other. GetResource later unwraps
               // these through Tag.
               lock (lockObj)
               {
                    /* 指定名称已存在时 */
                    if (__ResourceNameDictionary.ContainsKey(name))
                    {
                         /* 获取类型信息 */
                         Type type = res.GetType();
                         String typeName = type.FullName;

                         /* 构造异常信息 */
                         StringBuilder builder = new StringBuilder("消息中已包含指定名称的资源: {Name: [");
                         builder.Append(name);
                         builder.Append("], MessageResource: [");
                         builder.Append(typeName);
                         builder.Append("]}");

                         log.Error(builder.ToString());
                         return;
                    }

                    /* 添加资源 */
                    __ResourceNameDictionary.Add(name, res);

               }/* lock 结束 */

          }

          /// <summary>
          /// 修改资源
          /// </summary>
          /// <typeparam name="T">需要修改的资源类型</typeparam>
          /// <param name="name">需要修改的资源的名称, 名称不允许为空, 指定名称的资源必须存在</param>
          /// <param name="res">需要修改的资源</param>
          public void UpdateResource<T>(string name, T res) where T : IDisposable
          {
               /* 参数验证 */
               if (String.IsNullOrEmpty(name))
               {
                    // An empty name is only logged: nothing is disposed or stored, and res stays
                    // with the caller.
                    log.Error("需要修改的资源名称不允许为空");
                    return;
               }

               // The name need not exist. An absent name skips the disposal and the resource is
               // simply added, so this also works as an insert.
               lock (lockObj)
               {
                    /* 修改资源 */
                    if (__ResourceNameDictionary.ContainsKey(name))
                    {
                         /* 销毁当前资源 */
                         IDisposable currentRes = __ResourceNameDictionary[name];
                         if (currentRes != null)
                         {
                              try
                              {
                                   // The old resource is disposed before the new one is stored. If
                                   // its Dispose throws, the error is logged and the replacement
                                   // still goes ahead.
                                   currentRes.Dispose();
                              }
                              catch (Exception ex)
                              {
                                   Type type = currentRes.GetType();
                                   String typeName = type.FullName;

                                   StringBuilder builder = new StringBuilder("销毁信息资源时发生错误: {Name :[");
                                   builder.Append(name);
                                   builder.Append("], MessageResource: [");
                                   builder.Append(typeName);
                                   builder.Append("]}");

                                   log.Error(ex, builder.ToString());
                              }
                         }

                         /* 移除资源 */
                         __ResourceNameDictionary.Remove(name);
                    }

                    /* 添加资源 */
                    __ResourceNameDictionary.Add(name, res);

               }/* lock 结束 */

          }

          /// <summary>
          /// 修改资源
          /// </summary>
          /// <typeparam name="T">需要修改的资源类型</typeparam>
          /// <param name="name">需要修改的资源的名称, 名称不允许为空, 指定名称的资源必须存在</param>
          /// <param name="res">需要修改的资源</param>
          public void UpdateResource<T>(string name, ITMessageResource<T> res)
          {
               /* 参数验证 */
               if (String.IsNullOrEmpty(name))
               {
                    log.Error("需要修改的资源名称不允许为空");
                    return;
               }

               // This takes the same replace-or-insert steps as the IDisposable overload, storing
               // the wrapper itself so GetResource can unwrap its Tag.
               lock (lockObj)
               {
                    /* 修改资源 */
                    if (__ResourceNameDictionary.ContainsKey(name))
                    {
                         /* 销毁当前资源 */
                         IDisposable currentRes = __ResourceNameDictionary[name];
                         if (currentRes != null)
                         {
                              try
                              {
                                   // The wrapper being replaced is disposed through its
                                   // IDisposable side, the same as a plain resource.
                                   currentRes.Dispose();
                              }
                              catch (Exception ex)
                              {
                                   Type type = currentRes.GetType();
                                   String typeName = type.FullName;

                                   StringBuilder builder = new StringBuilder("销毁信息资源时发生错误: {Name :[");
                                   builder.Append(name);
                                   builder.Append("], MessageResource: [");
                                   builder.Append(typeName);
                                   builder.Append("]}");

                                   log.Error(ex, builder.ToString());
                              }
                         }

                         /* 移除资源 */
                         __ResourceNameDictionary.Remove(name);
                    }

                    /* 添加资源 */
                    __ResourceNameDictionary.Add(name, res);

               }/* lock 结束 */

          }

          /// <summary>
          /// 移除资源
          /// </summary>
          /// <param name="param">需要移除的资源的名称, 名称不允许为空</param>
          public void RemoveResource(string param)
          {
               /* 参数验证 */
               if (String.IsNullOrEmpty(param))
               {
                    log.Error("需要移除的资源的名称不允许为空");
                    return;
               }

               // An unknown name is ignored without a log entry. A known one is disposed and
               // removed, even when its Dispose throws.
               lock (lockObj)
               {
                    /* 移除资源 */
                    if (__ResourceNameDictionary.ContainsKey(param))
                    {
                         /* 销毁指定资源 */
                         IDisposable res = __ResourceNameDictionary[param];
                         if (res != null)
                         {
                              try
                              {
                                   // Dispose runs while the lock is held; a resource whose Dispose
                                   // calls back into this message on the same thread re-enters the
                                   // lock instead of blocking.
                                   res.Dispose();
                              }
                              catch (Exception ex)
                              {
                                   Type type = res.GetType();
                                   String typeName = type.FullName;

                                   StringBuilder builder = new StringBuilder("销毁信息资源时发生错误: {Name :[");
                                   builder.Append(param);
                                   builder.Append("], MessageResource: [");
                                   builder.Append(typeName);
                                   builder.Append("]}");

                                   log.Error(ex, builder.ToString());
                              }
                         }

                         /* 移除资源 */
                         __ResourceNameDictionary.Remove(param);
                    }

               }/* lock 结束 */
          }

          /// <summary>
          /// 清空资源列表
          /// </summary>
          public void ClearResourceList()
          {
               // Emit calls this while it already holds lockObj; the lock is re-entrant for the
               // same thread, so the nested lock does not block.
               lock (lockObj)
               {
                    if (__ResourceNameDictionary != null)
                    {
                         if (__ResourceNameDictionary.Count > 0)
                         {
                              foreach (string name in __ResourceNameDictionary.Keys)
                              {
                                   /* 销毁资源 */
                                   IDisposable res = __ResourceNameDictionary[name];
                                   if (res != null)
                                   {
                                        try
                                        {
                                             // Disposal failures are logged for each entry and do
                                             // not stop the loop; every entry is then removed by
                                             // the Clear below.
                                             res.Dispose();
                                        }
                                        catch (Exception ex)
                                        {
                                             Type type = res.GetType();
                                             String typeName = type.FullName;

                                             StringBuilder builder = new StringBuilder("销毁信息资源时发生错误: {Name :[");
                                             builder.Append(name);
                                             builder.Append("], MessageResource: [");
                                             builder.Append(typeName);
                                             builder.Append("]}");

                                             log.Error(ex, builder.ToString());
                                        }
                                   }
                              }/* for 资源名称 结束 */

                              /* 清空资源列表 */
                              __ResourceNameDictionary.Clear();
                         }
                    }
               }

          }

          /// <summary>
          /// 获取资源
          /// </summary>
          /// <typeparam name="T">需要获取的资源类型</typeparam>
          /// <param name="param">需要获取的资源的名称, 名称不允许为空, 指定类型必须正确</param>
          /// <returns>指定名称的资源</returns>
          public T GetResource<T>(string param)
          {
               /* 返回值 */
               T res = default(T);

               // param is not checked: a null name makes Dictionary.ContainsKey throw
               // ArgumentNullException, while an unknown name returns default(T) without a log
               // entry.
               lock (lockObj)
               {
                    /* 获取指定消息 */
                    if (__ResourceNameDictionary.ContainsKey(param))
                    {
                         IDisposable result = __ResourceNameDictionary[param];

                         // The wrapper test uses the requested T. A wrapper stored as
                         // ITMessageResource<string> under "title" gives its Tag for
                         // GetResource<string>("title"). GetResource<int>("title") finds no
                         // ITMessageResource<int>, tries to cast the wrapper to int, logs the
                         // failure and returns 0.
                         ITMessageResource<T> messageResource = result as ITMessageResource<T>;
                         if (messageResource == null)
                         {
                              try
                              {
                                   // This is a direct cast of the stored object. A Bitmap stored
                                   // under "img" comes back for GetResource<Image>("img"), while
                                   // GetResource<string>("img") throws InvalidCastException, which
                                   // is logged, and default(T) is returned.
                                   res = (T)result;
                              }
                              catch (Exception ex)
                              {
                                   Type FromType = result.GetType();
                                   String FromName = FromType.FullName;
                                   Type ToType = typeof(T);
                                   String ToName = ToType.FullName;

                                   log.Error(ex, "强制类型转换失败: {0} => {1}", FromName, ToName);
                              }
                         }
                         else
                         {
                              try
                              {
                                   // Tag is read inside the try, so an exception from the
                                   // wrapper's getter is logged as a cast failure and default(T)
                                   // is returned.
                                   res = messageResource.Tag;
                              }
                              catch (Exception ex)
                              {
                                   Type FromType = result.GetType();
                                   String FromName = FromType.FullName;
                                   Type ToType = typeof(T);
                                   String ToName = ToType.FullName;

                                   log.Error(ex, "强制类型转换失败: {0} => {1}", FromName, ToName);
                              }
                         }
                    }

               }/* lock 结束 */

               // default(T) is null for reference types and zero for value types, so a stored
               // value equal to it cannot be told apart from a miss.
               return res;
          }

          /// <summary>
          /// 添加监听器
          /// </summary>
          /// <param name="param">需要添加的监听器, 指定ID的监听器不允许已存在</param>
          /// <returns>监听器ID</returns>
          public string AddListener(ITMessageListener param)
          {
               /* 返回值 */
               String id = null;

               /* 参数验证 */
               if (param == null)
               {
                    // A null listener returns null, the only case where no ID comes back.
                    log.Error("需要添加的消息监听器不允许为空");
                    return id;
               }

               // The ID is assigned and checked under the lock, so two threads adding listeners
               // cannot register the same ID twice.
               lock (lockObj)
               {
                    /* 获取/设置ID */
                    id = param.Id;
                    // A listener without an Id gets a new 36-character GUID string, written back
                    // to the listener so the caller can later pass it to RemoveListener.
                    if (String.IsNullOrEmpty(id))
                    {
                         id = Guid.NewGuid().ToString();
                         param.Id = id;
                    }

                    /* 指定ID的监听器已存在时 */
                    if (__ListenerIdDictionary.ContainsKey(id))
                    {
                         Type type = param.GetType();
                         String typeName = type.FullName;

                         StringBuilder builder = new StringBuilder("指定ID的消息监听器已存在: {ID: [");
                         builder.Append(id);
                         builder.Append("], ListenerType: [");
                         builder.Append(typeName);
                         builder.Append("]}");

                         log.Error(builder.ToString());
                         // On a duplicate the listener is not added, yet the ID returned is that
                         // of the listener already registered, so a non-null result does not prove
                         // the add succeeded.
                         return id;
                    }

                    /* 添加监听器 */
                    __ListenerIdDictionary.Add(id, param);

               }/* lock 结束 */

               return id;
          }

          /// <summary>
          /// 移除监听器
          /// </summary>
          /// <param name="param">需要移除的消息监听器ID, 监听器ID不允许为空</param>
          public void RemoveListener(string param)
          {
               /* 参数验证 */
               if (String.IsNullOrEmpty(param))
               {
                    log.Error("需要移除的消息监听器的ID不允许为空");
                    return;
               }

               // A known listener is disposed and then removed, even if its Dispose throws; an
               // unknown ID is ignored.
               lock (lockObj)
               {
                    /* 移除指定ID的监听器 */
                    if (__ListenerIdDictionary.ContainsKey(param))
                    {
                         /* 销毁监听器 */
                         ITMessageListener listener = __ListenerIdDictionary[param];
                         if (listener != null)
                         {
                              try
                              {
                                   // The listener is disposed before it leaves the dictionary,
                                   // while the lock is still held.
                                   listener.Dispose();
                              }
                              catch (Exception ex)
                              {
                                   Type type = listener.GetType();
                                   String typeName = type.FullName;

                                   StringBuilder builder = new StringBuilder("销毁消息监听器时发生错误: {ID: [");
                                   builder.Append(listener.Id);
                                   builder.Append("], ListenerType: [");
                                   builder.Append(typeName);
                                   builder.Append("]}");

                                   log.Error(ex, builder.ToString());
                              }
                         }

                         /* 移除监听器 */
                         __ListenerIdDictionary.Remove(param);

                    }
               }
          }

          /// <summary>
          /// 触发事件
          /// </summary>
          public void Emit()
          {
               // The lock statement keeps the object it locked on at entry. When DisposeOnEmited
               // makes Emit call Dispose below, lockObj becomes null inside this block, but the
               // release still uses the captured object, so Emit exits normally.
               lock (lockObj)
               {
                    /* 触发监听器 */
                    if (__ListenerIdDictionary != null && __ListenerIdDictionary.Count > 0)
                    {
                         // Collects the IDs of listeners disposed in this pass, for removal after
                         // the loop.
                         List<String> triggeredListenerIdList = new List<String>();

                         // Listeners run in Dictionary enumeration order, which the Dictionary
                         // type does not guarantee to be insertion order.
                         foreach (String id in new List<String>(__ListenerIdDictionary.Keys))
                         {
                              /* 触发器无效时, 跳过 */
                              ITMessageListener listener;
                              // TryGetValue is used instead of the indexer because an earlier
                              // listener may have removed this ID during its OnTrigger.
                              if (!__ListenerIdDictionary.TryGetValue(id, out listener)) continue;
                              if (listener == null) continue;
                              // A disabled listener is skipped entirely: it is not called, and
                              // even with DisposeOnTriggered it is not disposed or removed.
                              if (!listener.Enable) continue;

                              /* 触发监听器 */
                              try
                              {
                                   // Listeners are called while the lock is held. The loop walks a
                                   // copy of the IDs, so a listener may call AddListener or
                                   // RemoveListener on this message.
                                   listener.OnTrigger(this);
                              }
                              catch (Exception ex)
                              {
                                   // An exception from OnTrigger is logged with the listener's
                                   // type, and the loop moves on to the next listener.
                                   Type type = listener.GetType();
                                   String typeName = type.FullName;
                                   log.Error(ex, "消息触发器触发事件调用错误: MessageListenerType: " + typeName);
                              }

                              /* 监听器被触发后, 需要被移除时 */
                              if (listener.DisposeOnTriggered)
                              {
                                   /* 销毁监听器 */
                                   try
                                   {
                                        // This runs whether or not OnTrigger threw, so a listener
                                        // marked DisposeOnTriggered is disposed and dropped after
                                        // a single call, successful or not.
                                        listener.Dispose();
                                   }
                                   catch (Exception ex)
                                   {
                                        Type type = listener.GetType();
                                        String typeName = type.FullName;
                                        log.Error(ex, "销毁消息监听器时发生错误: MessageListenerType: " + typeName);
                                   }

                                   // Only IDs of listeners with DisposeOnTriggered set are
                                   // collected. With three enabled listeners and one of them
                                   // marked, all three run and only the marked one is removed.
                                   triggeredListenerIdList.Add(id);
                              }

                         }/* for 监听器ID 结束 */

                         /* 移除被销毁的监听器 */
                         if (triggeredListenerIdList.Count > 0)
                         {
                              foreach (String id in triggeredListenerIdList)
                              {
                                   __ListenerIdDictionary.Remove(id);
                              }
                         }

                    }/* if 监听器Map大于0 结束 */

                    /* 销毁消息 */
                    if (__DisposeOnEmited)
                    {
                         /* 销毁消息 */
                         Dispose();
                    }
                    else
                    {
                         /* 清空事件列表 */
                         if (__ClearListenerOnEmited)
                         {
                              // DisposeOnEmited takes precedence: when it is set, the two clear
                              // flags are not consulted, though Dispose empties both lists anyway.
                              // With only ClearListenerOnEmited set, every remaining listener is
                              // disposed and removed after each Emit, including those not marked
                              // DisposeOnTriggered.
                              ClearListenerList();
                         }

                         /* 清空资源列表 */
                         if (__ClearResourceOnEmited)
                         {
                              // Resources are cleared only after the listeners have run, so
                              // OnTrigger can still read them with GetResource during this Emit.
                              ClearResourceList();
                         }
                    }/* if 被触发时销毁 结束 */
               }/* lock 结束 */
          }

          /// <summary>
          /// Disposes every listener, then every resource, logging failures, and sets both
          /// dictionaries and lockObj to null. It takes no lock itself, and Emit calls it while
          /// holding lockObj. The message must not be used afterwards: members that lock on lockObj
          /// would be locking on null, which throws ArgumentNullException.
          /// </summary>
          public void Dispose()
          {
               /* 销毁监听器列表 */
               if (__ListenerIdDictionary != null)
               {
                    if (__ListenerIdDictionary.Count > 0)
                    {
                         // Listener disposal failures are logged and the loop continues, so one
                         // failing listener does not stop the resources below from being disposed.
                         foreach (String id in __ListenerIdDictionary.Keys)
                         {
                              ITMessageListener listener = __ListenerIdDictionary[id];
                              if (listener != null)
                              {
                                   try
                                   {
                                        listener.Dispose();
                                   }
                                   catch (Exception ex)
                                   {
                                        Type type = listener.GetType();
                                        String typeName = type.FullName;
                                        log.Error(ex, "销毁消息监听器时发生错误: MessageListenerType: " + typeName);
                                   }
                              }
                         }/* for 监听器 结束 */

                         /* 清空监听器列表 */
                         __ListenerIdDictionary.Clear();

                    }/* 列表元素数量大于0时 结束 */

                    __ListenerIdDictionary = null;

               }/* 监听器列表不为null 结束 */

               /* 销毁资源列表 */
               if (__ResourceNameDictionary != null)
               {
                    if (__ResourceNameDictionary.Count > 0)
                    {
                         foreach (IDisposable res in __ResourceNameDictionary.Values)
                         {
                              if (res == null) continue;
                              try
                              {
                                   // Null resource entries are skipped, as in the other removal
                                   // paths.
                                   res.Dispose();
                              }
                              catch (Exception ex)
                              {
                                   Type type = res.GetType();
                                   String typeName = type.FullName;
                                   log.Error(ex, "销毁消息资源时发生错误: MessageResource: " + typeName);
                              }
                         }/* for 资源名称 结束 */

                         /* 清空资源列表 */
                         __ResourceNameDictionary.Clear();
                    }

                    __ResourceNameDictionary = null;
               }

               /* 销毁锁 */
               lockObj = null;
          }

          /// <summary>
          /// 清空监听器列表
          /// </summary>
          private void ClearListenerList()
          {
               // This method is private and takes no lock because its only caller, Emit, already
               // holds lockObj. Unlike Dispose it keeps the dictionary, so listeners can be added
               // again after an Emit that cleared them.
               if (__ListenerIdDictionary == null)
               {
                    return;
               }

               if (__ListenerIdDictionary.Count < 1)
               {
                    return;
               }

               /* 销毁监听器 */
               foreach (String id in __ListenerIdDictionary.Keys)
               {
                    ITMessageListener listener = __ListenerIdDictionary[id];
                    if (listener != null)
                    {
                         try
                         {
                              // Each non-null listener is disposed, with failures logged, and the
                              // Clear below then removes every entry.
                              listener.Dispose();
                         }
                         catch (Exception ex)
                         {
                              Type type = listener.GetType();
                              String typeName = type.FullName;
                              log.Error(ex, "销毁消息监听器时发生错误: MessageListenerType: " + typeName);
                         }
                    }
               }/* for 监听器 结束 */

               /* 清空监听器列表 */
               __ListenerIdDictionary.Clear();

          }

     }

}
