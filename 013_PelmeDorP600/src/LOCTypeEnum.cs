/*
 * String codes for the two controller kinds listed here: local and slave.
 */
namespace PelmeDor.P600
{
	public class LOCTypeEnum
	{
		public const string Local = "2";
		public const string Slave = "3";
	}
}
