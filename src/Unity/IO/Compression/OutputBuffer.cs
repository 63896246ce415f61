using System;

namespace Unity.IO.Compression
{
	// Writes bits, low bit first, and bytes into the array handed to UpdateBuffer.
	internal class OutputBuffer {
		private byte[] byteBuffer;
		private int pos;
		private uint bitBuf;
		private int bitCount;

		internal void UpdateBuffer(byte[] output) {
			byteBuffer = output;
			pos = 0;
		}

		internal int BytesWritten { get { return pos; } }

		internal int FreeBytes { get { return byteBuffer.Length - pos; } }

		// The bytes that the pending bits will take once flushed.
		internal int BitsInBuffer { get { return (bitCount + 7) / 8; } }

		internal void WriteBits(int n, uint bits) {
			bitBuf |= bits << bitCount;
			bitCount += n;
			while (bitCount >= 8) {
				byteBuffer[pos++] = (byte)bitBuf;
				bitBuf >>= 8;
				bitCount -= 8;
			}
		}

		// Pads the pending bits to the next byte boundary.
		internal void FlushBits() {
			if (bitCount > 0) {
				byteBuffer[pos++] = (byte)bitBuf;
			}
			bitBuf = 0;
			bitCount = 0;
		}

		internal void WriteUInt16(ushort value) {
			byteBuffer[pos++] = (byte)value;
			byteBuffer[pos++] = (byte)(value >> 8);
		}

		internal void WriteBytes(byte[] array, int offset, int count) {
			Array.Copy(array, offset, byteBuffer, pos, count);
			pos += count;
		}
	}
}
