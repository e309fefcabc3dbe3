/*
 * The base for every DCP type and value, holding only a name and a byte length. Both are virtual
 * so subclasses can compute them, as composite values do for Length.
 */
namespace TorvoLin.P600.DCP
{
    public class DCPType : IDCPType
    {
        private string __Name;
        public virtual string Name
        {
            get
            {
                return __Name;
            }
            set
            {
                __Name = value;
            }
        }

        private int __Length;
        public virtual int Length
        {
            get
            {
                return __Length;
            }
            set
            {
                __Length = value;
            }
        }
    }
}
