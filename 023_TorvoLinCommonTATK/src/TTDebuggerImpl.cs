/*
 * Carries a task name under the container key "Debugger"; Dispose has nothing to release.
 */
using System;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务调试器：携带任务名称，任务的线程以它命名；
    /// </summary>
    public class TTDebuggerImpl : ITTDebugger, ITTObject, IDisposable
    {
        public string Name
        {
            get { return "Debugger"; }
        }

        public string TaskName { get; set; }

        public void Dispose()
        {
        }
    }
}
