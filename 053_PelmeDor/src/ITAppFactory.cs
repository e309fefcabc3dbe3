namespace PelmeDor
{
    /// <summary>
    /// Generates the add-in's application from the scanned assemblies.
    /// </summary>
    public interface ITAppFactory : System.IDisposable
    {
        ITApp Generate();
    }
}
