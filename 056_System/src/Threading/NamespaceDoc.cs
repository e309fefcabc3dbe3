/*
 * Marks the assembly CLS-compliant and declares an empty internal class in System.Threading.
 */
[assembly:System.CLSCompliant(true)]

namespace System.Threading {
    internal class NamespaceDoc {
    }
}
