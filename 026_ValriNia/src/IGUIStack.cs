using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ValriNia
{
    /// <summary>
    /// GUI Stack
    /// </summary>
    public interface IGUIStack : IDisposable
    {
        /// <summary>
        /// GUI Thread ID
        /// </summary>
        int GUIThreadId { get; set; }
        /// <summary>
        /// 最上層GUI
        /// </summary>
        Form RootGUI { get; set; }
        /// <summary>
        /// 推送視窗
        /// </summary>
        /// <param name="param"></param>
        void Push(Form param);
        /// <summary>
        /// 查看元素
        /// </summary>
        /// <returns></returns>
        Form Peek();
        /// <summary>
        /// 彈出
        /// </summary>
        void Pop();
        /// <summary>
        /// 添加延遲工作
        /// </summary>
        /// <param name="action"></param>
        /// <param name="delay"></param>
        void AddDelayTask(Action action, int delay);
        /// <summary>
        /// 添加工作
        /// </summary>
        /// <param name="param"></param>
        void AddTask(Func<Boolean> param);
        /// <summary>
        /// 執行
        /// </summary>
        void Exec();
    }
}
