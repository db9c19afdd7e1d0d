// Stand-in for the ModernHttpClient package: an HttpClientHandler with the members the app names.
using System;
using System.Net.Http;

namespace ModernHttpClient
{
    public delegate void ProgressDelegate(long bytes, long totalBytes, long totalBytesExpected);

    public class NativeMessageHandler : HttpClientHandler
    {
        public bool DisableCaching { get; set; }

        public void RegisterForProgress(HttpRequestMessage request, ProgressDelegate callback)
        {
            throw new NotImplementedException();
        }
    }

    public class Resource
    {
        public class String
        {
            public static int library_name;
        }
    }
}
