using SYRITIALib;

namespace PelmeDor
{
    /// <summary>
    /// Hands a resource's compile on to its device's compile observer.
    /// </summary>
    public interface ITRCompileAgent : System.IDisposable
    {
        ITRAgent AppParent { get; set; }

        string Configuration { get; set; }

        string Resource { get; set; }

        string ProcessorType { get; set; }

        bool IsPromptCompileWarning { get; set; }

        void OnCompile(object Object, SyritiaCompileType CompileType, ref bool Errors);
    }
}
