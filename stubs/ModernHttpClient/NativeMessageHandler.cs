// Stand-in for the ModernHttpClient package: an HttpClientHandler that reports download progress while a response body is read.
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ModernHttpClient
{
    public delegate void ProgressDelegate(long bytes, long totalBytes, long totalBytesExpected);

    public class NativeMessageHandler : HttpClientHandler
    {
        private readonly ConcurrentDictionary<HttpRequestMessage, ProgressDelegate> progress = new ConcurrentDictionary<HttpRequestMessage, ProgressDelegate>();

        /// <summary>
        /// Nothing in this stub reads DisableCaching, so it has no effect; the package's handler
        /// uses it to bypass its response cache.
        /// </summary>
        public bool DisableCaching { get; set; }

        public void RegisterForProgress(HttpRequestMessage request, ProgressDelegate callback)
        {
            progress[request] = callback;
        }

        /// <summary>
        /// The request goes through the managed HttpClientHandler, not through the platform's
        /// native HTTP stack that the package uses.
        /// </summary>
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
            if (progress.TryRemove(request, out var callback))
            {
                var content = response.Content;
                var body = new ProgressStream(await content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false), callback, content.Headers.ContentLength ?? -1);
                response.Content = new StreamContent(body);
                foreach (var header in content.Headers)
                    response.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            return response;
        }

        // Calls back after each read with the bytes just read, all read so far and the length the server announced (-1 if none).
        private sealed class ProgressStream : Stream
        {
            private readonly Stream inner;
            private readonly ProgressDelegate callback;
            private readonly long expected;
            private long total;

            public ProgressStream(Stream inner, ProgressDelegate callback, long expected)
            {
                this.inner = inner;
                this.callback = callback;
                this.expected = expected;
            }

            private int Report(int read)
            {
                if (read > 0)
                    callback(read, total += read, expected);
                return read;
            }

            public override int Read(byte[] buffer, int offset, int count) => Report(inner.Read(buffer, offset, count));

            public override async ValueTask<int> ReadAsync(System.Memory<byte> buffer, CancellationToken cancellationToken = default) => Report(await inner.ReadAsync(buffer, cancellationToken).ConfigureAwait(false));

            public override bool CanRead => true;
            public override bool CanSeek => false;
            public override bool CanWrite => false;
            public override long Length => throw new System.NotSupportedException();
            public override long Position { get => total; set => throw new System.NotSupportedException(); }
            public override void Flush() { }
            public override long Seek(long offset, SeekOrigin origin) => throw new System.NotSupportedException();
            public override void SetLength(long value) => throw new System.NotSupportedException();
            public override void Write(byte[] buffer, int offset, int count) => throw new System.NotSupportedException();

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                    inner.Dispose();
                base.Dispose(disposing);
            }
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
