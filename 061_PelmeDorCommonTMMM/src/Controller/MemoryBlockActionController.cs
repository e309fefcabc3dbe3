/*
 * Exposes five block operations under one controller path. Each method passes its parameter
 * unchanged to BlockService and returns whatever the service returns. Create, Append and Insert
 * take JSON and return a string; Delete and Clear take a string and return nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TMMM.Service;

namespace PelmeDor.Common.TMMM.Controller
{
	[AppController("/Memory/Block/Action")]
	public class MemoryBlockActionController
	{
		/// <summary>
		/// Nothing in this class assigns this public field, so it must be set before any call, or
		/// every method throws NullReferenceException.
		/// </summary>
		[AppResource("TransportMemoryBlockActionService")]
		public ITransportMemoryBlockActionService BlockService;

		[AppUri("Create")]
		public string CreateBlock([AppParameter] JToken param)
		{
			return BlockService.CreateBlock(param);
		}

		[AppUri("Append")]
		public string AppendBlock([AppParameter] JToken param)
		{
			return BlockService.AppendBlock(param);
		}

		[AppUri("Insert")]
		public string InsertBlock([AppParameter] JToken param)
		{
			return BlockService.InsertBlock(param);
		}

		[AppUri("Delete")]
		public void DeleteBlock([AppParameter] string param)
		{
			BlockService.DeleteBlock(param);
		}
		
		[AppUri("Clear")]
		public void ClearBlock([AppParameter] string param)
		{
			BlockService.ClearBlock(param);
		}
	}
}
