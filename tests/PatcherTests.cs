using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace FenriVia
{
    // One class: the tests share data.server and the working folder, and Mono's forms need one thread at a time.
    public class PatcherTests
    {
        static int freePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        static string serve(Func<HttpListenerRequest, string> answer)
        {
            string address = "http://127.0.0.1:" + freePort() + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(address);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext c = listener.GetContext();
                    byte[] body = Encoding.UTF8.GetBytes(answer(c.Request));
                    c.Response.ContentLength64 = body.Length;
                    if (c.Request.HttpMethod != "HEAD") c.Response.OutputStream.Write(body, 0, body.Length);
                    c.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return address;
        }

        static Form1 window()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
            Form1 form = new Form1();
            IntPtr handle = form.Handle; // BeginInvoke needs the window handle
            return form;
        }

        [Fact]
        public void crc32_is_the_usual_hex()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "123456789");
            Assert.Equal("cbf43926", data.getCrc32(path));
        }

        [Fact]
        public void url_posts_the_body_and_decodes_the_answer()
        {
            string got = null;
            string address = serve(r => { got = new StreamReader(r.InputStream).ReadToEnd(); return "a &amp; b"; });
            Assert.Equal("a & b", data.url(address, "x=1"));
            Assert.Equal("x=1", got);
        }

        [Fact]
        public void url_throws_after_three_tries()
        {
            Stopwatch watch = Stopwatch.StartNew();
            Assert.Throws<WebException>(() => data.url("http://127.0.0.1:" + freePort() + "/"));
            Assert.True(watch.ElapsedMilliseconds >= 600);
        }

        [Fact]
        public void patch_fetches_missing_and_outdated_files_only()
        {
            Form1 form = window();
            File.WriteAllText("same.txt", "same");
            File.WriteAllText("old.txt", "old");
            string list = "[{\"path\":\"same.txt\",\"crc\":\"" + data.getCrc32("same.txt") + "\"},"
                + "{\"path\":\"old.txt\",\"crc\":\"0\"},{\"path\":\"sub/missing.txt\",\"crc\":\"0\"}]";
            List<string> asked = new List<string>();
            data.server = serve(r =>
            {
                lock (asked) asked.Add(r.Url.AbsolutePath);
                return r.Url.AbsolutePath == "/list.json" ? list : "new " + r.Url.AbsolutePath;
            });
            form.patch();
            Assert.Equal("new /files/old.txt", File.ReadAllText("old.txt"));
            Assert.Equal("new /files/sub/missing.txt", File.ReadAllText("sub/missing.txt"));
            Assert.DoesNotContain("/files/same.txt", asked);
            Assert.Equal(44, form.allsize);
            Assert.Equal(44, form.downedsize);
        }

        [Fact]
        public void download_goes_on_when_the_window_is_gone()
        {
            Form1 form = window();
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            ManualResetEvent closed = new ManualResetEvent(false);
            new Thread(() =>
            {
                Socket s = server.AcceptSocket();
                s.Send(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\n\r\n"));
                closed.WaitOne();
                s.Send(new byte[] { 97 });
                while (form.downedsize == 0) Thread.Sleep(10);
                s.Send(new byte[] { 98 });
            }) { IsBackground = true }.Start();
            Thread download = new Thread(() => data.DownloadFileAsync("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/", "a.txt"));
            download.Start();
            while (form.label1.Text == "") System.Windows.Forms.Application.DoEvents();
            form.Dispose();
            closed.Set();
            download.Join();
            Assert.Equal("ab", File.ReadAllText("a.txt"));
        }

        [Fact]
        public void patch_logs_when_the_server_is_away()
        {
            Form1 form = window();
            data.server = "http://127.0.0.1:" + freePort() + "/";
            form.patch();
            Assert.Contains("WebException", File.ReadAllText("log.txt"));
            Assert.Equal(new[] { "log.txt" }, Directory.GetFileSystemEntries(".").Select(Path.GetFileName));
        }
    }
}
