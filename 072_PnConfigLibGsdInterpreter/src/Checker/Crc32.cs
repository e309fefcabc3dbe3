/*
 * Computes a 32-bit CRC the same way as Crc16: table-driven, most significant bit first, with its
 * own polynomial and a start and final XOR of zero. The call order is InitChecksum, then Update or
 * UpdateChecksum, then FinishChecksum, or BlockChecksum alone.
 */
namespace PnConfigLib.Gsd.Interpreter.Checker
{
	internal class Crc32
	{
		private const uint s_InitValue = 0;
		private const uint s_XorValue = 0;
		private const uint s_Polynom = 0xF4ACFB13;
		private uint[] m_Crctable = null;
		private uint m_Crcvalue = 0;

		public Crc32()
		{
			uint genPoly = s_Polynom;
			m_Crctable = new uint[256];

			//
			// Computes the CRC table for your polynomial
			//
			for (uint i = 0; i < m_Crctable.Length; ++i)
			{
				uint value = i << 24;
				for (int j = 0; j < 8; j++)
				{
					value = ((value & 0x80000000) != 0 ? (genPoly ^ (value << 1)) : (value << 1));
				}
				m_Crctable[i] = value;
			}
		}

		public void InitChecksum()
		{
			m_Crcvalue = s_InitValue;
		}

		public void Update(byte data)
		{
			m_Crcvalue = (m_Crcvalue << 8) ^ m_Crctable[(m_Crcvalue >> 24) ^ data];
		}

		public void UpdateChecksum(byte[] data)
		{
			for (int i = 0; i < data.Length; ++i)
			{
				Update(data[i]);
			}
		}

		public uint FinishChecksum()
		{
			m_Crcvalue ^= s_XorValue;
			// Unlike Crc16, a result of 0 always becomes 1, so this method never returns 0.
			if (m_Crcvalue == 0) m_Crcvalue = 1;
			return m_Crcvalue;
		}

		public uint BlockChecksum(byte[] data)
		{
			InitChecksum();
			UpdateChecksum(data);
			return FinishChecksum();
		}
	}
}
