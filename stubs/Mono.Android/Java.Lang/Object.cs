// Stand-in for the Android platform (Mono.Android): java.lang base types.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Releases nothing here; in Mono.Android, disposing frees the object's Java peer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public static implicit operator Object(int value)
        {
            return new Integer(value);
        }
    }

    public class Exception : System.Exception
    {
        public Exception(string message) : base(message) { }

        public void PrintStackTrace()
        {
            Console.Error.WriteLine(this);
        }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message) { }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message) { }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message) { }
    }

    public class SecurityException : RuntimeException
    {
        public SecurityException(string message) : base(message) { }
    }

    /// <summary>
    /// Equals, GetHashCode and ToString are not overridden, so ToString gives the type name and two
    /// Integers with the same value are unequal, unlike java.lang.Integer.
    /// </summary>
    public sealed class Integer : Object, IConvertible
    {
        private readonly int value;

        public Integer(int value)
        {
            this.value = value;
        }

        public int IntValue() => value;

        private IConvertible C => value;
        TypeCode IConvertible.GetTypeCode() => TypeCode.Int32;
        bool IConvertible.ToBoolean(IFormatProvider p) => C.ToBoolean(p);
        byte IConvertible.ToByte(IFormatProvider p) => C.ToByte(p);
        char IConvertible.ToChar(IFormatProvider p) => C.ToChar(p);
        DateTime IConvertible.ToDateTime(IFormatProvider p) => C.ToDateTime(p);
        decimal IConvertible.ToDecimal(IFormatProvider p) => C.ToDecimal(p);
        double IConvertible.ToDouble(IFormatProvider p) => C.ToDouble(p);
        short IConvertible.ToInt16(IFormatProvider p) => C.ToInt16(p);
        int IConvertible.ToInt32(IFormatProvider p) => value;
        long IConvertible.ToInt64(IFormatProvider p) => value;
        sbyte IConvertible.ToSByte(IFormatProvider p) => C.ToSByte(p);
        float IConvertible.ToSingle(IFormatProvider p) => C.ToSingle(p);
        string IConvertible.ToString(IFormatProvider p) => C.ToString(p);
        object IConvertible.ToType(Type t, IFormatProvider p) => C.ToType(t, p);
        ushort IConvertible.ToUInt16(IFormatProvider p) => C.ToUInt16(p);
        uint IConvertible.ToUInt32(IFormatProvider p) => C.ToUInt32(p);
        ulong IConvertible.ToUInt64(IFormatProvider p) => C.ToUInt64(p);
    }
}
