/*
 * Integer role codes kept as constants, numbered one to four.
 */
namespace TorvoLin
{
    public static class UserRoleEnum
    {
        public const int Developer = 1;
        public const int Tester = 2;
        public const int Internal = 3;
        public const int Official = 4;
    }
}
