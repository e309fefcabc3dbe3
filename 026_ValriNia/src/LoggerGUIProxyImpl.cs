/*
 * Forwards log messages to a replaceable ILoggerGUI target and lets the window message loop run
 * after each message.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using System.Windows.Forms;

namespace ValriNia
{
    /// <summary>
    /// LoggerGUIProxy
    /// </summary>
    public class LoggerGUIProxyImpl : ILoggerGUIProxy, ILoggerGUI
    {
        /// <summary>
        /// Null until set; while it is null, ShowMessage drops messages.
        /// </summary>
        private ILoggerGUI __LoggerGUI;
        /// <summary>
        /// 日誌畫面端
        /// </summary>
        public ILoggerGUI LoggerGUI
        {
            get
            {
                return this.__LoggerGUI;
            }
            set
            {
                this.__LoggerGUI = value;
            }
        }

        /// <summary>
        /// 顯示訊息
        /// </summary>
        /// <param name="message"></param>
        public void ShowMessage(String message)
        {
            if (this.LoggerGUI != null)
            {
                this.LoggerGUI.ShowMessage(message);
                // Processes pending window messages so the shown text can repaint while the caller
                // keeps the UI thread busy. Other queued UI events also run inside this call.
                Application.DoEvents();
            }
        }
    }
}
