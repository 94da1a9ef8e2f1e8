/*
 * Serves in-memory strings over HTTP on a loopback port. The constructor starts the listener and a
 * background loop. Each request path, without its leading slash, is looked up in files, and
 * Dispose stops the listener, which ends the loop.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

/// <summary>A content host on this machine for the tests: it serves the files it is given by path.</summary>
sealed class ContentServer : IDisposable
{
    readonly HttpListener mListener = new HttpListener();
    public readonly Dictionary<string, string> files = new Dictionary<string, string>();
    public readonly string url;

    public ContentServer()
    {
        // Binding port 0 makes the system pick a free port, which is released again for
        // HttpListener to claim.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        url = "http://127.0.0.1:" + port + "/";
        mListener.Prefixes.Add(url);
        mListener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (mListener.IsListening)
        {
            HttpListenerContext context;
            // GetContextAsync throws once the listener is stopped, and that ends the loop.
            try { context = await mListener.GetContextAsync(); } catch (Exception) { return; }
            string body;
            if (files.TryGetValue(context.Request.Url.AbsolutePath.TrimStart('/'), out body))
            {
                byte[] data = Encoding.UTF8.GetBytes(body);
                context.Response.OutputStream.Write(data, 0, data.Length);
            }
            else context.Response.StatusCode = 404;
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        mListener.Stop();
    }
}
