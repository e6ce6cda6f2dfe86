// STAND-IN for the vendor's web site, which can't be had here: the campaigns that advertisers order
// for a shop, their media files, the shop's upload of results, and the licence server. Only what
// the desktop program calls. A small HTTP server on a loopback port:
//   mono VendorSite.exe <port> <data folder>
// The data folder holds:
//   accounts.txt    the known accounts, one a line
//   campaigns.tsv   one campaign a line, tab-separated: account, id, name, media file (in the data
//                   folder), send number, start, end, send type, days, minutes; an empty field is
//                   left out of the campaign's element
//   the media files
//   uploads.tsv     written here: one line for each upload received
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Xml.Linq;

namespace VendorSite
{
    static class Program
    {
        static readonly string[] Fields = { "Campaign_id", "Campaign_name", "Campaign_file_url", "Campaign_send_number", "Campaign_send_time_start",
            "Campaign_send_time_end", "Campaign_send_type", "Campaign_in_day", "Campaign_in_min" };

        static string folder;

        static void Main(string[] args)
        {
            folder = args[1];
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("Vendor site on http://127.0.0.1:" + args[0] + "/ serving " + folder);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Send(context.Response, 500, e.Message);
                }
            }
        }

        static void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            if (path.StartsWith("/files/"))
            {
                string file = Path.Combine(folder, Path.GetFileName(Uri.UnescapeDataString(path.Substring(7))));
                if (!File.Exists(file))
                {
                    Send(context.Response, 404, "Not found");
                    return;
                }
                Send(context.Response, 200, File.ReadAllBytes(file));
            }
            else if (path.EndsWith("/DownloadWebCampaign.aspx"))
            {
                Send(context.Response, 200, Campaigns(context.Request.QueryString["Account"], "http://" + context.Request.Url.Authority + "/files/"));
            }
            else if (path.EndsWith("/UploadWebCampaign.aspx"))
            {
                var form = Form(context.Request);
                File.AppendAllText(Path.Combine(folder, "uploads.tsv"), string.Join("\t", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    form["Account"], form["BTMacID"], form["in_web_cid"], form["in_succ"], form["in_fail"]) + "\n");
                Send(context.Response, 200, "OK");
            }
            else if (path.EndsWith("/Register.aspx"))
            {
                Form(context.Request);
                Send(context.Response, 200, "序號錯誤，註冊未通過");
            }
            else
            {
                Send(context.Response, 404, "Not found");
            }
        }

        /// <summary>The account's campaigns as XML, a status element for an unknown account, or nothing.</summary>
        static string Campaigns(string account, string files)
        {
            string accounts = Path.Combine(folder, "accounts.txt");
            if (!File.Exists(accounts) || !File.ReadAllLines(accounts).Select(a => a.Trim()).Contains(account))
            {
                return new XDeclaration("1.0", "utf-8", null) + "\n" + new XElement("Campaigns", new XElement("Campaign",
                    new XElement("Campaign_status_code", "404"), new XElement("Campaign_status_message", "查無此帳號：" + account)));
            }
            string campaigns = Path.Combine(folder, "campaigns.tsv");
            var mine = (File.Exists(campaigns) ? File.ReadAllLines(campaigns) : new string[0])
                .Select(line => line.Split('\t')).Where(f => f[0] == account).ToList();
            if (mine.Count == 0)
            {
                return "";
            }
            XElement root = new XElement("Campaigns", mine.Select(f => new XElement("Campaign",
                Fields.Select((name, i) => new { name, value = i + 1 < f.Length ? f[i + 1] : "" })
                    .Where(x => x.value != "")
                    .Select(x => new XElement(x.name, x.name == "Campaign_file_url" ? files + Uri.EscapeDataString(x.value) : x.value)))));
            return new XDeclaration("1.0", "utf-8", null) + "\n" + root;
        }

        static System.Collections.Specialized.NameValueCollection Form(HttpListenerRequest request)
        {
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                return HttpUtility.ParseQueryString(reader.ReadToEnd());
            }
        }

        static void Send(HttpListenerResponse response, int status, string text)
        {
            Send(response, status, Encoding.UTF8.GetBytes(text));
        }

        static void Send(HttpListenerResponse response, int status, byte[] body)
        {
            response.StatusCode = status;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
