namespace System {
/// <summary>
/// Every query is a placeholder that ignores the handle and returns null, false or zero, so callers
/// must treat those as no information.
/// </summary>
internal static class FieldInfoInternal 
{
	// return the metadata/info type
	public static unsafe void* GetTypeInfo (void *rthandle) {
		return null;
	}

	// return the value: true if it's a literal (not valid for other flags)
	public static unsafe bool IsLiteral (void *rthandle) {
		return false;
	}

	// return the value: true if it's a static field
	public static unsafe bool IsStatic (void *rthandle) {
		return false;
	}

	// return the value: if true, it is a literal or it is an instance field
	public static unsafe bool IsInstance (void *rthandle) {
		return false;
	}

	// return the value: returns pointer to RVA data
	// Valid only for static fields, literal fields or instance extern fields 
	public static unsafe void* GetInitData (void *rthandle) {
		return null;
	}

	// return the value: position in fields set
	public static unsafe uint GetOffset (void *rthandle) {
		return 0;
	}

	// return the value: pointer to the name, in UTF8, lenght also returned
	public static unsafe byte* GetName (void *rthandle, ref int length) {
		// length is never written; check for a null return before reading it.
		return null;
	}

	// Get the literal data.
	public static unsafe bool GetLiteral (void *rthandle, ref int val) {
		// val is left unchanged; false means no literal was read.
		return false;
	}
	public static unsafe bool GetLiteral (void *rthandle, ref long val) {
		return false;
	}
	public static unsafe bool GetLiteral (void *rthandle, ref double val) {
		return false;
	}
	public static unsafe bool GetLiteral (void *rthandle, ref float val) {
		return false;
	}
}

}
