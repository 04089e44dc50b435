/*
 * Turns one scalar value into MessagePack bytes and back, through MsgPackWriter and MsgPackReader.
 * Arrays and maps throw NotSupportedException in both directions.
 */
using System;
using System.IO;
using System.Text;

namespace MsgPack
{
	public class ObjectPacker
	{
		public byte[] Pack(object o)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				this.Pack(new MsgPackWriter(stream), o);
				return stream.ToArray();
			}
		}

		private void Pack(MsgPackWriter writer, object o)
		{
			// ulong is handled before the primitive case because Convert.ToInt64 overflows above
			// long.MaxValue.
			switch (o)
			{
				case null:
					writer.WriteNil();
					return;
				case bool b:
					writer.Write(b);
					return;
				case float f:
					writer.Write(f);
					return;
				case double d:
					writer.Write(d);
					return;
				case ulong u:
					writer.Write(u);
					return;
				case string s:
					writer.Write(s);
					return;
			}
			if (o.GetType().IsPrimitive)
			{
				// Other primitives, such as int, byte or char, go through long, so the writer
				// picks the smallest form.
				writer.Write(Convert.ToInt64(o));
				return;
			}
			// Non-primitive values throw here, including enums and decimal.
			throw new NotSupportedException();
		}

		public T Unpack<T>(byte[] buf)
		{
			using (MemoryStream stream = new MemoryStream(buf))
			{
				return (T)this.Unpack(new MsgPackReader(stream), typeof(T));
			}
		}

		private object Unpack(MsgPackReader reader, Type t)
		{
			// An empty buffer throws FormatException.
			if (!reader.Read())
			{
				throw new FormatException();
			}
			object value;
			switch (reader.Type)
			{
				case TypePrefixes.Nil:
					return null;
				case TypePrefixes.False:
				case TypePrefixes.True:
					return reader.Type == TypePrefixes.True;
				case TypePrefixes.FixRaw:
				case TypePrefixes.Raw16:
				case TypePrefixes.Raw32:
				{
					byte[] raw = new byte[reader.Length];
					reader.ReadValueRaw(raw, 0, raw.Length);
					// Raw bytes always come back as a string with no ChangeType, so Unpack<int> on
					// a string fails at the cast in Unpack<T>.
					return Encoding.UTF8.GetString(raw);
				}
				case TypePrefixes.FixArray:
				case TypePrefixes.Array16:
				case TypePrefixes.Array32:
				case TypePrefixes.FixMap:
				case TypePrefixes.Map16:
				case TypePrefixes.Map32:
					throw new NotSupportedException();
				case TypePrefixes.Int64:
					value = reader.ValueSigned64;
					break;
				case TypePrefixes.UInt8:
				case TypePrefixes.UInt16:
				case TypePrefixes.UInt32:
					value = reader.ValueUnsigned;
					break;
				case TypePrefixes.UInt64:
					value = reader.ValueUnsigned64;
					break;
				case TypePrefixes.Float:
					value = reader.ValueFloat;
					break;
				case TypePrefixes.Double:
					value = reader.ValueDouble;
					break;
				default:
					// The default covers fixnums and Int8, Int16 and Int32, all read as int.
					value = reader.ValueSigned;
					break;
			}
			// ChangeType narrows or widens the value; a UInt8 200 read as uint becomes 200 for
			// Unpack<byte>. A value out of range throws OverflowException. Nil returns null before
			// this line, and casting null to a value type throws.
			return t == typeof(object) ? value : Convert.ChangeType(value, t);
		}
	}
}
