/*
 * Runtime type queries on type handles; each check here returns false for any handle.
 */
using System;
using System.Runtime.CompilerServices;
using ErrorLogLib;
using Eclr.Pcos;
using Eclr;
using System.Collections.Concurrent;


namespace Eclr
{
    namespace Pcos
    {
        [Native()]
        public static class TypeInfo
        {
            public static bool IsIecString(UIntPtr rthndl) { return false; }

            public static bool IsArray(UIntPtr rthndl) { return false; }

            public static bool IsIecArray (UIntPtr rtthndl) { return false; }

            /// <summary>
            /// Return all properties of the first dimension of an array
            /// </summary>
            public static bool GetIecArrayProperty(UIntPtr rtthArray, out UIntPtr rtthElem,
                                       out Int32 length, out Int32 loBounds)
            {
                // Out parameters must be assigned before returning, so the element handle, length
                // and lower bound are all set to zero; callers should test the false result before
                // using them.
                rtthElem = UIntPtr.Zero;
                length = 0;
                loBounds = 0;
                return false;
            }
        }
    }
}
