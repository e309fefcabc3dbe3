/*
 * Declares a disposable manager whose Startup call takes no arguments.
 */
using System;

namespace ValriNia
{
    public interface ITPManager : IDisposable
    {
        void Startup();
    }
}
