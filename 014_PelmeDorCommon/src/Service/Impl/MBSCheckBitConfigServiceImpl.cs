/*
 * Supplies the fixed parity choices None, Odd and Even, built once in the constructor.
 * GetCheckBitList converts them to a new JArray on each call, so the stored list itself is never
 * handed out.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
	[AppServiceAttribute(Names = new string[]
	{ "MBSCheckBitConfigService" }
	, Types = new Type[] {typeof(IMBSCheckBitConfigService) })]
	public class MBSCheckBitConfigServiceImpl: IMBSCheckBitConfigService
	{
		List<string> CheckBitList;
		public JArray GetCheckBitList()
		{
			return JArray.FromObject(CheckBitList);
		}

		public MBSCheckBitConfigServiceImpl()
		{
			InitCheckBitList();
		}

		private void InitCheckBitList()
		{
			CheckBitList = new List<string>();
			CheckBitList.AddRange(new string[] { "None","Odd","Even" });
		}
	}
}
