/*
 * Cloneable INI section contract: a named collection of nodes with key and value views and a
 * description. Nodes can be added by key, optionally with a value and description, and checked,
 * fetched or removed by key.
 */
using System;
using System.Collections.Generic;

namespace Mimevan.Tools.IO.INI
{
    public interface IINISection : ICollection<IININode>, IEnumerable<IININode>, System.Collections.IEnumerable, ICloneable
    {
        string Name { get; set; }

        IININode this[int index]
        {
            get;
        }

        /// <summary>
        /// Indexing by key reads or writes the value string, whereas the int indexer returns the
        /// whole IININode.
        /// </summary>
        string this[string key]
        {
            get;
            set;
        }

        ICollection<string> Keys
        {
            get;
        }

        ICollection<string> Values
        {
            get;
        }

        string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Each Add overload returns the IININode it creates.
        /// </summary>
        IININode Add(string key);

        IININode Add(string key, string value);

        IININode Add(string key, string value, string desc);

        bool ContainsKey(string key);

        bool Remove(string key);

        bool TryGetNode(string key, out IININode node);

        bool TryGetValue(string key, out string value);
    }
}
