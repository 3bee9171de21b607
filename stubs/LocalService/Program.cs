// Stand-in for the vendor's local hardware service (a host program that drives the machine's
// hardware), on http://localhost:5673/ (127.0.0.1 only). It answers /activex/help, keeps each
// value it is set ("GET /<area>/<item>?set <name> <value>") by path and name, and answers a get
// ("?get <name>") with the kept value, empty when never set. It drives no hardware.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace LocalService
{
    internal static class Program
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        private static void Main()
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:5673/");
            listener.Prefixes.Add("http://127.0.0.1:5673/");
            listener.Start();
            Console.WriteLine("Listening on http://localhost:5673/");
            while (true)
            {
                var context = listener.GetContext();
                string body;
                context.Response.StatusCode = Answer(context.Request.Url.AbsolutePath,
                    Uri.UnescapeDataString(context.Request.Url.Query.TrimStart('?')), out body);
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.ContentType = "text/plain; charset=utf-8";
                try
                {
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
                catch (Exception ex) when (ex is IOException || ex is HttpListenerException)
                {
                    // The client hung up before the answer was written; the next request is served.
                    context.Response.Abort();
                }
            }
        }

        private static int Answer(string path, string query, out string body)
        {
            if (path == "/activex/help")
            {
                body = "activex: /activex/usb and /activex/disk, ?set optimize 0|1";
                return 200;
            }
            string[] words = query.Split(new[] { ' ', '+' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length >= 2 && words[0] == "get")
            {
                string value;
                body = values.TryGetValue(path + " " + words[1], out value) ? value : "";
                return 200;
            }
            if (words.Length == 3 && words[0] == "set")
            {
                values[path + " " + words[1]] = words[2];
                body = "OK";
                return 200;
            }
            body = "Bad request: " + query;
            return 400;
        }
    }
}
