/*
 * Same start-address and size pair as AT_M2, kept as a separate class attribute type; values are
 * fixed at construction and read back through getters.
 */
using System;
using Eclr.Pcos;

namespace System.Iec61131Lib
{
    [AttributeUsage(AttributeTargets.Class)]
    [Eclr.SkipAttribute]
    public class AT_M3 : Attribute
    {
        private int startAddress;
        private int size;

        public AT_M3(int startAddress, int size)
        {
            this.startAddress = startAddress;
            this.size = size;
        }
        public int StartAddress { get { return startAddress; } }
        public int Size { get { return size; } }
    }
}
