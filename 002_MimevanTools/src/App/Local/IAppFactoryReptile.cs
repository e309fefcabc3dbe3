/*
 * Disposable contract that pairs an IAppFactoryManager with an IAppNamesManager. Factories can be
 * registered by id, by one or more names, or both, and later found by id or by name.
 */
using System.Collections.Generic;

namespace Mimevan.Tools.App.Local
{
    public interface IAppFactoryReptile : System.IDisposable
    {
        IAppFactoryManager FactoryManager { get; }

        IAppNamesManager NamesManager { get; }

        /// <summary>
        /// Returns a string, while the AddFactoryById overloads take the id from the caller and
        /// return nothing.
        /// </summary>
        string AddFactory(IAppFactory factory);

        void AddFactoryById(IAppFactory factory, string factoryId);

        /// <summary>
        /// Overloads accept one name, an array or a List, so the same id can be given several names
        /// in one call.
        /// </summary>
        void AddFactoryById(IAppFactory factory, string factoryId, string name);

        void AddFactoryById(IAppFactory factory, string factoryId, string[] nameArray);

        void AddFactoryById(IAppFactory factory, string factoryId, List<string> nameList);

        void AddName(string name, string factoryId);

        void AddNameArray(string[] nameArray, string factoryId);

        void AddNameList(List<string> nameList, string factoryId);

        /// <summary>
        /// The name-only overloads take no id and return a string.
        /// </summary>
        string AddFactoryByName(IAppFactory factory, string name);

        string AddFactoryByName(IAppFactory factory, string[] nameArray);

        string AddFactoryByName(IAppFactory factory, List<string> nameList);

        /// <summary>
        /// Resolves a string to a factory id; the two getters below split lookup by id and by name.
        /// </summary>
        string GetFactoryId(string param);

        IAppFactory GetFactoryById(string param);

        IAppFactory GetFactoryByName(string param);
    }
}
