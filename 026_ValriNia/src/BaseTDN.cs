/*
 * Gives device-node classes a default ITDN implementation. Tag and ContextMenuStrip are plain
 * stored values, and the click, double-click, before-menu and dispose hooks do nothing, so a
 * derived class overrides only the ones it needs.
 */
using System.Windows.Forms;

namespace ValriNia
{
    /// <summary>
    /// 设备节点实现基类
    /// </summary>
    public abstract class BaseTDN : ITDN
    {
        #region ==Properties==
        

        #region Tag
        /// <summary>
        /// Tag
        /// </summary>
        public virtual object? Tag
        {
            get
            {
                return __Tag;
            }
            set
            {
                __Tag = value;
            }
        }

        /// <summary>
        /// Backing store for Tag; starts null and changes only through the virtual property.
        /// </summary>
        private object? __Tag = null;
        #endregion

        #region ContextMenuStrip
        /// <summary>
        /// ContextMenuStrip
        /// </summary>
        public virtual ContextMenuStrip? ContextMenuStrip
        {
            get
            {
                return __ContextMenuStrip;
            }
            set
            {
                __ContextMenuStrip = value;
            }
        }
        /// <summary>
        /// Starts null; nothing in this class creates, shows or disposes a menu.
        /// </summary>
        private ContextMenuStrip? __ContextMenuStrip = null;
        #endregion
        #endregion

        #region ==Methods==

        #region Event
        /// <summary>
        /// 点击
        /// </summary>
        public virtual void OnClick()
        {
        }

        /// <summary>
        /// 双击
        /// </summary>
        public virtual void OnDoubleClick()
        {
        }

        /// <summary>
        /// 显示上下文菜单之前
        /// </summary>
        public virtual void BeforeShowCMS()
        {
        }
        #endregion

        #region Dispose
        /// <summary>
        /// 释放资源
        /// </summary>
        public virtual void Dispose()
        {
        }
        #endregion


        #endregion

    }
}
