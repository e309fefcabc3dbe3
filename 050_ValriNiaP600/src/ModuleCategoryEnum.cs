namespace ValriNia.P600
{
    /// <summary>
    /// Module类型枚举
    /// </summary>
    public class ModuleCategoryEnum
    {
        /// <summary>
        /// DX
        /// </summary>
        public const string DX = "DX";
        /// <summary>
        /// DO
        /// </summary>
        public const string DO = "DO";
        /// <summary>
        /// DI
        /// </summary>
        public const string DI = "DI";
        /// <summary>
        /// AO
        /// </summary>
        public const string AO = "AO";
        /// <summary>
        /// AI
        /// </summary>
        public const string AI = "AI";
    }
}
