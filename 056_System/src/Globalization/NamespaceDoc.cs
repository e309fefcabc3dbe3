/*
 * Declares an empty internal class with no members in System.Globalization.
 */
namespace System.Globalization {
    class NamespaceDoc {
    }
}
