/*
 * Enter and Exit both have empty bodies, so calling them acquires nothing, blocks nothing and
 * throws nothing.
 */
using System;
using Microsoft.Singularity.V1.Threads;

namespace System.Threading {
    /// <summary>Class allows mutual-exclusive access to functions.</summary>
    internal static class Monitor2xx {
        public static void Enter(Object o)
        {
        }

        public static void Exit(Object o)
        {
        }
    }
}
