/*
 * Builds a frame ready to be filled: new sender and receiver address values, an ethertype created
 * from DCPEthertype.Option5448, a data frame with version V0001 and a header, and a new FCS value.
 */
namespace TorvoLin.P600.DCP
{
    /// <summary>네트워크 통신을 위해 사용되는 DCP Frame</summary>
    public class DCPFrame : DCPProtocolFrame._DCPValue
    {
        /// <summary>DCP Frame 생성자</summary>
        public DCPFrame()
        {
            Sender = new DCPAddress._DCPValue();
            Receiver = new DCPAddress._DCPValue();
            Ethertype = DCPEthertype.Option5448.CreateValue() as DCPEthertype._DCPValue;
            var data = new DCPDataFrame._DCPValue();
            data.Version = DCPVersion.V0001.CreateValue() as DCPVersion._DCPValue;
            // Only the length field is set on the header. Frame type, mark and XID stay null and
            // serialize as zero bytes until assigned.
            var header = new DCPFrameHeader._DCPValue();
            header.DCPLength = new DCPLength._DCPValue();
            data.Header = header;
            Data = data;
            FCS = new DCPFCS._DCPValue();
        }
    }
}
