/*
 * Maps each module model name to its numeric type code, kept as a string; the codes are not
 * contiguous and jump from 17 to 20.
 */
namespace PelmeDor.P600
{
	public class ModuleTypeEnum
	{
		public const string DI610 = "11";
		public const string DO610 = "12";
		public const string DX610 = "13";
		public const string DI620 = "14";
		public const string DO620 = "15";
		public const string AI610 = "16";
		public const string AO610 = "17";
		public const string AI630 = "20";
		public const string AI640 = "21";
	}
}
