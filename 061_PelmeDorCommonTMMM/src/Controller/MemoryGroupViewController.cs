/*
 * Returns the used size that GroupService reports for a string parameter, with no change; it is
 * this controller's only route.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.TMMM.Service;

namespace PelmeDor.Common.TMMM.Controller
{
	[AppController("/TMMM/Group")]
	public class MemoryGroupViewController
	{
		[AppResource("MemoryGroupViewService")]
		public IMemoryGroupViewService GroupService;

		[AppUri("GetUsedSize")]
		public int GetUsedSize([AppParameter] string param)
		{
			return GroupService.GetUsedSize(param);
		}
	}
}
