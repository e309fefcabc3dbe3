/*
 * Returns two integer counts from BlockService for a string parameter: an absolute address and a
 * total free size. Both are passed back as the service gives them, with no checks or conversion
 * here.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using PelmeDor.Common.TMMM.Service;

namespace PelmeDor.Common.TMMM.Controller
{
	[AppController("/Memory/Block/Count")]
	public class MemoryBlockCountController
	{
		[AppResource("MemoryBlockCountService")]
		public IMemoryBlockCountService BlockService;

		[AppUri("GetAbsoluteAddress")]
		public int GetAbsoluteAddress([AppParameter] string param)
		{
			return BlockService.GetAbsoluteAddress(param);
		}

		[AppUri("GetTotalFreeSize")]
		public int GetTotalFreeSize([AppParameter] string param)
		{
			return BlockService.GetTotalFreeSize(param);
		}
	}
}
