/*
 * Pairs each channel code with its string form and, for IO directions, a display name, so numeric,
 * text and labelled uses of a code stay in step; IO directions run from 0 to 3, and signal kinds
 * take only 1 and 2.
 */
namespace PelmeDor.Common
{
	public class DPChannelIOTypeEnum
	{
		/// <summary>
		/// 未知信号类型
		/// </summary>
		public const int UnknownType = 0;
		public const string UnknownTypeStr = "0";
		public const string UnknownTypeName = "UNKNOWN";
		/// <summary>
		/// 输入信号类型
		/// </summary>
		public const int InputType = 1;
		public const string InputTypeStr = "1";
		public const string InputTypeName = "INPUT";
		/// <summary>
		/// 输出信号类型
		/// </summary>
		public const int OutputType = 2;
		public const string OutputTypeStr = "2";
		public const string OutputTypeName = "OUTPUT";
		/// <summary>
		/// 输入输出信号类型
		/// </summary>
		public const int InputAndOutputType = 3;
		public const string InputAndOutputTypeStr = "3";
		public const string InputAndOutputTypeName = "INPUT AND OUTPUT";
		
	}
	
	/// <summary>
	/// Unlike the IO directions, signal kinds have no zero value and no display-name constants.
	/// </summary>
	public class DPChannelSignalTypeEnum
	{
		/// <summary>
		/// 模拟信号类型
		/// </summary>
		public const int AnalogSignal = 1;
		public const string AnalogSignalStr = "1";
		/// <summary>
		/// 数字信号类型
		/// </summary>
		public const int DigitalSignal = 2;
		public const string DigitalSignalStr = "2";	
	}
	
}
