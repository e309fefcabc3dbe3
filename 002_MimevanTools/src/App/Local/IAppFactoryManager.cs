/*
 * Disposable registry contract that keeps factories in a dictionary keyed by string. One
 * AddFactory overload returns a string, and the other takes the id from the caller; there is also
 * removal and lookup by string.
 */
using System.Collections.Generic;

namespace Mimevan.Tools.App.Local
{
    public interface IAppFactoryManager : System.IDisposable
    {
        Dictionary<string, IAppFactory> FactoryList { get; }

        string AddFactory(IAppFactory param);

        void AddFactory(IAppFactory param, string factoryId);

        IAppFactory RemoveFactory(string param);

        IAppFactory GetFactory(string param);
    }
}
