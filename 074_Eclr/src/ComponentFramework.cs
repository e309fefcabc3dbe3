namespace Eclr {

    using System;
    using System.Collections;

    /// <summary>
    /// Helper class serving as a service locator
    /// for a simple componenet framework.
    /// </summary>
    [Managed]
    public static class ComponentFramework {
        /// <summary>
        /// Registers a service instance for the given service type.
        /// </summary>
        public static void AddService(Type serviceType, object serviceInstance) {
            // When every slot is taken the array doubles, so a full 16-entry table grows to 32;
            // existing entries keep their order and index.
            if (size >= services.Length) {
                DictionaryEntry[] newServices = new DictionaryEntry[services.Length*2];
                System.Array.Copy(services,newServices,services.Length);
                services = newServices;
            }
            // Duplicate types are not rejected; a second registration is appended and GetService
            // keeps returning the earlier one.
            services[size].Key = serviceType;
            services[size].Value = serviceInstance;
            size++;
        }

        /// <summary>
        /// Removes every entry whose key equals serviceType, shifting later entries down to keep
        /// the occupied range packed at 0..size-1.
        /// </summary>
        public static void RemoveService(Type serviceType) {
            for (int i=0; i< size; i++) {
                if (serviceType.Equals(services[i].Key)) {
                    size--;
                    for (int j=i; j < size; j++) {
                        services[j] = services[j+1];
                    }
                    // Recheck the same index, because the entry shifted into it has not been
                    // compared yet.
                    i--;
                }
            }
        }

        /// <summary>
        /// Returns a particular service instance that has been
        /// previousely registered.
        /// </summary>
        /// <param name="serviceType">
        /// the type of the requested service
        /// </param>
        /// <returns>
        /// service instance or null if no such service could be found.
        /// </returns>
        [Export]
        public static object GetService(Type serviceType) {
            // our lookup is only linear because we assume few services
            for (int i = 0; i < size; i++) {
                // serviceType must not be null; calling Equals on it would throw.
                if (serviceType.Equals(services[i].Key)) {
                    return services[i].Value;
                }
            }
            // we didn't find it
            return null;
        }

        /// <summary>
        /// Entries are appended in registration order and lookup is linear, so the earliest
        /// matching registration wins.
        /// </summary>
        private static DictionaryEntry[] services = new DictionaryEntry[16];
        private static int size = 0; // 0 entries
    }
}
