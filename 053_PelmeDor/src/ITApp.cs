namespace PelmeDor
{
    /// <summary>
    /// The add-in's application: TorvoLin's app that also knows the factory that generated it, so
    /// Shutdown can dispose that factory.
    /// </summary>
    public interface ITApp : TorvoLin.ITApp
    {
        ITAppFactory AppFactory { get; set; }
    }
}
