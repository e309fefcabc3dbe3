namespace PelmeDor
{
    /// <summary>
    /// Finds the factory registered for a resource's processor type.
    /// </summary>
    public interface ITRFactoryManager : System.IDisposable
    {
        ITRFactory GetFactory(string param);
    }
}
