/*
 * Hands out locks by name with Alloc, takes them back with Free, and is disposable.
 */
using System;
namespace PelmeDor.Common.GSD
{
  public interface IGSDLockService : IDisposable
  {
    IGSDLock Alloc(string param);

    void Free(IGSDLock param);
  }
}
