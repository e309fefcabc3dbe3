/*
 * Forwards collection, total-memory and finalizer-suppression requests to GCInternal; generation
 * numbers are accepted but ignored, and MaxGeneration and CollectionCount report zero.
 */
using System;
using System.Runtime.ConstrainedExecution;

namespace System {
public static class GC {
	public static int MaxGeneration {
		get { return 0; }
	}

	public static void Collect () {
		GCInternal.Collect ();
    }

	public static void Collect (int generation) {
		GCInternal.Collect ();
	}

	public static long GetTotalMemory (bool forceFullCollection) {
		// A forced request collects before GCInternal is asked for memory, so the figure reflects
		// the heap after collection.
		if (forceFullCollection) {
			Collect ();
			WaitForPendingFinalizers ();
		}
		return GCInternal.GetTotalMemory ();
	}

	public static void SuppressFinalize (object obj) {
		if (obj == null)
			throw new ArgumentNullException ();
		GCInternal.SuppressFinalize (obj);
    }

	// this is an helper method to be able to simplify regression testing
	public static void WaitForPendingFinalizers () {
		// this is currently a no-op
    }
    
    public static int CollectionCount(int generation) {
        // Negative generations are rejected even though every accepted one yields zero.
        if (generation < 0)
            throw new ArgumentOutOfRangeException();
        return 0;
    }
}
}
