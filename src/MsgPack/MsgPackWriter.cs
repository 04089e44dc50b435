/*
 * Writes MessagePack to the stream. Each value is a prefix byte followed by a big-endian payload,
 * in the smallest form that holds it. Strings are written as UTF-8 raw bytes after a length
 * header. Arrays and maps get only their header, and the caller writes their elements after it.
 */
using System;
using System.IO;
using System.Text;

namespace MsgPack
{
	public class MsgPackWriter
	{
		public MsgPackWriter(Stream strm)
		{
			this.strm = strm;
		}

		/// <summary>
		/// Fills buf from index n down to 1, one low byte at a time. A UInt16 of 0x1234 is written
		/// as the prefix, 0x12, 0x34. At most 8 payload bytes fit after the prefix.
		/// </summary>
		private void Put(TypePrefixes prefix, ulong v, int n)
		{
			Span<byte> buf = stackalloc byte[9];
			buf[0] = (byte)prefix;
			for (int i = n; i > 0; i--, v >>= 8)
			{
				buf[i] = (byte)v;
			}
			this.strm.Write(buf.Slice(0, n + 1));
		}

		/// <summary>
		/// Short lengths are ORed into the fix prefix. Longer ones use the prefixes just below and
		/// above p16 for the 8-bit and 32-bit length forms. For strings, 0 to 31 is fix, 32 to 255
		/// is 8-bit and up to 65535 is 16-bit. Arrays and maps pass max8 equal to maxFix, so a
		/// count of 16 goes straight to the 16-bit form.
		/// </summary>
		private void Header(TypePrefixes fix, int maxFix, int max8, TypePrefixes p16, int len)
		{
			if (len <= maxFix)
			{
				this.Put(fix | (TypePrefixes)len, 0, 0);
			}
			else if (len <= max8)
			{
				this.Put(p16 - 1, (ulong)len, 1);
			}
			else if (len <= ushort.MaxValue)
			{
				this.Put(p16, (ulong)len, 2);
			}
			else
			{
				this.Put(p16 + 1, (ulong)len, 4);
			}
		}

		public void WriteNil()
		{
			this.Put(TypePrefixes.Nil, 0, 0);
		}

		public void Write(bool v)
		{
			this.Put(v ? TypePrefixes.True : TypePrefixes.False, 0, 0);
		}

		public void Write(ulong v)
		{
			if (v <= 0x7f)
			{
				// Values 0 to 0x7f are their own prefix byte.
				this.Put((TypePrefixes)v, 0, 0);
			}
			else if (v <= byte.MaxValue)
			{
				this.Put(TypePrefixes.UInt8, v, 1);
			}
			else if (v <= ushort.MaxValue)
			{
				this.Put(TypePrefixes.UInt16, v, 2);
			}
			else if (v <= uint.MaxValue)
			{
				this.Put(TypePrefixes.UInt32, v, 4);
			}
			else
			{
				this.Put(TypePrefixes.UInt64, v, 8);
			}
		}

		public void Write(long v)
		{
			if (v >= 0)
			{
				this.Write((ulong)v);
			}
			else if (v >= -32)
			{
				// Values from -32 to -1 cast to the bytes 0xe0 to 0xff, a negative fixnum; -1 is
				// written as 0xff.
				this.Put((TypePrefixes)(byte)v, 0, 0);
			}
			else if (v >= sbyte.MinValue)
			{
				// Put keeps only the low bytes of the two's-complement value, so -200 as Int16 is
				// written as 0xff 0x38.
				this.Put(TypePrefixes.Int8, (ulong)v, 1);
			}
			else if (v >= short.MinValue)
			{
				this.Put(TypePrefixes.Int16, (ulong)v, 2);
			}
			else if (v >= int.MinValue)
			{
				this.Put(TypePrefixes.Int32, (ulong)v, 4);
			}
			else
			{
				this.Put(TypePrefixes.Int64, (ulong)v, 8);
			}
		}

		public void Write(int v)
		{
			this.Write((long)v);
		}

		public void Write(uint v)
		{
			this.Write((ulong)v);
		}

		public void Write(short v)
		{
			this.Write((long)v);
		}

		public void Write(ushort v)
		{
			this.Write((ulong)v);
		}

		public void Write(sbyte v)
		{
			this.Write((long)v);
		}

		public void Write(byte v)
		{
			this.Write((ulong)v);
		}

		public void Write(float v)
		{
			this.Put(TypePrefixes.Float, (uint)BitConverter.SingleToInt32Bits(v), 4);
		}

		public void Write(double v)
		{
			this.Put(TypePrefixes.Double, (ulong)BitConverter.DoubleToInt64Bits(v), 8);
		}

		public void Write(string v)
		{
			// The header counts UTF-8 bytes, not characters, so "é" gets length 2.
			byte[] bytes = Encoding.UTF8.GetBytes(v);
			this.Header(TypePrefixes.FixRaw, 31, byte.MaxValue, TypePrefixes.Raw16, bytes.Length);
			this.strm.Write(bytes, 0, bytes.Length);
		}

		public void WriteArrayHeader(int len)
		{
			this.Header(TypePrefixes.FixArray, 15, 15, TypePrefixes.Array16, len);
		}

		public void WriteMapHeader(int len)
		{
			this.Header(TypePrefixes.FixMap, 15, 15, TypePrefixes.Map16, len);
		}

		private Stream strm;
	}
}
