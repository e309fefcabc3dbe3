/*
 * Stores at most one controller instance behind the cache interface used by the controller bean.
 * Add fills the single slot and throws if it is already filled. Get returns the stored object,
 * Clear empties the slot without releasing the object, and Free leaves it untouched. Dispose
 * releases the stored object, calling its own Dispose if it is IDisposable and otherwise handing
 * it to a releaser found through AppParent.
 */
using Mimevan.Tools.App.Local;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Mimevan.Tools.CSS.Local
{
    /// <summary>
    /// 控制器缓存
    /// </summary>
    internal class BaseAppClassControllerCache : IAppCache, IAppChildren<IAppReptile>
    {
        /// <summary>
        /// 控制器工厂
        /// </summary>
        public IAppReptile AppParent { get; set; }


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
                // The count can only be 0 or 1 because there is a single slot.
                return BeanObject == null ? 0 : 1;
            }
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="param"></param>
        public void Add(object param)
        {
            // A second Add while an object is stored throws, so replacing the instance needs Clear
            // first. Adding null to an empty cache is allowed and leaves Count at 0.
            if (BeanObject != null)
            {
                throw new Exception("单例对象已存在");
            }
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
            // The enumerator captures the object present now, so a later Add or Clear does not
            // affect an enumeration already started.
            return new AppClassControllerCacheEnumerator(BeanObject);
        }

        /// <summary>
        /// 迭代器
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return new AppClassControllerCacheEnumerator(BeanObject);
        }

        //
        //
        // IEnumerator 成员
        //
        //

        /// <summary>
        /// 单例迭代器
        /// </summary>
        internal class AppClassControllerCacheEnumerator : IEnumerator<object>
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
                    // Current gives the stored value only while the cursor is on the single
                    // element; before the first MoveNext and after the end it is null.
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
                // The first call after construction or Reset returns true even when the captured
                // value is null. Any later call moves the cursor past the element and returns
                // false.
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

            public AppClassControllerCacheEnumerator(object param)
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
            // IDisposable takes priority, and the releaser is looked up only for objects that are
            // not disposable, so AppParent must be set in that case. If no releaser is registered
            // either, the reference is simply dropped.
            if (BeanObject != null)
            {
                var dis = BeanObject as IDisposable;
                if (dis != null)
                {
                    dis.Dispose();
                }
                else
                {
                    var free = AppParent.GetObjectByName(typeof(IAppBeanReleaser).FullName) as IAppBeanReleaser;
                    if (free != null)
                    {
                        free.Free(BeanObject);
                    }
                }
                BeanObject = null;
            }
        }
    }
}
