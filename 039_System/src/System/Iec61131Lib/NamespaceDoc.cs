namespace System.Iec61131Lib
{
    /// <summary>
    /// Defines the generic namespace for Attributes
    /// Multiple attributes can be combined to form the attribute logic for different types.
    /// </summary>
    class NamespaceDoc {}
}
