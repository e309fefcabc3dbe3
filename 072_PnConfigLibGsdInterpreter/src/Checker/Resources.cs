/*
 * An empty internal class with only a parameterless constructor.
 */
namespace PnConfigLib.Gsd.Interpreter.Checker
{
	internal class Resources
	{
		public Resources()
		{
		}
	}

}
