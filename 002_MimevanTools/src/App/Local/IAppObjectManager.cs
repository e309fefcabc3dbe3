/*
 * Disposable registry contract that stores IAppObject instances in a dictionary keyed by string.
 * It offers a string-returning add, an add with a caller-given id, removal and lookup.
 */
using System.Collections.Generic;

namespace Mimevan.Tools.App.Local
{
    public interface IAppObjectManager : System.IDisposable
    {
        Dictionary<string, IAppObject> ObjectList { get; }

        string AddObject(IAppObject param);

        void AddObject(IAppObject param, string objectId);

        IAppObject RemoveObject(string param);

        IAppObject GetObject(string param);
    }
}
