namespace Eclr.Pcos
{
    using System;

    #region Attributes part 1

    /// <summary>
    /// This specifies the target where an attribute can be used
    /// </summary>
    public enum PragmaTargets
    {
        /// <summary>
        /// The pragma target is not specified
        /// </summary>
        None = 0,

        /// <summary>
        /// Specifies pragma that only apply to TYPE
        /// </summary>
        Type = 1,

        /// <summary>
        /// Specifies pragma that only apply to Variables
        /// </summary>
        Variables = 2,

        /// <summary>
        /// Specifies pragma that only apply to the Function Block type variables
        /// </summary>
        FB_TypeVariable = 4,

        /// <summary>
        /// Specifies the function Block itself is using this pragma
        /// </summary>
        FunctionBlock = 8,
    }
    #endregion
}
