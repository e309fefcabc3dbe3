/*
 * Contract for a sub worker exposing only its task object.
 */
using System;

namespace ValriNia.Common.TATK
{
    public interface ITTSubWorker : IDisposable
    {
        object Task { get; set; }

    }
}
