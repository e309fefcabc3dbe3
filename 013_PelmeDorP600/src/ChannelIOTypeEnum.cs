/*
 * Constants for a channel's I/O direction, each given three ways: as an int, as the same number in
 * a string, and as an upper-case display name. Input and output together is 3.
 */
namespace PelmeDor.P600
{
	public class ChannelIOTypeEnum
	{
		public const int UnknownType = 0;
		public const string UnknownTypeStr = "0";
		public const string UnknownTypeName = "UNKNOWN";

		public const int InputType = 1;
		public const string InputTypeStr = "1";
		public const string InputTypeName = "INPUT";

		public const int OutputType = 2;
		public const string OutputTypeStr = "2";
		public const string OutputTypeName = "OUTPUT";

		public const int InputAndOutputType = 3;
		public const string InputAndOutputTypeStr = "3";
		public const string InputAndOutputTypeName = "INPUT AND OUTPUT";
	}
}
