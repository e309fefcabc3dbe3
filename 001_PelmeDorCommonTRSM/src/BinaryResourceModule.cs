/*
 * Returns the hash code of a fixed module-name string as this module's integer code.
 */
namespace PelmeDor.Common.TRSM {
    public static class BinaryResourceModule {
        public static int GetCode() {
            return "PelmeDor.Common.Binary".GetHashCode();
        }
    }
}
