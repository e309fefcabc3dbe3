namespace Eclr
{
    /// <summary>
    /// Marks a type that takes part in the Prolog/Change/Epilog sequence of DcgNonGeneric; the
    /// task information structure carries it too.
    /// </summary>
    public interface IDcgNonGeneric
    {
    }
}
