using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace calsaRen.Tests
{
    /// <summary>
    /// A web service that a test runs on 127.0.0.1. It answers each request with Reply(request
    /// number) under Status. With FirstPart set, only that many bytes of the reply go out at
    /// first and the rest a moment later, as a network may deliver a reply in parts.
    /// </summary>
    internal sealed class TestService : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        internal readonly List<string> Addresses = new List<string>();
        internal readonly string Prefix;
        internal Func<int, string> Reply;
        internal int Status = 200;
        internal int FirstPart;

        internal TestService()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Prefix = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Prefix);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string body;
                lock (Addresses)
                {
                    Addresses.Add(context.Request.RawUrl);
                    body = Reply(Addresses.Count - 1);
                }
                var bytes = Encoding.UTF8.GetBytes(body);
                var first = FirstPart > 0 ? FirstPart : bytes.Length;
                context.Response.StatusCode = Status;
                try
                {
                    context.Response.OutputStream.Write(bytes, 0, first);
                    if (first < bytes.Length)
                    {
                        context.Response.OutputStream.Flush();
                        Thread.Sleep(300);
                        context.Response.OutputStream.Write(bytes, first, bytes.Length - first);
                    }
                    context.Response.Close();
                }
                catch (Exception)
                {
                    // The client has gone, or the test has stopped the service.
                }
            }
        }
    }
}
