/*
 * Holds at most one session object behind the cache interface. Add fills the single slot and
 * throws if it is already filled, Get returns the object, Clear empties the slot without releasing
 * it, and Free leaves it untouched. Enumeration goes through a nested enumerator that captures the
 * value at GetEnumerator time. Dispose disposes the stored object and empties the slot.
 */
using Mimevan.Tools.App.Local;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Mimevan.Tools.CSS.Local
{
    /// <summary>
    /// 会话缓存
    /// </summary>
    internal class BaseServerSessionCache : IAppCache
    {
        private object __BeanObject;
        /// <summary>
        /// 对象
        /// </summary>
        public object BeanObject
        {
            get { return __BeanObject; }
            // The setter skips Add's already-filled check, so assigning through BeanObject
            // replaces any stored object without releasing it.
            set { __BeanObject = value; }
        }

        //
        //
        // IAppCache 成员
        //
        //

        /// <summary>
        /// 存储大小
        /// </summary>
        public int Count
        {
            get
            {
                return __BeanObject == null ? 0 : 1;
            }
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="param"></param>
        public void Add(object param)
        {
            // Example: Add(a) then Add(b) throws and a stays stored; Add(null) on an empty cache
            // leaves Count at 0, so a later Add still succeeds.
            if (__BeanObject != null)
            {
                throw new Exception("单例对象已存在");
            }
            __BeanObject = param;
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <returns></returns>
        public object Get()
        {
            return __BeanObject;
        }

        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="param"></param>
        public void Free(object param)
        {
            //do nothing
        }

        /// <summary>
        /// 清空
        /// </summary>
        public void Clear()
        {
            __BeanObject = null;
        }



        //
        //
        // IEnumerable<object> 成员
        //
        //

        /// <summary>
        /// 迭代器
        /// </summary>
        /// <returns></returns>
        public IEnumerator<object> GetEnumerator()
        {
            // Each call creates a fresh enumerator over the value stored at that moment.
            return new AppSessionCacheEnumerator(__BeanObject);
        }

        /// <summary>
        /// 迭代器
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return new AppSessionCacheEnumerator(__BeanObject);
        }

        //
        //
        // IEnumerator 成员
        //
        //

        /// <summary>
        /// 单例迭代器
        /// </summary>
        internal class AppSessionCacheEnumerator : IEnumerator<object>
        {
            /// <summary>
            /// 单值
            /// </summary>
            private object __Current;
            /// <summary>
            /// 当前位置游标
            /// </summary>
            private int curIndex = -1;

            /// <summary>
            /// 获取迭代器当前元素
            /// </summary>
            public object Current
            {
                get
                {
                    // Gives the value only while the cursor is at 0; a cursor of -1 (before
                    // MoveNext) or 1 (past the end) gives null.
                    if (curIndex == 0) return __Current;
                    else return null;
                }
            }

            /// <summary>
            /// 获取迭代器下一个元素
            /// </summary>
            /// <returns></returns>
            public bool MoveNext()
            {
                // The cursor goes from -1 to 0 on the first call, returning true even for a null
                // value. Any later call sets it to 1 and returns false until Reset puts it back to
                // -1.
                if (curIndex == -1)
                {
                    curIndex = 0;
                    return true;
                }
                else
                {
                    curIndex = 1;
                    return false;
                }
            }

            /// <summary>
            /// 重置
            /// </summary>
            public void Reset()
            {
                curIndex = -1;
            }

            /// <summary>
            /// 释放
            /// </summary>
            public void Dispose()
            {
                __Current = 0;
            }

            public AppSessionCacheEnumerator(object param)
            {
                __Current = param;
            }
        }


        //
        // 释放
        //


        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Disposing requires the stored object to implement IDisposable. The slot is emptied
            // after its Dispose returns, so a second Dispose does nothing.
            if (__BeanObject != null)
            {
                (__BeanObject as IDisposable).Dispose();
                __BeanObject = null;
            }
        }
    }
}
