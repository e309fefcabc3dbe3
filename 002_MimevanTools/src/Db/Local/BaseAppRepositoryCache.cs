using Mimevan.Tools.App.Local;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Mimevan.Tools.Db.Local
{
    /// <summary>
    /// 单例缓存
    /// </summary>
    internal class BaseAppRepositoryCache : IAppCache
    {
        /// <summary>
        /// 对象
        /// </summary>
        internal object BeanObject { get; set; }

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
                // Count is derived from the held reference, so a cache holding null reports 0 and
                // accepts a later Add.
                return BeanObject == null ? 0 : 1;
            }
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="param"></param>
        public void Add(object param)
        {
            // Holds at most one object: a second Add while one is stored throws, so callers must
            // Clear first to replace it.
            if (BeanObject != null)
            {
                throw new Exception("单例对象已存在");
            }
            // Adding null leaves Count at 0 and a later Add still succeeds.
            BeanObject = param;
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <returns></returns>
        public object Get()
        {
            return BeanObject;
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
            BeanObject = null;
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
            // The enumerator captures the current reference, so a later Add or Clear does not
            // change an enumeration already started.
            return new AppRepositoryCacheEnumerator(BeanObject);
        }

        /// <summary>
        /// 迭代器
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return new AppRepositoryCacheEnumerator(BeanObject);
        }

        //
        //
        // IEnumerator 成员
        //
        //

        /// <summary>
        /// 单例迭代器
        /// </summary>
        internal class AppRepositoryCacheEnumerator : IEnumerator<object>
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
                // Yields exactly one element when an object is captured, and none otherwise.
                if (curIndex == -1 && __Current != null)
                {
                    curIndex = 0;
                    return true;
                }
                else
                {
                    // Any further call moves past the single element, after which Current returns
                    // null.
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

            public AppRepositoryCacheEnumerator(object param)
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
            if (BeanObject != null)
            {
                // A held repository has its SqlSession detached before the reference is dropped;
                // other object types are only dropped, not disposed.
                var repo = BeanObject as IAppRepository;
                if (repo != null)
                {
                    repo.SqlSession = null;
                }
                BeanObject = null;
            }
        }
    }
}
