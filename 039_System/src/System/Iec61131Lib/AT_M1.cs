/*
 * Class attribute recording an M1 memory area as start address and size; unlike AT_M0,
 * AllowMultiple lets one class declare several areas.
 */
using System;
using Eclr.Pcos;

namespace System.Iec61131Lib
{
    [Eclr.SkipAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class AT_M1 : Attribute
    {
        private int startAddress;
        private int size;

        public AT_M1(int startAddress, int size)
        {
            this.startAddress = startAddress;
            this.size = size;
        }
        public int StartAddress { get { return startAddress; } }
        public int Size { get { return size; } }
    }
}
