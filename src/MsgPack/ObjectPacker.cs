using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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
				case byte[] bytes:
					writer.Write(bytes);
					return;
				case IDictionary dictionary:
					writer.WriteMapHeader(dictionary.Count);
					foreach (DictionaryEntry entry in dictionary)
					{
						this.Pack(writer, entry.Key);
						this.Pack(writer, entry.Value);
					}
					return;
				case IList list:
					writer.WriteArrayHeader(list.Count);
					foreach (object item in list)
					{
						this.Pack(writer, item);
					}
					return;
			}
			Type type = o.GetType();
			if (type.IsPrimitive || type.IsEnum)
			{
				writer.Write(Convert.ToInt64(o));
				return;
			}
			FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance);
			writer.WriteMapHeader(fields.Length);
			foreach (FieldInfo field in fields)
			{
				writer.Write(field.Name);
				this.Pack(writer, field.GetValue(o));
			}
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
					return t == typeof(byte[]) ? raw : Encoding.UTF8.GetString(raw);
				}
				case TypePrefixes.FixArray:
				case TypePrefixes.Array16:
				case TypePrefixes.Array32:
				{
					int n = (int)reader.Length;
					Type elementType = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : typeof(object);
					IList list = t.IsArray || t == typeof(object) ? Array.CreateInstance(elementType, n) : (IList)Activator.CreateInstance(t);
					for (int i = 0; i < n; i++)
					{
						object item = this.Unpack(reader, elementType);
						if (list.IsFixedSize)
						{
							list[i] = item;
						}
						else
						{
							list.Add(item);
						}
					}
					return list;
				}
				case TypePrefixes.FixMap:
				case TypePrefixes.Map16:
				case TypePrefixes.Map32:
				{
					int n = (int)reader.Length;
					if (t == typeof(object) || typeof(IDictionary).IsAssignableFrom(t))
					{
						IDictionary dictionary = (IDictionary)Activator.CreateInstance(t == typeof(object) ? typeof(Dictionary<object, object>) : t);
						Type[] args = t.IsGenericType ? t.GetGenericArguments() : new Type[] { typeof(object), typeof(object) };
						for (int i = 0; i < n; i++)
						{
							object key = this.Unpack(reader, args[0]);
							dictionary[key] = this.Unpack(reader, args[1]);
						}
						return dictionary;
					}
					object o = Activator.CreateInstance(t);
					for (int i = 0; i < n; i++)
					{
						FieldInfo field = t.GetField((string)this.Unpack(reader, typeof(string)), BindingFlags.Public | BindingFlags.Instance);
						object fieldValue = this.Unpack(reader, field == null ? typeof(object) : field.FieldType);
						if (field != null)
						{
							field.SetValue(o, fieldValue);
						}
					}
					return o;
				}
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
					value = reader.ValueSigned;
					break;
			}
			return t == typeof(object) ? value : t.IsEnum ? Enum.ToObject(t, value) : Convert.ChangeType(value, t);
		}
	}
}
