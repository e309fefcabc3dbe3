/*
 * Computes a 16-bit CRC, most significant bit first, from a 256-entry table that the constructor
 * builds once, with a start and final XOR of zero. Call InitChecksum, then Update or
 * UpdateChecksum, then FinishChecksum; BlockChecksum runs all three on one array.
 */
#region Using directives
#endregion

namespace PnConfigLib.Gsd.Interpreter.Checker
{
	internal class Crc16
	{
		private const ushort s_InitValue = 0;
		private const ushort s_XorValue = 0;
		private const uint s_Polynom = 0x4EAB;
		private ushort[] m_Crctable = null;
		private ushort m_Crcvalue = 0;

		public Crc16()
		{
			uint genPoly = s_Polynom;
			m_Crctable = new ushort[256];

			//
			// Computes the CRC table for your polynomial
			//
			for (uint i = 0; i < m_Crctable.Length; ++i)
			{
				uint value = i << 8;
				for (int j = 0; j < 8; j++)
				{
					// If bit 15 was set, the shifted value is XORed with the polynomial; the
					// ushort cast below drops bits 16 and above.
					value = ((value & 0x8000) != 0 ? (genPoly ^ (value << 1)) : (value << 1));
				}
				m_Crctable[i] = (ushort)value;
			}
		}

		public void InitChecksum()
		{
			m_Crcvalue = s_InitValue;
		}

		public void Update(byte data)
		{
			m_Crcvalue = (ushort)((m_Crcvalue << 8) ^ m_Crctable[(m_Crcvalue >> 8) ^ data]);
		}

		public void UpdateChecksum(byte[] data)
		{
			for (int i = 0; i < data.Length; ++i)
			{
				Update(data[i]);
			}
		}

		public ushort FinishChecksum(bool zeroToOne)
		{
			m_Crcvalue ^= s_XorValue;
			// With zeroToOne, a result of 0 is returned as 1.
			if (zeroToOne && m_Crcvalue == 0) m_Crcvalue = 1;
			return m_Crcvalue;
		}

		public ushort BlockChecksum(byte[] data, bool zeroToOne)
		{
			InitChecksum();
			UpdateChecksum(data);
			return FinishChecksum(zeroToOne);
		}
	}
}
