namespace System.Security.Principal
{
    /// <summary>
    /// Not usable, just for generating proper documentation
    /// </summary>
    internal class NamespaceDoc
    {
    }
}
