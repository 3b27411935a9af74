// Stand-in for Nancy 1.x (no registry serves it): the case-insensitive dynamic dictionaries that hold
// route captures, query-string and form values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Globalization;

namespace Nancy
{
    /// <summary>
    /// Offers only the indexer, Keys, dynamic member access and key enumeration, whereas Nancy's
    /// dictionary also implements IDictionary&lt;string, object&gt;, with members such as Count,
    /// ContainsKey and Remove, as well as ToDictionary.
    /// </summary>
    public class DynamicDictionary : DynamicObject, IEnumerable<string>
    {
        private readonly Dictionary<string, DynamicDictionaryValue> _values =
            new Dictionary<string, DynamicDictionaryValue>(StringComparer.OrdinalIgnoreCase);

        public dynamic this[string name]
        {
            get
            {
                DynamicDictionaryValue value;
                return _values.TryGetValue(name, out value) ? value : new DynamicDictionaryValue(null);
            }
            set
            {
                _values[name] = value is DynamicDictionaryValue ? (DynamicDictionaryValue)value : new DynamicDictionaryValue(value);
            }
        }

        public IEnumerable<string> Keys
        {
            get { return _values.Keys; }
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = this[binder.Name];
            return true;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            this[binder.Name] = value;
            return true;
        }

        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return _values.Keys;
        }

        public IEnumerator<string> GetEnumerator()
        {
            return _values.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// A value that is never null itself: a missing key gives one whose HasValue is false. Only
    /// the conversion to string is a C# operator (so values passed to string parameters bind);
    /// the other conversions go through TryConvert.
    /// </summary>
    public class DynamicDictionaryValue : DynamicObject, IConvertible
    {
        private readonly object _value;

        public DynamicDictionaryValue(object value)
        {
            _value = value;
        }

        public bool HasValue
        {
            get { return _value != null; }
        }

        public object Value
        {
            get { return _value; }
        }

        public static implicit operator string(DynamicDictionaryValue dynamicValue)
        {
            return dynamicValue._value == null ? null : Convert.ToString(dynamicValue._value, CultureInfo.InvariantCulture);
        }

        public static bool operator ==(DynamicDictionaryValue dynamicValue, object compareValue)
        {
            if (ReferenceEquals(dynamicValue, null))
            {
                return compareValue == null;
            }

            var other = compareValue as DynamicDictionaryValue;
            if (other != null)
            {
                compareValue = other._value;
            }

            if (dynamicValue._value == null)
            {
                return compareValue == null;
            }

            return dynamicValue._value.Equals(compareValue) ||
                   (compareValue != null && Convert.ToString(dynamicValue._value, CultureInfo.InvariantCulture) == Convert.ToString(compareValue, CultureInfo.InvariantCulture));
        }

        public static bool operator !=(DynamicDictionaryValue dynamicValue, object compareValue)
        {
            return !(dynamicValue == compareValue);
        }

        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            return _value == null ? 0 : _value.GetHashCode();
        }

        public override string ToString()
        {
            return _value == null ? base.ToString() : Convert.ToString(_value, CultureInfo.InvariantCulture);
        }

        public override bool TryConvert(ConvertBinder binder, out object result)
        {
            result = ConvertTo(binder.Type);
            return true;
        }

        private object ConvertTo(Type type)
        {
            var underlying = Nullable.GetUnderlyingType(type);
            if (_value == null)
            {
                return underlying != null || !type.IsValueType ? null : Activator.CreateInstance(type);
            }

            if (type.IsInstanceOfType(_value))
            {
                return _value;
            }

            var target = underlying ?? type;
            var text = Convert.ToString(_value, CultureInfo.InvariantCulture);

            if (target == typeof(string))
            {
                return text;
            }

            if (target == typeof(bool))
            {
                // Any text that is not "true" or "false" counts as true.
                bool parsed;
                return bool.TryParse(text, out parsed) ? parsed : true;
            }

            if (underlying != null && string.IsNullOrEmpty(text))
            {
                return null;
            }

            if (target.IsEnum)
            {
                return Enum.Parse(target, text, true);
            }

            if (target == typeof(Guid))
            {
                return Guid.Parse(text);
            }

            if (target == typeof(object))
            {
                return _value;
            }

            return TypeDescriptor.GetConverter(target).ConvertFromInvariantString(text);
        }

        public TypeCode GetTypeCode()
        {
            return _value == null ? TypeCode.Empty : Type.GetTypeCode(_value.GetType());
        }

        public bool ToBoolean(IFormatProvider provider) { return (bool)ConvertTo(typeof(bool)); }
        public byte ToByte(IFormatProvider provider) { return Convert.ToByte(_value, provider); }
        public char ToChar(IFormatProvider provider) { return Convert.ToChar(_value, provider); }
        public DateTime ToDateTime(IFormatProvider provider) { return Convert.ToDateTime(_value, provider); }
        public decimal ToDecimal(IFormatProvider provider) { return Convert.ToDecimal(_value, provider); }
        public double ToDouble(IFormatProvider provider) { return Convert.ToDouble(_value, provider); }
        public short ToInt16(IFormatProvider provider) { return Convert.ToInt16(_value, provider); }
        public int ToInt32(IFormatProvider provider) { return Convert.ToInt32(_value, provider); }
        public long ToInt64(IFormatProvider provider) { return Convert.ToInt64(_value, provider); }
        public sbyte ToSByte(IFormatProvider provider) { return Convert.ToSByte(_value, provider); }
        public float ToSingle(IFormatProvider provider) { return Convert.ToSingle(_value, provider); }
        public string ToString(IFormatProvider provider) { return Convert.ToString(_value, provider); }
        public object ToType(Type conversionType, IFormatProvider provider) { return ConvertTo(conversionType); }
        public ushort ToUInt16(IFormatProvider provider) { return Convert.ToUInt16(_value, provider); }
        public uint ToUInt32(IFormatProvider provider) { return Convert.ToUInt32(_value, provider); }
        public ulong ToUInt64(IFormatProvider provider) { return Convert.ToUInt64(_value, provider); }
    }
}
