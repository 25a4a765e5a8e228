using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace FenriVia
{
    public partial class Form1 : Form
    {
        public static Form1 f;
        public long allsize = 0;
        public long downedsize = 0;
        public bool closing = false;

        public Form1()
        {
            InitializeComponent();
            f = this;
        }

        public static void log(string text)
        {
            File.AppendAllText("log.txt", DateTime.Now + " " + text + Environment.NewLine);
        }

        private void Form1_Shown(object sender, EventArgs e)
        {
            new Thread(patch) { IsBackground = true }.Start();
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            closing = true;
        }

        public void patch()
        {
            try
            {
                List<file> files = JsonConvert.DeserializeObject<List<file>>(data.url(data.server + "list.json"));
                files.RemoveAll(x => File.Exists(x.path) && data.getCrc32(x.path) == x.crc);
                foreach (file x in files)
                {
                    WebRequest request = WebRequest.Create(data.server + "files/" + x.path);
                    request.Method = "HEAD";
                    using (WebResponse response = request.GetResponse())
                        allsize += response.ContentLength;
                }
                foreach (file x in files)
                    data.DownloadFileAsync(data.server + "files/" + x.path, x.path);
                BeginInvoke(new Action(() => { label1.Text = "Dosyalar güncel."; }));
            }
            catch (Exception ex)
            {
                log(ex.ToString());
                BeginInvoke(new Action(() => { label1.Text = "Sunucuya bağlanılamadı."; }));
            }
        }
    }
}
