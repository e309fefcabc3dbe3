/*
 * Declares a serializable out-of-memory exception with only a parameterless constructor.
 */
namespace System
{
    using System;

    //
    // Exception for Out-Of-Memory
    //
    [Serializable]
    public class OutOfMemoryException : SystemException
    {
        public OutOfMemoryException() {

        }
   }
}
