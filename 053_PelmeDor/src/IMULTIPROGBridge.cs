namespace PelmeDor
{
    /// <summary>
    /// The host application as the add-in and the plug-ins reach it.
    /// </summary>
    public interface IMULTIPROGBridge : System.IDisposable
    {
        SYRITIALib.Application Application { get; set; }

        string Language { get; set; }

        bool IsExpress { get; set; }

        SYRITIALib.Project ActiveProject { get; }
    }

    /// <summary>
    /// Writes to the host's output windows.
    /// </summary>
    public interface IMULTIPROGLogger
    {
        void Info(string message);

        void Warn(string message);

        void Error(string message);

        void Build(string message);
    }
}
