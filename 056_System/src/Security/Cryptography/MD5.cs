/*
 * Abstract base for MD5 hashes that fixes the hash size at 128 bits and creates concrete instances
 * by name through CryptoConfig.
 */
namespace System.Security.Cryptography {
    public abstract class MD5 : HashAlgorithm
    {
		protected MD5 () {
			HashSizeValue = 128;
		}

        public static MD5 Create()
        {
            return Create("System.Security.Cryptography.MD5");
        }

        public static new MD5 Create(string name)
        {
            return (MD5) CryptoConfig.CreateFromName(name);
        }
    }
}
