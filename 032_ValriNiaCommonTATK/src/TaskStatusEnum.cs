/*
 * Integer task status codes, matching the int type of ITTMainWorker.Status.
 */
namespace ValriNia.Common.TATK
{
    public class TaskStatusEnum
    {
        public const int Skip = 0;
        public const int Running = 1;
        public const int Busy = 2;
        public const int Stop = 3;
    }
}
