/*
 * Contract for writing an object's data into serialization info.
 */
namespace System.Runtime.Serialization
{
	public interface ISerializable
	{
		void GetObjectData(SerializationInfo info, StreamingContext context);
	}
}
