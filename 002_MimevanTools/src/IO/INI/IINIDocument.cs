/*
 * Cloneable INI document contract: a collection of sections with key and value views and a
 * description. Sections can be created with an optional description, and checked, fetched or
 * removed by name. The document loads from a file name or an INI string and saves to a file name.
 */
using System;
using System.Collections.Generic;

namespace Mimevan.Tools.IO.INI
{
    public interface IINIDocument : ICollection<IINISection>, IEnumerable<IINISection>, System.Collections.IEnumerable, ICloneable
    {
        IINISection this[int index]
        {
            get;
        }

        /// <summary>
        /// The name indexer has a setter, while the int indexer is read-only.
        /// </summary>
        IINISection this[string name]
        {
            get;
            set;
        }

        ICollection<string> Keys
        {
            get;
        }

        ICollection<IINISection> Values
        {
            get;
        }

        string Description
        {
            get;
            set;
        }

        IINISection CreateSection(string name);

        IINISection CreateSection(string name, string desc);

        bool ContainsKey(string key);

        bool Remove(string name);

        bool TryGetSection(string name, out IINISection section);

        /// <summary>
        /// Load takes a file name, whereas LoadINI parses INI text passed directly.
        /// </summary>
        void Load(string filename);

        void LoadINI(string iniStr);

        void Save(string filename);
    }
}
