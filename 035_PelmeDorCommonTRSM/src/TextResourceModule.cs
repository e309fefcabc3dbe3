/*
 * Provides a module code computed from the hash of a fixed name.
 */
namespace PelmeDor.Common.TRSM {

    public static class TextResourceModule {
        public static int GetCode() {
            return "PelmeDor.Common.Text".GetHashCode();
        }
    }

}
