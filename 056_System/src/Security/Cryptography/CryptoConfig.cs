using System;
using System.Collections;


//
//  This class is used for configuration default and handling of Cryptography.
//  Each algorithm name maps to a factory that creates the implementation object.
// 

namespace System.Security.Cryptography {
    /// <summary>
    /// Maps algorithm names to factories. A lookup needs the exact key, including case, because the
    /// Hashtable is built with default comparison.
    /// </summary>
    public class CryptoConfig {

        // The hashtables are initialized in the static constructor below.
        private static Hashtable providers;

        private class ProviderItem {
            internal ProviderFactoryMethod Create;
            internal ProviderItem(ProviderFactoryMethod create) {
                Create = create;
            }
        }

        delegate object ProviderFactoryMethod();

        /// <summary>
        ///     Create a new instance of a cryptographic provider.
        ///
        /// <param name="name">The cryptographic provider's name or a fully qualified Type name of the class</param>
        /// </summary>
        public static Object CreateFromName(String name) {
            if(name==null)
                throw new ArgumentNullException();

            // An unknown name returns null instead of throwing.
            object result = providers[name];
            if(result == null) {
                return null;
            }
            
            ProviderItem item = (ProviderItem)result;
            // Each call runs the factory, so it returns a new provider object every time.
            return item.Create();
        }

        /// <summary>
        ///     Create a new instance of a specified cryptographic provider.
        ///
        /// <param name="name">The cryptographic provider's name.</param>
        /// <param name="args">Arguments passed to the provider that is being constructed.</param>
        /// </summary>
        ///
        public static object CreateFromName(string name, params object[] args) {
            // The args are ignored; this gives the same result as the single-argument overload.
            return CreateFromName(name);
        }

        static CryptoConfig() {
            providers = new Hashtable();
            // Both the short name and the full type name map to the same factory. Adding a key
            // that is already present throws ArgumentException.
            providers.Add("MD5", new ProviderItem(new ProviderFactoryMethod(MD5CryptoServiceProvider.CreateInternal)));
            providers.Add("System.Security.Cryptography.MD5", new ProviderItem(new ProviderFactoryMethod(MD5CryptoServiceProvider.CreateInternal)));
        }
    }
}
