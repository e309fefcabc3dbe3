/*
 * Assembly-level attribute that records types; Types and Type share one backing array, with Type
 * as a single-type view of it.
 */
using System;
using System.Reflection;

namespace ValriNia
{
    [AttributeUsage( AttributeTargets.Assembly, Inherited = false, AllowMultiple = false )]
    public class TPAttribute : Attribute
    {
        private Type[] __TypeArray;

        public Type[] Types
        {
            get
            {
                return this.__TypeArray;
            }
            set
            {
                this.__TypeArray = value;
            }
        }

        public Type Type
        {
            get
            {
                // Gives the first entry, or null when no array was set or it is empty.
                if( this.__TypeArray != null && this.__TypeArray.Length != 0 )
                {
                    return this.__TypeArray[ 0 ];
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Replaces any earlier array, so Types then holds only this entry.
                this.__TypeArray = new Type[] { value };
            }
        }
    }
}
