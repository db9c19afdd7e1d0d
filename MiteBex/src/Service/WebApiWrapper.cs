using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace MiteBex.Service
{
    /// <summary>
    /// Wraps the Quaviza API
    /// </summary>
    internal class WebApiWrapper
    {
        private static string _apiUrl = Environment.GetEnvironmentVariable("QUAVIZA_API_URL") ?? "https://api.facade.example/v1/";

        /// <summary>
        /// Executes the specified method of the Quaviza API. The result is returned as a string (Mostly on json format).
        /// </summary>
        /// <param name="token">A Token object as returned by Login. If token is null body is used to authenticate.</param>
        /// <param name="method">GET, POST, PUT or DELETE</param>
        /// <param name="body">A dictionary of credentials or body of such type as the destination API expects.</param>
        internal static string Execute(Model.Token token, string url, string method, string body)
        {
            var task = Task.Run(() => ExecuteAsync(token, url, method, body));
            // Blocking on a pool thread via Task.Run keeps the awaited continuations off the
            // caller's context, so the wait does not deadlock on a UI thread.
            task.Wait();
            // Never throws for HTTP or I/O failures, since ExecuteAsync catches them; a null
            // result means the call failed.
            return task.Result;
        }

        internal static async Task<string> ExecuteAsync(Model.Token token, string url, string method, string body)
        {
            try
            {
                // The url is appended as-is to the base address, so it should not start with a
                // slash or it produces a double slash after "v1".
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(_apiUrl + url));
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = method;

                // With no token no Authorization header is sent, so the body alone carries any
                // credentials.
                if (token != null)
                    httpWebRequest.Headers[HttpRequestHeader.Authorization] = "Bearer " + token.Access_token;

                // A null or empty body skips opening the request stream entirely, which is what
                // GET and DELETE need.
                if (!String.IsNullOrEmpty(body))
                {
                    var stream = await httpWebRequest.GetRequestStreamAsync();
                    using (var streamWriter = new StreamWriter(stream))
                    {
                        streamWriter.Write(body);
                        streamWriter.Flush();
                        streamWriter.Dispose();
                    }
                }

                // A non-success status makes GetResponseAsync throw a WebException, so error
                // responses end up in the catch below rather than being returned as text.
                using (var response = await httpWebRequest.GetResponseAsync())
                {
                    using (var responseStream = response.GetResponseStream())
                    {
                        using (var streamReader = new StreamReader(responseStream))
                        {
                            var result = await streamReader.ReadToEndAsync();
                            return result;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                (e as WebException)?.Response?.Dispose();
                // Errors are only written to debug output; callers see null and cannot tell a
                // network failure from a server error.
                System.Diagnostics.Debug.WriteLine("******************ERROR*(2)********************");
                System.Diagnostics.Debug.WriteLine(e.Message);
                System.Diagnostics.Debug.WriteLine(e.StackTrace);

                // Only two levels of inner exception are printed; deeper causes are dropped.
                if (e.InnerException != null)
                {
                    System.Diagnostics.Debug.WriteLine("INNER EXCEPTION");
                    System.Diagnostics.Debug.WriteLine(e.InnerException.Message);
                    System.Diagnostics.Debug.WriteLine(e.InnerException.StackTrace);

                    if (e.InnerException.InnerException != null)
                    {
                        System.Diagnostics.Debug.WriteLine("INNER EXCEPTION");
                        System.Diagnostics.Debug.WriteLine(e.InnerException.InnerException.Message);
                        System.Diagnostics.Debug.WriteLine(e.InnerException.InnerException.StackTrace);
                    }
                }

                // Null is the single failure signal of this method; a successful empty response
                // returns an empty string, not null.
                return null;
            }
        }

        /// <summary>
        /// Executes the specified method of the Quaviza API.
        /// </summary>
        /// <param name="token">A Token object as returned by Login. If token is null body is used to authenticate.</param>
        /// <param name="method">GET, POST, PUT or DELETE</param>
        /// <param name="body">A dictionary of credentials or body of such type as the destination API expects.</param>
        internal static bool ExecuteNonQuery(Model.Token token, string url, string method, string body)
        {
            var task = Task.Run(() => ExecuteNonQueryAsync(token, url, method, body));
            task.Wait();
            return task.Result;
        }

        internal static async Task<bool> ExecuteNonQueryAsync(Model.Token token, string url, string method, string body)
        {
            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(_apiUrl + url));
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = method;

                if (token != null)
                    httpWebRequest.Headers[HttpRequestHeader.Authorization] = "Bearer " + token.Access_token;

                if (!String.IsNullOrEmpty(body))
                {
                    var stream = await httpWebRequest.GetRequestStreamAsync();
                    using (var streamWriter = new StreamWriter(stream))
                    {
                        streamWriter.Write(body);
                        streamWriter.Flush();
                        streamWriter.Dispose();
                    }
                }

                // Any non-2xx status throws here, so the comparison below mostly separates 200
                // from other success codes such as 201 or 204, which yield false.
                var response = await httpWebRequest.GetResponseAsync();
                using (var httpWebResponse = (HttpWebResponse) response)
                {
                    return (httpWebResponse.StatusCode == HttpStatusCode.OK);
                }
            }
            catch (Exception e)
            {
                (e as WebException)?.Response?.Dispose();
                System.Diagnostics.Debug.WriteLine("******************ERROR*(3)********************");
                System.Diagnostics.Debug.WriteLine(e.Message);
                System.Diagnostics.Debug.WriteLine(e.StackTrace);
                // Every failure, including an exception while building the request, reports false.
                return false;
            }
        }
    }
}
