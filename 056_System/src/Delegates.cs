/*
 * Declares void-returning Action delegates taking zero to four arguments, plus a serializable
 * AsyncCallback that receives an IAsyncResult.
 */
namespace System {

    using System;

    public delegate void Action();

    public delegate void Action<T1>(T1 arg1);

    public delegate void Action<T1, T2>(T1 arg1, T2 arg2);

    public delegate void Action<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);

    public delegate void Action<T1, T2, T3, T4>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);

    [Serializable()]
    public delegate void AsyncCallback(IAsyncResult ar);
}
