/*
 * Declares a disposable target that receives a JArray for a given scan type.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    public interface ITSTC : IDisposable
    {
        void UpdateTST(String scanType, JArray vtsiJArray);
    }
}
