/*============================================================
**
** Class:  NullReferenceException
**
** 
** Purpose: Exception class for accessing null objects.
**
** 
===========================================================*/
namespace System {
	using System;

	/// <summary>
	/// Null-access failure type with only a parameterless constructor.
	/// </summary>
	[Serializable]
	public class NullReferenceException : SystemException {
		public NullReferenceException() {
		}
	}
}
