/*
 * Attribute base that holds a list of names and a list of types, with Name and Type as
 * single-value shortcuts over the first element of each list. No AttributeUsage is declared, so
 * the defaults apply.
 */
using System;

namespace Mimevan.Tools.App.Local
{
    [System.Diagnostics.DebuggerStepThrough()]
    public class AppNamesAttribute : Attribute
    {
        /// <summary>
        /// Both arrays stay null until set; the shortcut getters return null for a null or an empty
        /// array alike.
        /// </summary>
        private string[] __NameArray;
        private Type[] __TypeArray;

        public string[] Names
        {
            get
            {
                return __NameArray;
            }
            set
            {
                __NameArray = value;
            }
        }

        public Type[] Types
        {
            get
            {
                return __TypeArray;
            }
            set
            {
                __TypeArray = value;
            }
        }

        public string Name
        {
            get
            {
                if (__NameArray != null && __NameArray.Length > 0)
                {
                    return __NameArray[0];
                }
                return null;
            }
            set
            {
                // Replaces the whole array: with Names {"a", "b"}, setting Name to "c" leaves
                // {"c"} and drops "b". Setting null stores a one-element array holding null.
                __NameArray = new string[] { value };
            }
        }

        public Type Type
        {
            get
            {
                if (__TypeArray != null && __TypeArray.Length > 0)
                {
                    return __TypeArray[0];
                }
                return null;
            }
            set
            {
                __TypeArray = new Type[] { value };
            }
        }
    }
}
