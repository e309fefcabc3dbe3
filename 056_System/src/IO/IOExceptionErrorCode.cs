/*
 * Names fixed negative integer codes for I/O failure kinds; values do not rise in declaration
 * order, so match codes by name, not by position.
 */
namespace System.IO
{
	internal enum IOExceptionErrorCode
	{
		Others = -536870912,
		InvalidDriver = -520093696,
		VolumeNotFound = -469762048,
		PathTooLong = -452984832,
		DirectoryNotEmpty = -436207616,
		PathAlreadyExists = -402653184,
		TooManyOpenHandles = -385875968,
		FileNotFound = -503316480,
		DirectoryNotFound = -486539264,
		UnauthorizedAccess = -419430400
	}
}
