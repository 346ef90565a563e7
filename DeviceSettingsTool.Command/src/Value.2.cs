/*
 * Wraps a single int, float, string or byte array, or nothing, in an immutable object whose typed
 * accessors return null when the stored type does not match. Any byte sequence is copied into an
 * array when the object is built. Equality compares the stored runtime types first and then the
 * payloads by type. Implicit conversions let callers pass plain values where a Value is expected.
 */
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command
{
    public class Value
    {
        /// <summary>
        /// Shared instance with no payload, for which IsNull returns true and GetValueType returns
        /// null.
        /// </summary>
        public static readonly Value Empty = new Value(); 

        private readonly object _value;
        public Value()
        {
            _value = null!;
        }

        public Value(int value)
        {
            _value = value;
        }

        public Value(float value)
        {
            _value = value;
        }

        public Value(string value)
        {
            _value = value;
        }

        public Value(IEnumerable<byte> value)
        {
            // ToArray copies the sequence, so later changes to the source do not alter this value,
            // and AsBytes finds a byte[] whether a list or an array was passed.
            _value = value.ToArray();
        }

        public System.Type? GetValueType()
        {
            if(_value == null)
            {
                return null;
            }
            return _value.GetType();
        }

        public bool IsNull()
        {
            if(_value == null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each accessor returns null unless the stored type matches exactly: a Value built from 3
        /// gives AsInteger 3 but AsFloat null, because a boxed int does not unbox as float?.
        /// </summary>
        public int? AsInteger() => _value as int?;
        public float? AsFloat() => _value as float?;
        public string? AsString() => _value as string;
        public byte[]? AsBytes() => _value as byte[];
        public override string ToString()
        {
            return _value.ToString()!;
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as Value);
        }

        public bool Equals(Value? value)
        {
            return this == value;
        }

        public override int GetHashCode()
        {
            return _value?.GetHashCode() ?? 0;
        }

        public static bool operator ==(Value? v1, Value? v2)
        {
            if (ReferenceEquals(v1, v2))
            {
                return true;
            }
            if (v1 is null || v2 is null)
            {
                return false;
            }
            // Values of different stored types are never equal, so Value(1) and Value(1f) compare
            // false, while two empty payloads compare true.
            var type = v1.GetValueType();
            if (type != v2.GetValueType())
            {
                return false;
            }
            if (type == null)
            {
                return true;
            }

            if(type == typeof(int))
            {
                return v1.AsInteger() == v2.AsInteger();
            }
            if (type == typeof(float))
            {
                return v1.AsFloat() == v2.AsFloat();
            }
            if (type == typeof(string))
            {
                return v1.AsString() == v2.AsString();
            }
            // Only byte arrays reach this line, because no constructor stores any other type, and
            // their contents are compared element by element.
            return v1.AsBytes()!.SequenceEqual(v2.AsBytes()!);
        }

        public static bool operator !=(Value? v1, Value? v2)
        {
            return !(v1 == v2);
        }
        public static implicit operator Value(int value)
        {
            return new Value(value);
        }
        public static implicit operator Value(float value)
        {
            return new Value(value);
        }
        public static implicit operator Value(string value)
        {
            return new Value(value);
        }
        public static implicit operator Value(byte[] value)
        {
            return new Value(value);
        }
        /// <summary>
        /// Goes through the IEnumerable&lt;byte&gt; constructor, so the list is copied.
        /// </summary>
        public static implicit operator Value(List<byte> value)
        {
            return new Value(value);
        }



    }
}
