#region Std. using
#endregion

namespace ValriNia.P700
{
    /// <summary>
    /// Module type codes are strings and are not consecutive; for example, DI710 is "1" and DO710
    /// is "3".
    /// </summary>
    public class ModuleTypeEnum
    {
        /// <summary>
        /// DI710
        /// </summary>
        public const string DI710 = "1";

        /// <summary>
        /// DO710
        /// </summary>
        public const string DO710 = "3";

        /// <summary>
        /// AI710
        /// </summary>
        public const string AI710 = "5";

        /// <summary>
        /// AO710
        /// </summary>
        public const string AO710 = "7";

        /// <summary>
        /// AI730
        /// </summary>
        public const string AI730 = "8";

        /// <summary>
        /// AI740(MA710)
        /// </summary>
        public const string AI740 = "9";
    }
}
