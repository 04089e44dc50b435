/*
 * Converts between MessagePack bytes and plain boxed .NET values without any type schema. Pack
 * walks a value recursively through MsgPackWriter: nil, primitive numbers and booleans,
 * IDictionary instances and KeyValuePair arrays as maps, and other arrays as arrays. Any other
 * type throws NotSupportedException. Unpack reads one value with MsgPackReader and rebuilds it as
 * boxed numbers, bools, byte arrays, object arrays and Dictionary<object, object>. The two
 * directions are not symmetric: strings cannot be packed, and raw data unpacks as byte[].
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;

namespace MsgPack
{
	public class BoxingPacker
	{
		static BoxingPacker()
		{
			// Open generic KeyValuePair<,> definition, cached once for comparison against array
			// element types in Pack.
			BoxingPacker.KeyValuePairDefinitionType = typeof(KeyValuePair<object, object>).GetGenericTypeDefinition();
		}

		public void Pack(Stream strm, object o)
		{
			MsgPackWriter writer = new MsgPackWriter(strm);
			this.Pack(writer, o);
		}

		public byte[] Pack(object o)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				this.Pack(stream, o);
				// ToArray copies only the bytes written, not the stream's whole internal buffer.
				return stream.ToArray();
			}
		}

		/// <summary>
		/// Dispatches on the runtime type. The primitive branch matches exact types, so char,
		/// IntPtr and UIntPtr reach the final NotSupportedException.
		/// </summary>
		private void Pack(MsgPackWriter writer, object o)
		{
			if (o == null)
			{
				writer.WriteNil();
				return;
			}
			Type type = o.GetType();
			if (type.IsPrimitive)
			{
				if (type.Equals(typeof(int)))
				{
					writer.Write((int)o);
					return;
				}
				if (type.Equals(typeof(uint)))
				{
					writer.Write((uint)o);
					return;
				}
				if (type.Equals(typeof(float)))
				{
					writer.Write((float)o);
					return;
				}
				if (type.Equals(typeof(double)))
				{
					writer.Write((double)o);
					return;
				}
				if (type.Equals(typeof(long)))
				{
					writer.Write((long)o);
					return;
				}
				if (type.Equals(typeof(ulong)))
				{
					writer.Write((ulong)o);
					return;
				}
				if (type.Equals(typeof(bool)))
				{
					writer.Write((bool)o);
					return;
				}
				if (type.Equals(typeof(byte)))
				{
					writer.Write((byte)o);
					return;
				}
				if (type.Equals(typeof(sbyte)))
				{
					writer.Write((sbyte)o);
					return;
				}
				if (type.Equals(typeof(short)))
				{
					writer.Write((short)o);
					return;
				}
				if (!type.Equals(typeof(ushort)))
				{
					throw new NotSupportedException();
				}
				writer.Write((ushort)o);
				return;
			}
			else
			{
				// Checked before arrays. The entry count becomes the map header, and each key and
				// value is packed in turn, recursing into nested containers.
				IDictionary dictionary = o as IDictionary;
				if (dictionary != null)
				{
					writer.WriteMapHeader(dictionary.Count);
					foreach (DictionaryEntry dictionaryEntry in dictionary)
					{
						this.Pack(writer, dictionaryEntry.Key);
						this.Pack(writer, dictionaryEntry.Value);
					}
					return;
				}
				// Anything that is not an array is rejected here, including string and List<T>.
				if (!type.IsArray)
				{
					throw new NotSupportedException();
				}
				Array array = (Array)o;
				Type elementType = type.GetElementType();
				// An element type such as KeyValuePair<string, int> has the cached definition, so
				// the array is written as a map, with Key and Value read by reflection from each
				// boxed pair.
				if (elementType.IsGenericType && elementType.GetGenericTypeDefinition().Equals(BoxingPacker.KeyValuePairDefinitionType))
				{
					PropertyInfo keyProperty = elementType.GetProperty("Key");
					PropertyInfo valueProperty = elementType.GetProperty("Value");
					writer.WriteMapHeader(array.Length);
					for (int i = 0; i < array.Length; i++)
					{
						object pair = array.GetValue(i);
						this.Pack(writer, keyProperty.GetValue(pair, null));
						this.Pack(writer, valueProperty.GetValue(pair, null));
					}
					return;
				}
				writer.WriteArrayHeader(array.Length);
				for (int j = 0; j < array.Length; j++)
				{
					this.Pack(writer, array.GetValue(j));
				}
				return;
			}
		}

		public object Unpack(Stream strm)
		{
			MsgPackReader reader = new MsgPackReader(strm);
			return this.Unpack(reader);
		}

		/// <summary>
		/// Reads only the size bytes that start at offset in buf.
		/// </summary>
		public object Unpack(byte[] buf, int offset, int size)
		{
			using (MemoryStream memoryStream = new MemoryStream(buf, offset, size))
			{
				return this.Unpack(memoryStream);
			}
		}

		public object Unpack(byte[] buf)
		{
			return this.Unpack(buf, 0, buf.Length);
		}

		/// <summary>
		/// Reads exactly one value. A stream that ends first, or a prefix not listed below, gives
		/// FormatException. Containers recurse once per element, so nested data is consumed
		/// depth-first.
		/// </summary>
		private object Unpack(MsgPackReader reader)
		{
			if (!reader.Read())
			{
				throw new FormatException();
			}
			switch (reader.Type)
			{
				case TypePrefixes.PositiveFixNum:
				case TypePrefixes.NegativeFixNum:
				case TypePrefixes.Int8:
				case TypePrefixes.Int16:
				case TypePrefixes.Int32:
					return reader.ValueSigned;
				case TypePrefixes.Int64:
					return reader.ValueSigned64;
				case TypePrefixes.UInt8:
				case TypePrefixes.UInt16:
				case TypePrefixes.UInt32:
					return reader.ValueUnsigned;
				case TypePrefixes.UInt64:
					return reader.ValueUnsigned64;
				case TypePrefixes.Nil:
					return null;
				case TypePrefixes.False:
					return false;
				case TypePrefixes.True:
					return true;
				case TypePrefixes.Float:
					return reader.ValueFloat;
				case TypePrefixes.Double:
					return reader.ValueDouble;
				// Raw data is returned as bytes, so MessagePack strings come back as byte[] for
				// the caller to decode.
				case TypePrefixes.FixRaw:
				case TypePrefixes.Raw16:
				case TypePrefixes.Raw32:
				{
					byte[] raw = new byte[reader.Length];
					reader.ReadValueRaw(raw, 0, raw.Length);
					return raw;
				}
				case TypePrefixes.FixArray:
				case TypePrefixes.Array16:
				case TypePrefixes.Array32:
				{
					object[] items = new object[reader.Length];
					for (int i = 0; i < items.Length; i++)
					{
						items[i] = this.Unpack(reader);
					}
					return items;
				}
				case TypePrefixes.FixMap:
				case TypePrefixes.Map16:
				case TypePrefixes.Map32:
				{
					// Keys go in through Add, so a duplicate key throws ArgumentException, and a
					// nil key, which unpacks as null, throws ArgumentNullException.
					IDictionary<object, object> dictionary = new Dictionary<object, object>((int)reader.Length);
					int length = (int)reader.Length;
					for (int j = 0; j < length; j++)
					{
						object key = this.Unpack(reader);
						object value = this.Unpack(reader);
						dictionary.Add(key, value);
					}
					return dictionary;
				}
			}
			throw new FormatException();
		}

		private static Type KeyValuePairDefinitionType;
	}
}
