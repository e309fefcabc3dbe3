/*
 * Supplies a fixed list of serial baud rates as strings, built once in the constructor.
 * GetBaudRateList hands out a new JArray on each call, so callers cannot alter the stored list.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
	[AppServiceAttribute(Names = new string[]
	{ "MBSBaudRateConfigService" })]
	public class MBSBaudRateConfigServiceImpl : IMBSBaudRateConfigService
	{
		List<string> BaudRateList;
		public JArray GetBaudRateList()
		{
			return JArray.FromObject(BaudRateList);
		}

		public MBSBaudRateConfigServiceImpl()
		{
			InitBaudRateList();
		}

		private void InitBaudRateList()
		{
			BaudRateList = new List<string>();
			BaudRateList.AddRange(new string[] 
			{ "1200" ,"2400" ,"4800","9600","19200","38400","57600" ,"115200" });
		}
	}
}
