namespace System.Text
{
    /// <summary>
    /// Not usable, just for generating proper documentation
    /// </summary>
    internal class NamespaceDoc
    {
    }
}
