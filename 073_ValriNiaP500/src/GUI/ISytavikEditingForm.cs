namespace ValriNia.P500.GUI
{
    /// <summary>
    /// An editing form or panel that its child panels tell of a change (enables its save button).
    /// </summary>
    public interface ISytavikEditingForm
    {
        void OnChanged();
    }
}
