/*
 * A single-slot cache for one UI bean object. Add fills the slot and refuses a second object, Get
 * returns what it holds, and Clear and Dispose empty it. Enumeration yields the held object once,
 * or nothing when the slot is empty.
 */
using Mimevan.Tools.App.Local;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Mimevan.Tools.UI.Local
{
    /// <summary>
    /// 
    /// Create 2022-06-16
    /// Update 2022-06-16
    /// </summary>
    internal class BaseAppUICache : IAppCache
    {
        /// <summary>
        /// BeanObject
        /// Create 2022-06-16
        /// Update 2022-06-16
        /// </summary>
        internal object BeanObject { get; set; }


        public int Count
        {
            get
            {
                if (BeanObject != null)
                {
                    return 1;
                }
                return 0;
            }
        }

        public void Add(object param)
        {
            // Throws while the slot is occupied, so call Clear before replacing the object. Adding
            // null leaves the slot empty, and Count stays 0.
            if (BeanObject != null)
            {
                throw new Exception("单例对象已存在");
            }
            BeanObject = param;
        }

        public object Get()
        {
            return BeanObject;
        }

        /// <summary>
        /// The argument is ignored, and the object stays until Clear or Dispose.
        /// </summary>
        public void Free(object param)
        {
        }

        public void Clear()
        {
            BeanObject = null;
        }

        public IEnumerator<object> GetEnumerator()
        {
            // The enumerator captures the object at creation, so a later Add or Clear does not
            // change what it yields.
            return new AppUICacheEnumerator(BeanObject);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new AppUICacheEnumerator(BeanObject);
        }

        public void Dispose()
        {
            BeanObject = null;
        }

        internal class AppUICacheEnumerator : IEnumerator<object>
        {
            private int curIndex = -1;

            private object __Current;

            /// <summary>
            /// Current is valid only after the first MoveNext; the enumerator yields exactly
            /// one item, or none when that item is null.
            /// </summary>
            public object Current => (curIndex == 0) ? __Current : null;

            public bool MoveNext()
            {
                // The first call returns true only when the captured object is not null. Every
                // later call returns false and sets the index to 1, which makes Current null.
                // Reset returns the enumerator to the state before the first call.
                if (curIndex == -1 && __Current != null)
                {
                    curIndex = 0;
                    return true;
                }
                curIndex = 1;
                return false;
            }

            public void Reset()
            {
                curIndex = -1;
            }

            public void Dispose()
            {
                __Current = 0;
            }

            public AppUICacheEnumerator(object param)
            {
                __Current = param;
            }
        }
    }
}
