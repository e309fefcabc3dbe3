namespace ValriNia.P600
{
    /// <summary>
    /// 板卡类型枚举
    /// </summary>
    public class ModuleTypeEnum
    {
        /// <summary>
        /// DI
        /// </summary>
        public const string DI610 = "11";
        /// <summary>
        /// DO
        /// </summary>
        public const string DO610 = "12";
        /// <summary>
        /// DX
        /// </summary>
        public const string DX610 = "13";
        /// <summary>
        /// DI
        /// </summary>
        public const string DI620 = "14";
        /// <summary>
        /// DO
        /// </summary>
        public const string DO620 = "15";
        /// <summary>
        /// AI
        /// </summary>
        public const string AI610 = "16";
        /// <summary>
        /// AO
        /// </summary>
        public const string AO610 = "17";
        /// <summary>
        /// AI
        /// </summary>
        public const string AI630 = "20";
        /// <summary>
        /// AI
        /// </summary>
        public const string AI640 = "21";
    }
}
