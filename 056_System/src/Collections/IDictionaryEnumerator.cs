/*
 * Cursor over key and value pairs, exposing each pair's parts separately.
 */
namespace System.Collections
{
	public interface IDictionaryEnumerator : IEnumerator
	{
		object Key { get; }

		object Value { get; }

		DictionaryEntry Entry { get; }
	}
}
