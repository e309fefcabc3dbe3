/*
 * Disposable contract that maps names to object ids in a string-to-string dictionary. The array
 * and List overloads give one id several names; an id can be looked up by name, and entries
 * removed by id or by name.
 */
using System.Collections.Generic;

namespace Mimevan.Tools.App.Local
{
    public interface IAppNamesManager : System.IDisposable
    {
        Dictionary<string, string> NameList { get; }

        void AddName(string name, string objectId);

        void AddNameArray(string[] nameArray, string objectId);

        void AddNameList(List<string> nameList, string objectId);

        string GetObjectId(string name);

        void RemoveById(string param);

        void RemoveByName(string param);
    }
}
