/*
 * Holds a date and time of day as seven separate 16-bit fields, year down to millisecond.
 */
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using Microsoft.Win32;

namespace System
{
	internal struct DateTime2xx
	{
		private short year;
		private short month;
		private short day;
		private short hour;
		private short minute;
		private short second;
		private short millisecond;
	}
}
