/*
 * Signal kind codes, analog 1 and digital 2, given both as ints and as strings.
 */
namespace PelmeDor.P600
{
	public class ChannelSignalTypeEnum
	{
		public const int AnalogSignal = 1;
		public const string AnalogSignalStr = "1";

		public const int DigitalSignal = 2;
		public const string DigitalSignalStr = "2";
	}
}
