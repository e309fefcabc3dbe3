namespace JalsaRix
{
	using System;
	using System.Iec61131Lib;
	using Eclr.Pcos;

	/// <summary>
	/// containing the eCLR specific applicatiion event methods. Within these methods
	/// you can insert any kind of C# code to react on the application events.
	/// </summary>
	public class __ApplicationEvents
	{

		/// <summary>
		/// the event method called by the eCLR Execution Environment 
		/// after a warm start was performed.
		/// </summary>
		public static void WarmStart()
		{
		}

		/// <summary>
		/// the event method called by the eCLR Execution Environment
		/// after a hot start was performed. 
		/// </summary>
		public static void HotStart()
		{
		}

		/// <summary>
		/// the event method called by the eCLR Execution Environment as soon 
		/// as the eCLR Manager receives a stop request by the eCOS Control Task.
		/// </summary>
		public static void Stop()
		{
		}
	}
}
