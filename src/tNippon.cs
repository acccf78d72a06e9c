/*
 * Downloads a document over HTTPS using the stored cookies and an optional proxy, and saves the
 * response body to a fixed file in the temp folder. raporIndir builds the request from sfsYolu and
 * raporYolu, then hands the response stream to CopyStreamFile to write it to disk.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using TBLibrary;

namespace TransferLibrary
{
    public partial class tNippon
    {
        string raporIndir()
        {
            string result = string.Empty;
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create("https://" + sfsYolu + raporYolu);
            // A proxy is attached when either flag is set, but credentials are added only when
            // Degiskenler.isProxySifreKullan is true.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = webProxy;
            }
            CookieContainer cookieContainer = new CookieContainer();
            foreach (CookieBilgisi kuki in kukiler)
            {
                // Each cookie is scoped to the host root, so it is also sent for the path in
                // raporYolu.
                cookieContainer.Add(new Uri("https://" + sfsYolu + "/"), new Cookie(kuki.Name, kuki.Value));
            }
            httpWebRequest.Method = "GET";
            httpWebRequest.CookieContainer = cookieContainer;
            httpWebRequest.Accept = "text/html, image/gif, image/jpeg, *; q=.2, */*; q=.2";
            httpWebRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1; WOW64; Trident/4.0; SLCC2; .NET CLR 2.0.50727; .NET CLR 3.5.30729; .NET CLR 3.0.30618; .NET4.0C; BPC 2.6; BPC 2.6)";
            httpWebRequest.Host = sfsYolu ?? "";
            httpWebRequest.Headers.Add("Accept-Language:es-ES,es;q=0.8,fr;q=0.6");
            try
            {
                WebResponse response = httpWebRequest.GetResponse();
                System.IO.Stream responseStream = response.GetResponseStream();
                // Path.GetTempPath ends with a separator, so plain concatenation gives a valid
                // path, and the single-argument Path.Combine returns it unchanged.
                CopyStreamFile(responseStream, Path.Combine(Path.GetTempPath() + "SATTEMP.xls"));
                response.Close();
                result = Path.Combine(Path.GetTempPath() + "SATTEMP.xls");
                return result;
            }
            catch
            {

                // On any exception the method returns the empty string, which callers can use to
                // tell failure from success.
                return result;
            }
        }
        public void CopyStreamFile(System.IO.Stream stream, string destPath)
        {
            // FileMode.Create truncates an existing file, so each download replaces the previous
            // one.
            using (var fileStream = new System.IO.FileStream(destPath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
            {
                stream.CopyTo(fileStream);
            }
        }
    }
}
