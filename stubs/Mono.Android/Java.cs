// Stands in for the Java side of Mono.Android (Java.Lang, Java.IO, Java.Util) and Android.Runtime: only the members the app calls.
using System;

namespace Java.Lang
{
    public class Object
    {
        public Object() { }
        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }
        // An array handed where a Java object is expected (IValueCallback.OnReceiveValue(new Uri[]{..})).
        public Object[] Items { get; private set; }
        public static implicit operator Object(Object[] items) => new Object { Items = items };
    }
    public class Exception : System.Exception { public Exception(string message = null) : base(message) { } }
    public class RuntimeException : Exception { public RuntimeException(string message = null) : base(message) { } }
    public class IllegalArgumentException : RuntimeException { public IllegalArgumentException(string message = null) : base(message) { } }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { Path = path; }
        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public override string ToString() => Path;
    }
}

namespace Java.Util
{
    public class TimeZone : Java.Lang.Object
    {
        // The machine's zone, as an IANA id ("America/Sao_Paulo").
        public static TimeZone Default
        {
            get
            {
                var id = TimeZoneInfo.Local.Id;
                if (!id.Contains('/') && TimeZoneInfo.TryConvertWindowsIdToIanaId(id, out var iana)) id = iana;
                return new TimeZone { ID = id };
            }
        }
        public string ID { get; private set; }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }
}
