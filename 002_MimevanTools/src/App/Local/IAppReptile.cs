/*
 * Contract that pairs an IAppObjectManager with an IAppNamesManager. Objects can be stored by id,
 * by one or more names, or both, and fetched by id or by name. Unlike IAppFactoryReptile, it does
 * not extend IDisposable.
 */
using System.Collections.Generic;

namespace Mimevan.Tools.App.Local
{
    public interface IAppReptile
    {
        IAppObjectManager ObjectManager { get; }

        IAppNamesManager NamesManager { get; }

        string AddObject(IAppObject appObject);

        /// <summary>
        /// The id overloads take one name, an array or a List of names alongside the caller's id.
        /// </summary>
        void AddObjectById(IAppObject appObject, string objectId);

        void AddObjectById(IAppObject appObject, string objectId, string name);

        void AddObjectById(IAppObject appObject, string objectId, string[] nameArray);

        void AddObjectById(IAppObject appObject, string objectId, List<string> nameList);

        /// <summary>
        /// The name-only overloads take no id and return a string, unlike the id overloads, which
        /// return nothing.
        /// </summary>
        string AddObjectByName(IAppObject appObject, string name);

        string AddObjectByName(IAppObject appObject, string[] nameArray);

        string AddObjectByName(IAppObject appObject, List<string> nameList);

        void AddName(string name, string objectId);

        void AddNameArray(string[] nameArray, string objectId);

        void AddNameList(List<string> nameList, string objectId);

        /// <summary>
        /// Takes a name and returns an id string, so it bridges the name lookup and GetObjectById.
        /// </summary>
        string GetObjectId(string name);

        IAppObject GetObjectById(string param);

        IAppObject GetObjectByName(string param);
    }
}
