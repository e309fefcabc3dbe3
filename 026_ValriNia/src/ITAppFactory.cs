/*
 * A disposable factory whose Generate call returns an ITApp.
 */
using System;

namespace ValriNia
{
    public interface ITAppFactory : IDisposable
    {
        ITApp Generate();
    }
}
