/*
 * Culture identifiers: Invariant, plus neutral and regional German and English entries.
 */
namespace Eclr
{
    public enum CultureId : int
    {
        Invariant = 127,
        De = 7,
        DeDE = 1031,
        En = 9,
        EnUS = 1033,
        EnGB = 2057,
    }
}
