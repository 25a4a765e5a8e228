/*
 * Provides HTTP text requests, file downloads and CRC32 hashing for the patcher. url retries a
 * request up to three times and also stores the HTML-decoded body in webData. DownloadFileAsync
 * streams a file into a temporary name next to the target, then swaps it into place. While
 * streaming, it adds to Form1.f.downedsize and posts label and progress-bar updates to the form,
 * so Form1.f.allsize should hold the total before downloads start.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;

namespace FenriVia
{
    public static class data
    {
        public static string server = "http://patch-server.example/Patcher/";
        /// <summary>
        /// Overwritten by each successful url call, so it only ever holds the latest response body.
        /// </summary>
        public static String webData = "";
        /// <summary>
        /// Per-file progress, truncated to an integer from 0 to 100; for example, 512 of 2048 bytes
        /// gives 25.
        /// </summary>
        public static int downloadPercentage = 0;

        /// <summary>
        /// Sends a GET, or a form-encoded POST when post is non-empty. Returns the body only for a
        /// 200 OK response; any other status that does not throw returns an empty string.
        /// </summary>
        public static String url(string address, String post = "", bool log = false, bool checkLogined = true)
        {
            string data = "";
            try
            {
                int sayac = 0;
                // A throwing attempt waits 200 ms and retries; the third failure is rethrown. Any
                // response that does not throw ends the loop, even a non-OK one.
                while (sayac < 3)
                {
                    try
                    {
                        try
                        {
                            // The callback is process-wide, so it affects every later
                            // HttpWebRequest, not just this one.
                            ServicePointManager.ServerCertificateValidationCallback =
                     new RemoteCertificateValidationCallback(AcceptValidCertificates);
                        }
                        catch { }

                        string requestUrl = address;
                        var request = (HttpWebRequest)WebRequest.Create(requestUrl);
                        if (post != "")
                        {
                            // Encoding.ASCII replaces non-ASCII characters with '?', and
                            // ContentLength must equal the byte count written below.
                            byte[] buffer = System.Text.Encoding.ASCII.GetBytes(post);
                            request.Method = "POST";
                            request.ContentType = "application/x-www-form-urlencoded";
                            request.ContentLength = buffer.Length;
                            using (var stream = request.GetRequestStream())
                            {
                                stream.Write(buffer, 0, buffer.Length);
                            }
                        }
                        using (var response = (HttpWebResponse)request.GetResponse())
                        {
                            if (response.StatusCode == HttpStatusCode.OK)
                            {
                                Stream stream = response.GetResponseStream();
                                StreamReader reader = null;
                                // Uses the charset from the response header when present;
                                // otherwise StreamReader falls back to its default UTF-8 handling.
                                if (String.IsNullOrWhiteSpace(response.CharacterSet))
                                    reader = new StreamReader(stream);
                                else reader = new StreamReader(stream, Encoding.GetEncoding(response.CharacterSet));
                                webData = reader.ReadToEnd();
                                // Turns entities such as &amp; back into & before the text is
                                // returned.
                                webData = WebUtility.HtmlDecode(webData);
                                data = webData;
                                response.Close();
                                reader.Close();
                            }
                        }
                        break;
                    }
                    catch (Exception e2)
                    {
                        sayac++;
                        System.Threading.Thread.Sleep(200);
                        if (sayac == 3) throw e2;
                    }
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
            return data;
        }

        public static bool AcceptValidCertificates(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Runs synchronously on the calling thread until the file is moved into place; only the UI
        /// updates are posted with BeginInvoke.
        /// </summary>
        public static void DownloadFileAsync(string url, string path)
        {
            try
            {
                long gelen = 0;
                long size = 0;
                WebClient web = new WebClient();
                Random rnd = new Random();
                int ran = rnd.Next(0, 5000);
                // The random suffix from 0 to 4999 names the partial file, for example
                // "dir/a.bin_temp123".
                string tempText = "_temp" + ran.ToString();
                using (Stream input = web.OpenRead(url))
                {
                    // Only '/' is treated as a separator, so a path using only backslashes creates
                    // no directory.
                    if (path.Contains("/"))
                    {
                        if (!Directory.Exists(path.Substring(0, path.LastIndexOf("/"))))
                            Directory.CreateDirectory(path.Substring(0, path.LastIndexOf("/")));
                    }
                    using (FileStream output = new FileStream(path + tempText, FileMode.Append))
                    {
                        int bytesRead = 0;
                        // int.Parse throws if Content-Length is missing, which reaches the outer
                        // handler. The buffer is the full size plus 10000, so large reads are
                        // allowed.
                        size = int.Parse(web.ResponseHeaders[HttpResponseHeader.ContentLength]);
                        byte[] buffer = new byte[size + 10000];

                        Form1.f.BeginInvoke(new Action(() =>
                        {
                            Form1.f.label1.Text = "İndiriliyor: " + path;
                        }));
                        while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            output.Write(buffer, 0, bytesRead);
                            gelen += bytesRead;
                            Form1.f.downedsize += bytesRead;
                            // For example, 300 of 1200 bytes gives 0.25, stored as 25.
                            float percentage = (float)gelen / size;


                            downloadPercentage = (int)Math.Truncate(percentage * 100f);

                            try
                            {
                                Form1.f.BeginInvoke(new Action(() =>
                                {
                                    // Reads downedsize when the posted action runs, not when it
                                    // was queued. The width is scaled so 100 percent maps to 636;
                                    // for example, 50 percent gives 318.
                                    float totalPercent = ((float)Form1.f.downedsize / (float)Form1.f.allsize) * 100.0f;
                                    int progressBarOut = (int)(totalPercent / 100.0f * 636.0f);
                                    Form1.f.label2.Text = "%" + ((int)totalPercent).ToString();
                                    Form1.f.pictureBox3.Width = progressBarOut;
                                }));
                            }
                            catch { }

                        }
                        try
                        {
                            Form1.f.BeginInvoke(new Action(() =>
                            {
                                Form1.f.label1.Text = "";
                                Form1.f.label2.Text = "";
                            }));
                        }
                        catch { }



                        try
                        {
                            if (path.Contains("/"))
                            {
                                if (!Directory.Exists(path.Substring(0, path.LastIndexOf("/"))))
                                    Directory.CreateDirectory(path.Substring(0, path.LastIndexOf("/")));
                            }
                            // The stream must be closed before the move. File.Move fails if the
                            // target exists, hence the delete first. A failure here is only logged
                            // and leaves the temp file behind.
                            output.Close();
                            File.Delete(path);
                            File.Move(path + tempText, path);
                        }
                        catch (Exception ex2)
                        {
                            Form1.log(ex2.ToString());
                        }

                    }


                }
            }
            catch (Exception ex1)
            {
                // Any download error ends the process, silently if the form is closing, otherwise
                // after a message box.
                if (Form1.f.closing)
                {
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
                MessageBox.Show("Error while file downloading. ->" + ex1.Message);
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
        }
        /// <summary>
        /// Builds a lowercase hex string, two characters per hash byte, so a byte of 0x0A becomes
        /// "0a". File.Open throws if the file does not exist.
        /// </summary>
        public static string getCrc32(string path)
        {
            DamienG.Security.Cryptography.Crc32 crc32 = new DamienG.Security.Cryptography.Crc32();
            FileStream fs = File.Open(path, FileMode.Open);

            String hashString = "";
            foreach (byte b in crc32.ComputeHash(fs))
            {
                hashString += b.ToString("x2").ToLower();
            }
            fs.Close();
            return hashString;
        }
    }
}
