/*
 * Supplies an integer code taken from the hash of a fixed string.
 */
namespace PelmeDor.Common.TRSM {
    public static class JsonResourceModule {
        public static int GetCode() {
            return "PelmeDor.Common.Json".GetHashCode();
        }
    }
}
