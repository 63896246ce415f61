using System;

namespace Unity.IO.Compression
{
	internal class CopyEncoder {
		private const int PaddingSize = 5;
		private const int MaxUncompressedBlockSize = 65536;

		//copy bytes from the input stream to the output.
		//copy stops after we have copied as much as we can
		public void GetBlock(DeflateInput input, OutputBuffer output, bool isFinal) {
			int len = 0;
			if (input != null) {
				// Five bytes are reserved for the header and LEN/NLEN; capping at 65531 keeps LEN
				// within a ushort.
				len = Math.Min(input.Count, output.FreeBytes - PaddingSize - output.BitsInBuffer);

				if(len > MaxUncompressedBlockSize - PaddingSize)
					len = MaxUncompressedBlockSize - PaddingSize;
			}
			if (isFinal) {
				// Three bits: the final flag, then block type 00 for stored data.
				output.WriteBits(3, 1);
			} else {
				output.WriteBits(3, 0);
			}
			// Stored data must start on a byte boundary.
			output.FlushBits(); //emit any pending bits

			WriteLenNLen(unchecked((ushort)len), output); //write the len and nlen

			if (input != null && len > 0) {
				output.WriteBytes(input.Buffer, input.StartIndex, len);
				input.ConsumeBytes(len);
			}
		}

		private void WriteLenNLen(ushort len, OutputBuffer output) {
			output.WriteUInt16(len);
			// NLEN is the one's complement of LEN, e.g. 5 gives 0xFFFA.
			ushort complement = (ushort) ~len;
			output.WriteUInt16(complement);
		}

	}
}
