/*
 * Declares two serializable types whose constructors do nothing beyond the base call, so neither
 * type holds any state.
 */
using System;

namespace System
{
    [Serializable()]
    public class StackOverflowException : Exception
    {
        public StackOverflowException() :
            base()
        {

        }
    }

    [Serializable()]
    public abstract class MarshalByRefObject
    {
        protected MarshalByRefObject()
        {
        }
    }
}
