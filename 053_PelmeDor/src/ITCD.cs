using SYRITIALib;

namespace PelmeDor
{
    /// <summary>
    /// A resource's controller device: the observers the host's variable, group and compile events
    /// are handed on to.
    /// </summary>
    public interface ITCD
    {
        ISyritiaVariableObserver2 VariableObserver { get; }

        ISyritiaVariableGroupObserver VariableGroupObserver { get; }

        ISyritiaCompileExtension CompileObserver { get; }
    }
}
