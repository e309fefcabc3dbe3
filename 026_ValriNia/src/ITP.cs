/*
 * Declares a disposable unit whose Startup call takes no arguments.
 */
using System;

namespace ValriNia
{
    public interface ITP : IDisposable
    {
        void Startup();
    }
}
