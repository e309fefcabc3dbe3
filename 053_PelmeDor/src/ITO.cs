namespace PelmeDor
{
    /// <summary>
    /// An observer of the host: Advise registers it and keeps the host's cookie in Handle.
    /// </summary>
    public interface ITO
    {
        int Handle { get; set; }

        void Advise();

        void Unadvise();
    }

    /// <summary>
    /// Registers and removes all the observers.
    /// </summary>
    public interface ITOManager
    {
        void Advise();

        void Unadvise();
    }

    public interface ITPObserver : ITO
    {
    }

    public interface ITRObserver : ITO
    {
    }

    public interface ITPCompileObserver : ITO
    {
    }

    public interface ITRVariableObserver : ITO
    {
    }

    public interface ITRVGroupObserver : ITO
    {
    }

    public interface ITRCompileObserver : ITO
    {
        void OnCompile(object Object, SYRITIALib.SyritiaCompileType CompileType, ref bool Errors);
    }
}
