/*
 * Writes messages into four named output windows of the host ("Infos", "Warnings", "Errors" and
 * "Build"), reached through the MULTIPROGBridge field. Each window is fetched on first use by its
 * matching method and cached in a backing field, so the bridge must be set before the first log
 * call. Dispose releases the COM wrapper of each window that was actually fetched and then clears
 * the bridge.
 */
using SYRITIALib;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Runtime.InteropServices;

namespace PelmeDor
{
    [AppConfig(Name = "MULTIPROGLogger"
              ,Type = typeof(IMULTIPROGLogger))]
    public class MULTIPROGLoggerImpl : IMULTIPROGLogger, System.IDisposable
    {
        /// <summary>
        /// 输出窗口 - 信息
        /// </summary>
        private OutputWindow __InfoWindow;

        /// <summary>
        /// 输出窗口 - 信息
        /// </summary>
        private OutputWindow InfoWindow
        {
            get
            {
                if (__InfoWindow == null)
                {
                    // The lookup goes through the bridge only while the field is null, so if the
                    // host returns null the lookup repeats on the next access.
                    __InfoWindow = MULTIPROGBridge.Application.OutputWindows.Item("Infos");
                }
                return __InfoWindow;
            }
        }

        /// <summary>
        /// 输出窗口 - 警告
        /// </summary>
        private OutputWindow __WarnWindow;

        /// <summary>
        /// 输出窗口 - 警告
        /// </summary>
        private OutputWindow WarnWindow
        {
            get
            {
                if (__WarnWindow == null)
                {
                    __WarnWindow = MULTIPROGBridge.Application.OutputWindows.Item("Warnings");
                }
                return __WarnWindow;
            }
        }

        /// <summary>
        /// 输出窗口 - 错误
        /// </summary>
        private OutputWindow __ErrorWindow;

        /// <summary>
        /// 输出窗口 - 错误
        /// </summary>
        private OutputWindow ErrorWindow
        {
            get
            {
                if (__ErrorWindow == null)
                {
                    __ErrorWindow = MULTIPROGBridge.Application.OutputWindows.Item("Errors");
                }
                return __ErrorWindow;
            }
        }

        /// <summary>
        /// 输出窗口 - 构建
        /// </summary>
        private OutputWindow __BuildWindow;

        /// <summary>
        /// 输出窗口 - 构建
        /// </summary>
        private OutputWindow BuildWindow
        {
            get
            {
                if (__BuildWindow == null)
                {
                    __BuildWindow = MULTIPROGBridge.Application.OutputWindows.Item("Build");
                }
                return __BuildWindow;
            }
        }

        /// <summary>
        /// Assigned from outside under the resource name "MULTIPROG"; every window getter reads
        /// through it.
        /// </summary>
        [AppResource("MULTIPROG")]
        public IMULTIPROGBridge MULTIPROGBridge;

        /// <summary>
        /// Info, Warn, Error and Build differ only in the target window; each passes the message
        /// unchanged to that window's AddEntry.
        /// </summary>
        public void Info(string message)
        {
            InfoWindow.AddEntry(message);
        }

        public void Warn(string message)
        {
            WarnWindow.AddEntry(message);
        }

        public void Error(string message)
        {
            ErrorWindow.AddEntry(message);
        }

        public void Build(string message)
        {
            BuildWindow.AddEntry(message);
        }

        /// <summary>
        /// Only windows that were fetched are released, and clearing each field after its release
        /// keeps a second Dispose from releasing the same wrapper twice.
        /// </summary>
        public void Dispose()
        {
            if (__InfoWindow != null)
            {
                Free(__InfoWindow);
                __InfoWindow = null;
            }
            if (__WarnWindow != null)
            {
                Free(__WarnWindow);
                __WarnWindow = null;
            }
            if (__BuildWindow != null)
            {
                Free(__BuildWindow);
                __BuildWindow = null;
            }
            if (__ErrorWindow != null)
            {
                Free(__ErrorWindow);
                __ErrorWindow = null;
            }
            MULTIPROGBridge = null;
        }

        private void Free(object param)
        {
            // Objects that are not COM wrappers are ignored; for a wrapper, ReleaseComObject
            // lowers the runtime-callable wrapper's reference count.
            if (Marshal.IsComObject(param)) { Marshal.ReleaseComObject(param); }
        }
    }
}
