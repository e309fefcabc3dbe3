/*
 * Debugger contract: a named, disposable task object that carries a settable task name.
 */
using System;

namespace TorvoLin.Common.TATK
{
    public interface ITTDebugger : ITTObject, IDisposable
    {
        string TaskName { get; set; }
    }
}
