using System;

namespace System.Runtime.CompilerServices
{
    // Custom attribute to indicate that a property is an indexer, and
    // also specify the default name to use if no IndexerNameAttribute is used:

    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class IndexerNameAttribute : Attribute
    {
        // Constructor takes default indexer name:
        public IndexerNameAttribute (string indexerName)
        {
        }
    }
}
