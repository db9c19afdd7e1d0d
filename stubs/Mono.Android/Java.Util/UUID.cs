// Stand-in for the Android platform (Mono.Android): java.util.UUID.
using System;

namespace Java.Util
{
    public sealed class UUID : Java.Lang.Object
    {
        private readonly Guid value;

        private UUID(Guid value)
        {
            this.value = value;
        }

        /// <summary>
        /// Bad input throws FormatException here, not IllegalArgumentException as in Java.
        /// </summary>
        public static UUID FromString(string name) => new UUID(Guid.Parse(name));

        public override bool Equals(object obj) => obj is UUID u && u.value == value;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
    }
}
