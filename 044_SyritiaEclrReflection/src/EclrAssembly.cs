/*
 * Wraps one unmanaged assembly handle together with the metadata it came from. It exposes the
 * assembly's name, version, metadata size and native flag, and enumerates its types as EclrType
 * objects that share the same metadata. Every public member first calls CheckDisposed, so once
 * Dispose has released the handle any further access throws ObjectDisposedException.
 */
using System;
using Syritia.Eclr.Reflection.Internal;

namespace Syritia.Eclr.Reflection
{
	public class EclrAssembly : Disposable
	{
	    private MetaData metaData;
	    private eCLRAssembly @unmanaged;

	    internal EclrAssembly(MetaData metaData, eCLRAssembly unmanaged)
		{
		    this.metaData = metaData;
		    this.@unmanaged = unmanaged;
		}

	    protected override void Dispose(bool disposing)
	    {
	        if (disposing)
	        {
	            // DisposeAndNull clears the field before releasing it, so a second Dispose finds
	            // null and does not release the handle twice.
	            DisposeAndNull(ref @unmanaged);
	            metaData = null;
	        }

	        base.Dispose(disposing);
	    }

	    public bool IsNative
	    {
	        get
	        {
                CheckDisposed();
                return @unmanaged.IsNative();
	        }
	    }

	    public uint MetaSize
	    {
	        get
	        {
	            CheckDisposed();
                return @unmanaged.GetMetaSize();
	        }
	    }

	    public string Name
	    {
	        get
	        {
                CheckDisposed();
                return @unmanaged.GetName();
	        }
	    }

	    public Version Version
	    {
	        get
	        {
                CheckDisposed();
                uint revision = 0;
                uint build = 0;
                uint datestamp = 0;
                uint major = 0;
                @unmanaged.GetVersion(ref major, ref datestamp, ref build, ref revision);
                return new Version((int)major, (int)datestamp, (int)build, (int)revision);
	        }
	    }

	    public Type[] GetTypes()
	    {
	        CheckDisposed();
	        // Positions where the unmanaged side returns no type stay null, so the array length
	        // always equals the reported type count.
	        var types = new Type[@unmanaged.GetTypeAmount()];
	        for (uint index = 0; index < types.Length; index++)
	        {
	            var unmanagedType = @unmanaged.GetType(index);
	            if (unmanagedType != null)
	            {
	                types[index] = new EclrType(metaData, unmanagedType);
	            }
	        }
	        return types;
	    }
	}
}
