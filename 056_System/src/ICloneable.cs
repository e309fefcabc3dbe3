/*
 * Contract for producing a copy of an object, returned untyped.
 */
namespace System
{
	public interface ICloneable
	{
		object Clone();
	}
}
