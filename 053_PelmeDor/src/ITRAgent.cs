namespace PelmeDor
{
    /// <summary>
    /// Wraps a plug-in's resource with the host names it stands under and its compile agent.
    /// </summary>
    public interface ITRAgent : ITRInstance
    {
        string Configuration { get; set; }

        string Resource { get; set; }

        string ProcessorType { get; set; }

        ITRInstance TR { get; set; }

        ITRCompileAgent CompileAgent { get; }
    }
}
