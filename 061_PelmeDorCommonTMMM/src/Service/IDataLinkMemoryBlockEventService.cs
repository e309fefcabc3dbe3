/*
 * Declares a bool free-size check on JSON input and an int-to-int AlignmentByte mapping.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
	public interface IDataLinkMemoryBlockEventService
	{
		bool CheckFreeSize(JToken param);
		int AlignmentByte(int size);
	}
}
