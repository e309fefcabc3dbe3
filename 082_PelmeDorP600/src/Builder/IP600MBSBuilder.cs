using PelmeDor.Common.Builder;

namespace PelmeDor.P600.Builder
{
    /// <summary>
    /// P600 MBS构建器: the P600 bean of the MBS builder.
    /// </summary>
    public interface IP600MBSBuilder : IMBSBuilder
    {
    }
}
