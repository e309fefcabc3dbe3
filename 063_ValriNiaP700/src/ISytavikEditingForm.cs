namespace ValriNia.P700
{
    /// <summary>
    /// An editing form whose panels report each change of a value, so that it can offer saving.
    /// </summary>
    public interface ISytavikEditingForm
    {
        void OnChanged();
    }
}
