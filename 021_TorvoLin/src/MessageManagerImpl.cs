/*
 * Keeps a registry of messages keyed by string id and routes each resource, listener, emit and
 * removal call to the registered message with that id. All reads and writes of the dictionary, and
 * each call into a message, happen inside one lock, so concurrent callers are serialized. Bad
 * arguments and unknown ids are logged through NLog rather than thrown, and the method then does
 * nothing or returns null. After Dispose the dictionary is null, so every later call is ignored.
 */
using Mimevan.Tools.Config.Local;
using NLog;
using System;
using System.Collections.Generic;

namespace TorvoLin {


    [AppConfig(Name = "MessageManager", Type = typeof(TorvoLin.ITMessageManager))]
    public class MessageManagerImpl : ITMessageManager {

        /// <summary>
        /// Returns the id under which the message is stored. A message with a null or empty Id gets
        /// a new Guid string written back into its Id before it is stored. A duplicate id only logs
        /// a warning: the earlier message stays registered, yet the id is still returned, so the
        /// result does not show which case happened. Null input, or a disposed manager, yields
        /// null.
        /// </summary>
        public string RegisterMessage (ITMessage param) {
            String ret = null;
            if (param == null) {
                log.Error("需要注册的消息不允许为空");
            } else {
                if (this.__MessageIdDictionary != null) {
                    lock (lockObj) {
                        ret = param.Id;
                        if (String.IsNullOrEmpty(ret)) {
                            ret = Guid.NewGuid().ToString();
                            param.Id = ret;
                        }
                        if (this.__MessageIdDictionary.ContainsKey(ret)) {
                            log.Warn("指定的消息已存在: MessageId: " + ret);
                        } else {
                            this.__MessageIdDictionary.Add(ret, param);
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Attaches a disposable object to a registered message under the given name. The checks
        /// run in the order id, name, resource, so only the first problem is logged. What happens
        /// with a name that is already in use is up to the message's own AddResource.
        /// </summary>
        public void AddResource<T>(String messageId, String name, T res) where T : IDisposable {
            if (String.IsNullOrEmpty(messageId)) {
                log.Error("消息ID不允许为空");
            } else if (String.IsNullOrEmpty(name)) {
                log.Error("消息资源名称不允许为空");
            } else if (res == null) {
                log.Error("消息资源不允许为空");
            } else {
                if (this.__MessageIdDictionary != null) {
                    lock (lockObj) {
                        ITMessage message = null;
                        // ContainsKey guards the indexer, which would throw KeyNotFoundException
                        // for an unknown id; the null check below then handles the unregistered
                        // case.
                        if (this.__MessageIdDictionary.ContainsKey(messageId)) {
                            message = this.__MessageIdDictionary[messageId];
                        }
                        if (message == null) {
                            log.Error("消息未注册: MessageId: " + messageId);
                        } else {
                            message.AddResource(name, res);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same flow as the overload above, for resources already wrapped in an
        /// ITMessageResource, such as the managed or unmanaged wrappers, which carry their own
        /// dispose behaviour.
        /// </summary>
        public void AddResource<T>(String messageId, String name, ITMessageResource<T> res) {
            if (String.IsNullOrEmpty(messageId)) {
                log.Error("消息ID不允许为空");
            } else if (String.IsNullOrEmpty(name)) {
                log.Error("消息资源名称不允许为空");
            } else if (res == null) {
                log.Error("消息资源不允许为空");
            } else {
                if (this.__MessageIdDictionary != null) {
                    lock (lockObj) {
                        ITMessage message = null;
                        if (this.__MessageIdDictionary.ContainsKey(messageId)) {
                            message = this.__MessageIdDictionary[messageId];
                        }
                        if (message == null) {
                            log.Error("消息未注册: MessageId: " + messageId);
                        } else {
                            message.AddResource(name, res);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces a named resource on a registered message; validation and lookup match
        /// AddResource exactly, and only the final call differs.
        /// </summary>
        public void UpdateResource<T>(String messageId, String name, T res) where T : IDisposable {
            if (String.IsNullOrEmpty(messageId)) {
                log.Error("消息ID不允许为空");
            } else if (String.IsNullOrEmpty(name)) {
                log.Error("消息资源名称不允许为空");
            } else if (res == null) {
                log.Error("消息资源不允许为空");
            } else {
                if (this.__MessageIdDictionary != null) {
                    lock (lockObj) {
                        ITMessage message = null;
                        if (this.__MessageIdDictionary.ContainsKey(messageId)) {
                            message = this.__MessageIdDictionary[messageId];
                        }
                        if (message == null) {
                            log.Error("消息未注册: MessageId: " + messageId);
                        } else {
                            message.UpdateResource(name, res);
                        }
                    }
                }
            }
        }

        public void UpdateResource<T>(String messageId, String name, ITMessageResource<T> res) {
            if (String.IsNullOrEmpty(messageId)) {
                log.Error("消息ID不允许为空");
            } else if (String.IsNullOrEmpty(name)) {
                log.Error("消息资源名称不允许为空");
            } else if (res == null) {
                log.Error("消息资源不允许为空");
            } else {
                if (this.__MessageIdDictionary != null) {
                    lock (lockObj) {
                        ITMessage message = null;
                        if (this.__MessageIdDictionary.ContainsKey(messageId)) {
                            message = this.__MessageIdDictionary[messageId];
                        }
                        if (message == null) {
                            log.Error("消息未注册: MessageId: " + messageId);
                        } else {
                            message.UpdateResource(name, res);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes a named resource from a registered message; no resource value is needed, so only
        /// the id and the name are checked.
        /// </summary>
        public void RemoveResource (String messageId, String name) {
            if (String.IsNullOrEmpty(messageId)) {
                log.Error("消息ID不允许为空");
            } else if (String.IsNullOrEmpty(name)) {
                log.Error("消息资源名称不允许为空");
            } else {
                if (this.__MessageIdDictionary != null) {
                    lock (lockObj) {
                        ITMessage message = null;
                        if (this.__MessageIdDictionary.ContainsKey(messageId)) {
                            message = this.__MessageIdDictionary[messageId];
                        }
                        if (message == null) {
                            log.Error("消息未注册: MessageId: " + messageId);
                        } else {
                            message.RemoveResource(name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the listener id produced by the message's AddListener. It returns null when an
        /// argument is missing, the message is not registered or the manager is disposed. Keep that
        /// id to pass to RemoveListener later.
        /// </summary>
        public String AddListener (String messageId, ITMessageListener listener) {
            String ret = null;
            if (String.IsNullOrEmpty(messageId)) {
                log.Error("消息ID不允许为空");
            } else if (listener == null) {
                log.Error("消息监听器不允许为空");
            } else {
                if (this.__MessageIdDictionary != null) {
                    lock (lockObj) {
                        ITMessage message = null;
                        if (this.__MessageIdDictionary.ContainsKey(messageId)) {
                            message = this.__MessageIdDictionary[messageId];
                        }
                        if (message == null) {
                            log.Error("消息未注册: MessageId: " + messageId);
                        } else {
                            ret = message.AddListener(listener);
                        }
                    }
                }
            }
            return ret;
        }

        public void RemoveListener (String messageId, String listenerId) {
            if (String.IsNullOrEmpty(messageId)) {
                log.Error("消息ID不允许为空");
            } else if (String.IsNullOrEmpty(listenerId)) {
                log.Error("消息监听器ID不允许为空");
            } else {
                if (this.__MessageIdDictionary != null) {
                    lock (lockObj) {
                        ITMessage message = null;
                        if (this.__MessageIdDictionary.ContainsKey(messageId)) {
                            message = this.__MessageIdDictionary[messageId];
                        }
                        if (message == null) {
                            log.Error("消息未注册: MessageId: " + messageId);
                        } else {
                            message.RemoveListener(listenerId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the message before dropping it from the dictionary, so the message itself
        /// releases its resources and listeners. An unknown id is ignored without logging.
        /// </summary>
        public void RemoveMessage (String param) {
            if (String.IsNullOrEmpty(param)) {
                log.Error("消息ID不允许为空");
            } else {
                if (this.__MessageIdDictionary != null) {
                    lock (lockObj) {
                        if (this.__MessageIdDictionary.ContainsKey(param)) {
                            ITMessage message = this.__MessageIdDictionary[param];
                            if (message != null) {
                                message.Dispose();
                            }
                            this.__MessageIdDictionary.Remove(param);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fires the message while holding the lock, so whatever the message's Emit does finishes
        /// before any other caller can use this manager. When the message reports DisposeOnEmited,
        /// its entry is removed after emitting. Dispose is not called on it here, unlike in
        /// RemoveMessage. An unknown id does nothing.
        /// </summary>
        public void Emit (String param) {
            if (String.IsNullOrEmpty(param)) {
                log.Error("消息ID不允许为空");
            } else if (this.__MessageIdDictionary != null) {
                lock (lockObj) {
                    if (this.__MessageIdDictionary.ContainsKey(param)) {
                        ITMessage message = this.__MessageIdDictionary[param];
                        if (message != null) {
                            message.Emit();
                        }
                        if (message.DisposeOnEmited) {
                            this.__MessageIdDictionary.Remove(param);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disposes every registered message, then clears and drops both the dictionary and the
        /// lock object, which sends every other method into its do-nothing path. A second call
        /// finds the dictionary null and returns at once.
        /// </summary>
        public void Dispose () {
            if (this.__MessageIdDictionary != null) {
                if (this.__MessageIdDictionary.Count > 0) {
                    foreach (String k in this.__MessageIdDictionary.Keys) {
                        ITMessage v = this.__MessageIdDictionary[k];
                        if (v != null) {
                            if (v != null) {
                                v.Dispose();
                            }
                        }
                    }
                    this.__MessageIdDictionary.Clear();
                }
                this.__MessageIdDictionary = null;
                this.lockObj = null;
            }
        }

        /// <summary>
        /// Single monitor shared by all methods; Dispose sets it to null.
        /// </summary>
        private Object lockObj = new Object();

        /// <summary>
        /// Maps message id to message. Entries are added only by RegisterMessage, which never
        /// stores null, and are removed by RemoveMessage, Emit or Dispose.
        /// </summary>
        private Dictionary<String, ITMessage> __MessageIdDictionary = new Dictionary<String, ITMessage>();

        private static Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
