/*
 * A generic option whose CreateValue produces a plain DCPValue with the same Name and Length and
 * its own copy of the bytes. An option with null or empty bytes produces a value whose bytes are
 * null.
 */
namespace TorvoLin.P600.DCP
{
    public class DCPOption : DCPValue, IDCPOption
    {
        public virtual IDCPValue CreateValue()
        {
            IDCPValue value = new DCPValue();
            value.Name = Name;
            value.Length = Length;

            var bytes = Bytes;
            if (bytes == null)
            {
            }
            else if (bytes.Length == 0)
            {
            }
            else
            {
                int count = bytes.Length;
                byte[] data = new byte[count];
                for (int i = 0; i < count; i++)
                {
                    data[i] = bytes[i];
                }
                value.Bytes = data;
            }
            return value;
        }
    }
}
