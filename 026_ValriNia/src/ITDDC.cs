/*
 * Disposable contract whose AddTDD takes a JToken and returns a string, with a parameterless
 * Clear.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    public interface ITDDC : IDisposable
    {
        String AddTDD(JToken param);

        void Clear();
    }
}
