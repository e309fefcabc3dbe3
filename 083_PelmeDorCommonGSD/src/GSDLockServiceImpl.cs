/*
 * Hands out handles to named system mutexes and pools the Mutex objects per name so later requests
 * reuse them. Alloc takes a pooled Mutex for the name or opens a new one, records it in the in-use
 * map under a fresh GUID and wraps name, GUID and Mutex in a handle. Free removes that GUID, puts
 * the Mutex back in the name's queue and clears the handle. Both maps are only touched under one
 * monitor object. Waiting on and releasing the mutex is left to the caller, and Dispose disposes
 * the pooled and in-use Mutex objects.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using System;
using System.Collections.Generic;
using System.Threading;

namespace PelmeDor.Common.GSD
{
    /// <summary>
    /// Registered under the name GSDLockService, which is the name GSDSqlSessionFactoryImpl uses to
    /// request it.
    /// </summary>
    [AppConfig( Name = "GSDLockService", Type = typeof( IGSDLockService ) )]
    public class GSDLockServiceImpl : IGSDLockService, IDisposable
    {

        /// <summary>
        /// 空闲锁列表
        /// </summary>
        private Dictionary<string, Queue<Mutex>> FreeLockList;
        /// <summary>
        /// 使用中的锁列表
        /// </summary>
        private Dictionary<string, Dictionary<string, Mutex>> UsedLockList;


        /// <summary>
        /// 锁
        /// </summary>
        private object lockObj = new object();

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Disposes the pooled Mutex objects, then the in-use ones, and sets both maps to null, all
        /// under the monitor. Nulling lockObj at the end makes a second Dispose return at once
        /// through the null check. Errors from in-use Mutex objects are logged and skipped, so one
        /// failure does not stop the rest.
        /// </summary>
        public void Dispose()
        {
            if( lockObj != null )
            {
                lock( lockObj )
                {
                    if( FreeLockList != null )
                    {
                        if( FreeLockList.Count > 0 )
                        {
                            foreach( string key in FreeLockList.Keys )
                            {
                                Queue<Mutex> mutexQueue = FreeLockList[ key ];
                                if( mutexQueue != null )
                                {
                                    if( mutexQueue.Count > 0 )
                                    {
                                        foreach( Mutex mutex in mutexQueue )
                                        {
                                            mutex.Dispose();
                                        }
                                        mutexQueue.Clear();
                                    }
                                }
                            }
                            FreeLockList.Clear();
                        }
                        FreeLockList = null;
                    }
                    if( UsedLockList != null )
                    {
                        if( UsedLockList.Count > 0 )
                        {
                            foreach( string key in UsedLockList.Keys )
                            {
                                Dictionary<string, Mutex> mutexDictionary = UsedLockList[ key ];
                                if( mutexDictionary != null )
                                {
                                    if( mutexDictionary.Count > 0 )
                                    {
                                        foreach( string key2 in mutexDictionary.Keys )
                                        {
                                            Mutex mutex = mutexDictionary[ key2 ];
                                            if( mutex != null )
                                            {
                                                try
                                                {
                                                    mutex.Dispose();
                                                }
                                                catch( Exception ex )
                                                {
                                                    log.Error( ex, "强制释放锁时发生错误" );
                                                }
                                            }
                                        }
                                        mutexDictionary.Clear();
                                    }
                                }
                            }
                            UsedLockList.Clear();
                        }
                        UsedLockList = null;
                    }
                }
                lockObj = null;
            }
        }

        /// <summary>
        /// Returns a handle for the mutex named param without acquiring it; the caller waits on
        /// handle.Mutex and must hand the handle back to Free. Mutex(false, name) opens a named
        /// system mutex, so every Mutex object made for one name guards the same lock. Example: two
        /// Alloc calls for "A" with an empty pool create two Mutex objects and two in-use entries
        /// under different GUIDs; after both are freed the queue for "A" holds two objects, and the
        /// next two Alloc calls create none.
        /// </summary>
        public IGSDLock Alloc(string param)
        {
            IGSDLock gsdLock = null;
            lock( lockObj )
            {
                // 分配互斥体
                Queue<Mutex> mutexQueue = null;
                // First use of a name creates its queue, which then stays in the map for later
                // Free calls.
                if( FreeLockList.ContainsKey( param ) )
                {
                    mutexQueue = FreeLockList[ param ];
                }
                else
                {
                    mutexQueue = new Queue<Mutex>();
                    FreeLockList.Add( param, mutexQueue );
                }
                Mutex mutex = null;
                if( mutexQueue.Count > 0 )
                {
                    mutex = mutexQueue.Dequeue();
                }
                else
                {
                    // initiallyOwned is false, so creating the object does not take the lock;
                    // ownership starts only when the caller waits on it.
                    mutex = new Mutex( false, param );
                }

                // 登记互斥体
                Dictionary<string, Mutex> mutexDictionary = null;
                if( UsedLockList.ContainsKey( param ) )
                {
                    mutexDictionary = UsedLockList[ param ];
                }
                else
                {
                    mutexDictionary = new Dictionary<string, Mutex>();
                    UsedLockList.Add( param, mutexDictionary );
                }
                // A new GUID per call keeps in-use entries distinct even when the same Mutex
                // object is handed out again after a Free.
                string id = Guid.NewGuid().ToString();
                mutexDictionary.Add( id, mutex );

                gsdLock = GSDLockImpl.Pack( param, id, mutex );
            }
            return gsdLock;
        }

        /// <summary>
        /// Undoes Alloc for one handle: its GUID entry is removed if present, its Mutex is queued
        /// for reuse and the handle is cleared. The Mutex is neither released nor disposed here, so
        /// the caller must call ReleaseMutex first. A handle whose GUID is not found still has its
        /// Mutex added to the pool.
        /// </summary>
        public void Free(IGSDLock param)
        {
            lock( lockObj )
            {
                Dictionary<string, Mutex> mutexDictionary = null;
                if( UsedLockList.ContainsKey( param.Name ) )
                {
                    mutexDictionary = UsedLockList[ param.Name ];
                }
                else
                {
                    mutexDictionary = new Dictionary<string, Mutex>();
                    UsedLockList.Add( param.Name, mutexDictionary );
                }
                if( mutexDictionary.ContainsKey( param.Id ) )
                {
                    mutexDictionary.Remove( param.Id );
                }

                Queue<Mutex> mutexQueue = null;
                if( FreeLockList.ContainsKey( param.Name ) )
                {
                    mutexQueue = FreeLockList[ param.Name ];
                }
                else
                {
                    mutexQueue = new Queue<Mutex>();
                    FreeLockList.Add( param.Name, mutexQueue );
                }
                // Reads param.Mutex before the Dispose below, which sets it to null; swapping the
                // two lines would queue null.
                mutexQueue.Enqueue( param.Mutex );

                (param as IDisposable).Dispose();
            }
        }

        public GSDLockServiceImpl()
        {
            FreeLockList = new Dictionary<string, Queue<Mutex>>();
            UsedLockList = new Dictionary<string, Dictionary<string, Mutex>>();
        }

        /// <summary>
        /// Carries name, GUID and Mutex from Alloc to Free; instances come only from Pack, since
        /// the constructor is private.
        /// </summary>
        private class GSDLockImpl : IGSDLock, IDisposable
        {

            private string __Name;
            private string __Id;
            private Mutex __Mutex;


            public string Name
            {
                get => this.__Name;
                set
                {
                    this.__Name = value;
                }
            }

            public string Id
            {
                get => this.__Id;
                set
                {
                    this.__Id = value;
                }
            }

            public Mutex Mutex
            {
                get => this.__Mutex;
                set
                {
                    this.__Mutex = value;
                }
            }

            /// <summary>
            /// Drops the references only; the Mutex is left undisposed because Free has already put
            /// it back in the pool.
            /// </summary>
            public void Dispose()
            {
                this.__Name = null;
                this.__Id = null;
                this.__Mutex = null;
            }

            private GSDLockImpl(string name, string id, Mutex mutex)
            {
                this.__Name = name;
                this.__Id = id;
                this.__Mutex = mutex;
            }

            public static IGSDLock Pack(string name, string id, Mutex mutex)
            {
                return new GSDLockImpl( name, id, mutex );
            }

        }
    }
}
