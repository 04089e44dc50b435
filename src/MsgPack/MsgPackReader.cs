/*
 * Reads MessagePack one header at a time. Each Read sets Type, and either Length for raw, array
 * and map values or a scalar kept in one long, which the Value properties reinterpret. Read does
 * not consume a raw value's payload bytes; the caller must take them with ReadValueRaw before the
 * next Read. Read returns false only when the stream ends before a header byte.
 */
using System;
using System.IO;

namespace MsgPack
{
	public class MsgPackReader
	{
		public MsgPackReader(Stream strm)
		{
			this.strm = strm;
		}

		public TypePrefixes Type { get; private set; }

		public uint Length { get; private set; }

		public int ValueSigned
		{
			get { return (int)this.value; }
		}

		public long ValueSigned64
		{
			get { return this.value; }
		}

		public uint ValueUnsigned
		{
			get { return (uint)this.value; }
		}

		public ulong ValueUnsigned64
		{
			get { return (ulong)this.value; }
		}

		public float ValueFloat
		{
			// Uses the low 32 bits, which hold a Float's raw bit pattern.
			get { return BitConverter.Int32BitsToSingle((int)this.value); }
		}

		public double ValueDouble
		{
			get { return BitConverter.Int64BitsToDouble(this.value); }
		}

		/// <summary>
		/// Builds a big-endian number; the bytes 0x01 0x02 give 258. A short stream throws
		/// EndOfStreamException.
		/// </summary>
		private ulong Take(int n)
		{
			ulong v = 0;
			for (int i = 0; i < n; i++)
			{
				int b = this.strm.ReadByte();
				if (b < 0)
				{
					throw new EndOfStreamException();
				}
				v = v << 8 | (uint)b;
			}
			return v;
		}

		// str8 is reported as Raw16, a raw kind BoxingPacker reads.
		public bool Read()
		{
			int b = this.strm.ReadByte();
			if (b < 0)
			{
				return false;
			}
			if (b <= 0x7f || b >= (int)TypePrefixes.NegativeFixNum)
			{
				this.Type = b <= 0x7f ? TypePrefixes.PositiveFixNum : TypePrefixes.NegativeFixNum;
				// The sbyte cast gives the fixnum's value: 0x05 gives 5 and 0xff gives -1.
				this.value = (sbyte)b;
				return true;
			}
			if (b <= 0xbf)
			{
				this.Type = b <= 0x8f ? TypePrefixes.FixMap : b <= 0x9f ? TypePrefixes.FixArray : TypePrefixes.FixRaw;
				// Maps and arrays keep their count in the low 4 bits, and raw values their byte
				// length in the low 5 bits. For example, 0xa5 is a raw value of 5 bytes.
				this.Length = (uint)(b & (b <= 0x9f ? 0x0f : 0x1f));
				return true;
			}
			this.Type = (TypePrefixes)b;
			switch (this.Type)
			{
				case TypePrefixes.Nil:
				case TypePrefixes.False:
				case TypePrefixes.True:
					break;
				case TypePrefixes.Str8:
					this.Length = (uint)this.Take(1);
					this.Type = TypePrefixes.Raw16;
					break;
				case TypePrefixes.Raw16:
				case TypePrefixes.Array16:
				case TypePrefixes.Map16:
					this.Length = (uint)this.Take(2);
					break;
				case TypePrefixes.Raw32:
				case TypePrefixes.Array32:
				case TypePrefixes.Map32:
					this.Length = (uint)this.Take(4);
					break;
				case TypePrefixes.UInt8:
				case TypePrefixes.UInt16:
				case TypePrefixes.UInt32:
				case TypePrefixes.UInt64:
				case TypePrefixes.Float:
				case TypePrefixes.Double:
					// UInt8 through UInt64 read 1, 2, 4 or 8 bytes, doubling per prefix step.
					// Float and Double keep their bits unconverted in value.
					this.value = (long)this.Take(this.Type == TypePrefixes.Float ? 4 : this.Type == TypePrefixes.Double ? 8 : 1 << (b - (int)TypePrefixes.UInt8));
					break;
				case TypePrefixes.Int8:
					this.value = (sbyte)this.Take(1);
					break;
				case TypePrefixes.Int16:
					// The signed casts sign-extend, so Int16 bytes 0xff 0xfe give -2.
					this.value = (short)this.Take(2);
					break;
				case TypePrefixes.Int32:
					this.value = (int)this.Take(4);
					break;
				case TypePrefixes.Int64:
					this.value = (long)this.Take(8);
					break;
				default:
					// Any other prefix byte throws instead of being skipped.
					throw new FormatException();
			}
			return true;
		}

		public void ReadValueRaw(byte[] buf, int offset, int count)
		{
			// ReadExactly throws if the stream ends before count bytes.
			this.strm.ReadExactly(buf, offset, count);
		}

		private Stream strm;

		private long value;
	}
}
