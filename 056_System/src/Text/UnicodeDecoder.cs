/*
 * Decoder for UnicodeEncoding that copies its byte order at construction and holds one leftover
 * byte between calls, with -1 meaning none; Reset clears it.
 */
namespace System.Text {
	internal sealed class UnicodeDecoder : Decoder {

		internal UnicodeDecoder (UnicodeEncoding encoding) : base (encoding)
		{
			bigEndian = encoding.BigEndian;
			leftOverByte = -1;
		}

		bool bigEndian;
		int leftOverByte;

		internal bool HasLeftOverByte {
			get {
				return leftOverByte != -1;
			}
		}

		internal int LeftOverByte {
			get {
				return leftOverByte;
			}
			set {
				leftOverByte = value;
			}
		}

		public override void Reset () {
			leftOverByte = -1;
			
			base.Reset ();
		}
	}
}
