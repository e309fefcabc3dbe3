using System.Text.RegularExpressions;
using System.Text;
using System;

namespace Syritia.Eclr.Reflection
{
    /// <summary>
    /// Helper to handle mono class name strings
    /// </summary>
    public static class EclrTypeName
    {
        /// <summary>
        /// The namespace is optional and made of dotted word parts. Being greedy, it takes every
        /// part before the last one as namespace.
        /// </summary>
        private const string namespacePattern = @"(?:(?<Namespace>(?:[\w@]+\.)*[\w@]+)\.)?";
        /// <summary>
        /// Nested classes are joined with "+". Each part can have an arity after a backtick and
        /// bracketed generic arguments. Nested brackets inside the arguments are not matched.
        /// </summary>
        private const string classTypePattern = @"(?<ClassType>(?:(?<FullClassName>(?<ClassName>[\w@]+(?:\`\d+)?)(?:\[(?<GenericArgs>[^\]]+)\])?)\+?)+)";
        /// <summary>
        /// Pointer, by-ref and array suffixes can be repeated in any order, for example "*[]".
        /// </summary>
        private const string typeSpecPattern = @"(?<TypeSpec>(?:\*|\&|\[\]))*";
        private const string typeNamePattern = namespacePattern + "(?<Type>" + classTypePattern + typeSpecPattern + ")";

        /// <summary>
        /// The patterns hold no whitespace, so IgnorePatternWhitespace changes nothing here.
        /// </summary>
        private static readonly Regex typeNameRegex = new Regex(typeNamePattern,
            RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

        /// <summary>
        /// Split the type name into namespace and class. Nested types do not get separated.
        /// </summary>
        public static void SplitTypeName(string fullTypeName, ref string nameSpace, ref string typename)
        {
            if (fullTypeName == null)
            {
                // The parameter name given does not match the real parameter, fullTypeName.
                throw new ArgumentNullException("fullName");
            }

            fullTypeName = NormalizeTypeName(fullTypeName);
            // Match is not anchored, so text left over after a valid prefix is ignored rather than
            // rejected.
            var match = typeNameRegex.Match(fullTypeName);
            if (!match.Success)
            {
                throw new ArgumentException("Invalid type name occurs: " + fullTypeName, "fullName");
            }
            
            // nameSpace keeps its incoming value when there is no namespace, so callers should set
            // it first.
            if (match.Groups["Namespace"].Success)
            {
                nameSpace = match.Groups["Namespace"].Value;
            }

            // Example: "System.Collections.Generic.List`1[System.Int32]" gives namespace
            // "System.Collections.Generic" and type "List`1[System.Int32]".
            typename = match.Groups["Type"].Value;

            return;
        }

        public static bool IsGenericType(string typeName)
        {
            if (typeName == null)
            {
                throw new ArgumentNullException("typeName");
            }

            return (typeName.IndexOf('`') >= 0);
        }

        /// <summary>
        /// Gets the name of the generic type definiton. If the name is not generic, then it simply returns the name passed in. if it is generic, 
        /// it replaces the brackets and whats inside of them with a number defining the places needed for the type arguments. ex: List`1
        /// </summary>
        public static string GetGenericTypeDefinitonName(string typeName)
        {
            if (typeName == null) { throw new ArgumentNullException("typeName"); }

            string result = String.Empty;
            if (!TryGetGenericTypeDefinitonName(typeName, ref result))
            {
                throw new ArgumentException("Invalid type name occurs: " + typeName, "fullName");
            }
            return result;
        }

        /// <summary>
        /// Gets the name of the generic type definiton. If the name is not generic, then it simply returns the name passed in. if it is generic, 
        /// it replaces the brackets and whats inside of them with a number defining the places needed for the type arguments. ex: List`1
        /// </summary>
        public static bool TryGetGenericTypeDefinitonName(string typeName, ref string result)
        {            
            // Set before validation, so on failure result holds the input unchanged.
            result = typeName;
            if (string.IsNullOrEmpty(typeName)) { return false; }
            // Non-generic names are returned as they are, without being normalized or checked.
            if (!IsGenericType(typeName)) { return true; }
            
            StringBuilder sb = new StringBuilder();
            var match = typeNameRegex.Match(typeName);
            if (!match.Success) { return false; }

            if (match.Groups["Namespace"].Success)
            {
                sb.Append(match.Groups["Namespace"].Value + ".");
            }

            bool isFirst = true;
            // Only ClassName captures are kept, so the generic arguments are dropped. Example:
            // "A.Outer`1[X]+In" becomes "A.Outer`1+In".
            foreach (Capture classNameCapture in match.Groups["ClassName"].Captures)
            {
                if (isFirst) {
                    sb.Append(classNameCapture.Value);
                    isFirst = false;
                }
                else {
                    sb.Append("+" + classNameCapture.Value);
                }
            }

            foreach (Capture typeSpecCapture in match.Groups["TypeSpec"].Captures)
            {
                sb.Append(typeSpecCapture.Value);
            }
            result = sb.ToString();
            return true;
        }

        /// <summary>
        /// Remove the assembly information
        /// </summary>
        public static string NormalizeTypeName(string typeName)
        {
            if (typeName == null)
            {
                throw new ArgumentNullException("typeName");
            }

            // Generic types contain lots of commas, don't bother splitting on them
            if (IsGenericType(typeName))
            {
                return typeName;
            }

            // Everything from the first comma on is cut. Example: "System.Int32, mscorlib" gives
            // "System.Int32".
            int index = typeName.IndexOf(',');
            if (index != -1)
            {
                typeName = typeName.Substring(0, index);
            }

            return typeName;
        }

        /// <summary>
        /// Normalize the Cecil type name to mono metdata type name
        /// </summary>
        public static string NormalizeCecilTypeName(string cecilTypeName)
        {
            // By-ref markers become pointer markers. A null input throws NullReferenceException.
            return cecilTypeName.Replace('&', '*');
        }
    }

}
