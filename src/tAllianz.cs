/*
 * Drives a browser-like session against basvuru.allianz.com.tr, with each private method sending
 * one HTTP request and storing values scraped from the reply in fields that later requests read.
 * All of them share basvuruKukileri: before a request it is copied into a fresh CookieContainer,
 * and where a reply's headers are scanned, the first Set-Cookie line is merged back into it
 * through kukiBirlestir. Scraped values such as hxu, hye, hys, hyc and pdfSayfasi are the hand-off
 * between steps. The PDF steps depend on one another in a fixed order: pdfAdresAl, then
 * pdfSayfaAc, then pdfIstekAc, then pdfIndir. policeDetayAl must run before tescilGonder. pdfAl is
 * the public entry point and runs a fixed sequence once, then again for each entry in policeler.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using HtmlAgilityPack;
using System.Web;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.ServiceModel;
using System.Net.Mail;
using System.ServiceModel.Channels;
using ExcelDataReader;
using TBLibrary;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    public partial class tAllianz
    {
        private string policeAra()
        {
            log = "Allianz pol basvuru hesaplama requesti olu?turuluyor";
            // The form body is joined from bl.bdi fragments in a fixed order; PoliceNo, hyl and
            // hye go in as they stand with no URL encoding here, and hxu first has one bl.bdi
            // fragment replaced by another.
            string postString = bl.bdi(1585295834) + PoliceNo + bl.bdi(1585296778) + hyl + bl.bdi(1585295728) + hye + bl.bdi(1585302650) + hxu.Replace(bl.bdi(1585295898), bl.bdi(1585295890)) + bl.bdi(1585296727);

            // ContentLength below must be the byte count, not the string length; a character such
            // as 'ş' takes two bytes in UTF-8, so using the string length would cut the body
            // short.
            byte[] byteArray = Encoding.UTF8.GetBytes(postString);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(bl.bdi(1585299289));

            // A proxy is used when either flag is set; WebProxy(proxy, true) bypasses it for local
            // addresses, and credentials are attached only when Degiskenler.isProxySifreKullan is
            // true.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy wp = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    wp.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = wp;
            }

            // A new container is built for every request from basvuruKukileri, and each cookie is
            // re-added under the site root with only its name and value, so domain, path and
            // expiry from the original Set-Cookie are not carried over.
            CookieContainer cc = new CookieContainer();
            foreach (var cookie in basvuruKukileri)
            {
                cc.Add(new Uri("https://basvuru.allianz.com.tr/"), new Cookie(cookie.Name, cookie.Value));
            }

            request.Method = "POST";
            request.ContentLength = byteArray.Length;
            request.CookieContainer = cc;
            request.Referer = bl.bdi(1585292973);
            request.Accept = "*/*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; rv:61.0) Gecko/20100101 Firefox/61.0";
            request.ContentType = "application/x-www-form-urlencoded";
            request.Host = "basvuru.allianz.com.tr";
            // WebHeaderCollection.Add(string) takes the "Name: value" form and throws
            // ArgumentException if there is no colon.
            request.Headers.Add("Origin: https://basvuru.allianz.com.tr");

            Stream dataStream = request.GetRequestStream();
            dataStream.Write(byteArray, 0, byteArray.Length);
            dataStream.Close();

            // For a 4xx or 5xx status GetResponse throws WebException, so none of the cookie
            // merging or scraping below runs and the shared fields keep their previous values.
            WebResponse response = request.GetResponse();
            var headers = response.Headers;
            var strHTML = HttpUtility.HtmlDecode(new StreamReader(response.GetResponseStream()).ReadToEnd());

            // WebHeaderCollection.ToString gives one "Name: value" line per header separated by
            // CRLF; the appended newlines make sure the last header line ends in a line break.
            string cookieheader = headers.ToString() + Environment.NewLine + Environment.NewLine;

            // Regex.Match returns only the first hit, so only one Set-Cookie line per reply is
            // merged; any later ones are ignored.
            Regex regex = new Regex("Set-Cookie: [^\r\n]+", RegexOptions.IgnoreCase);
            Match match = regex.Match(cookieheader);

            if (match.Success)
            {
                // Substring(12) removes the 12-character prefix "Set-Cookie: ", e.g. "Set-Cookie:
                // a=1; path=/" becomes "a=1; path=/", which is the form handed to kukiBirlestir.
                string cookie = match.Value.Substring(12);
                // The merged list replaces basvuruKukileri, so every later request sends the
                // updated cookies.
                basvuruKukileri = kukiBirlestir(basvuruKukileri, cookie);
            }

            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(strHTML);
            // hxu is refreshed from an attribute of the node chosen by a bl.bdi XPath; if the
            // reply has no such node SelectSingleNode returns null and this line throws
            // NullReferenceException, and a missing attribute yields an empty string.
            hxu = doc.DocumentNode.SelectSingleNode(bl.bdi(1585312155)).GetAttributeValue(bl.bdi(1585197483), string.Empty);

            response.Close();
            // The return value is always empty; the useful result is the updated basvuruKukileri
            // and hxu.
            return string.Empty;
        }

        private string islemGonder()
        {
            log = "Allianz pol basvuru hesaplama requesti olu?turuluyor";
            // An empty ZeyilNo selects a different fragment; a null ZeyilNo is not equal to "" and
            // so takes the first branch, where concatenation treats it as empty text.
            string zeyil = ZeyilNo != "" ? bl.bdi(1585297395) + ZeyilNo : bl.bdi(1585296910);

            // Compared with policeAra, this body also carries the zeyil part, and hxu is inserted
            // without the Replace step.
            string postString = bl.bdi(1585298078) + PoliceNo + bl.bdi(1585285207) + zeyil + bl.bdi(1585298908) + hyl + bl.bdi(1585297371) + hxu + bl.bdi(1585293504) + hye + bl.bdi(1585334357);

            byte[] byteArray = Encoding.UTF8.GetBytes(postString);

            // The URL ends with hye, so hye must already hold a value scraped by policeDetayAl or
            // tescilGonder, or the request goes to a URL with nothing appended.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(bl.bdi(1585297672) + hye);

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy wp = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    wp.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = wp;
            }

            CookieContainer cc = new CookieContainer();
            foreach (var cookie in basvuruKukileri)
            {
                cc.Add(new Uri("https://basvuru.allianz.com.tr/"), new Cookie(cookie.Name, cookie.Value));
            }

            request.Method = "POST";
            request.ContentLength = byteArray.Length;
            request.CookieContainer = cc;
            request.Referer = bl.bdi(1585299289);
            request.Accept = bl.bdi(1585255930);
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; rv:61.0) Gecko/20100101 Firefox/61.0";
            request.ContentType = bl.bdi(1585263108);
            request.Host = "basvuru.allianz.com.tr";
            request.Headers.Add("Origin: https://basvuru.allianz.com.tr");
            // X-Requested-With marks the call the way a browser XMLHttpRequest sends it.
            request.Headers.Add("X-Requested-With: XMLHttpRequest");
            request.Headers.Add("Cache-Control: no-cache");

            Stream dataStream = request.GetRequestStream();
            dataStream.Write(byteArray, 0, byteArray.Length);
            dataStream.Close();

            WebResponse response = request.GetResponse();
            var headers = response.Headers;
            // Only the headers of this reply are used; the body is read to the end but not kept.
            HttpUtility.HtmlDecode(new StreamReader(response.GetResponseStream()).ReadToEnd());

            string cookieheader = headers.ToString() + Environment.NewLine + Environment.NewLine;

            Regex regex = new Regex("Set-Cookie: [^\r\n]+", RegexOptions.IgnoreCase);
            Match match = regex.Match(cookieheader);

            if (match.Success)
            {
                string cookie = match.Value.Substring(12);
                basvuruKukileri = kukiBirlestir(basvuruKukileri, cookie);
            }

            response.Close();
            return string.Empty;
        }

        private string islemOnayla()
        {
            log = "Allianz pol basvuru hesaplama requesti olu?turuluyor";
            string zeyil = ZeyilNo != "" ? bl.bdi(1585297395) + ZeyilNo : bl.bdi(1585296910);

            // Same endpoint and headers as islemGonder, but the body uses a different middle
            // fragment, puts hye before hxu, and ends with its own closing fragment.
            string postString = bl.bdi(1585298078) + PoliceNo + bl.bdi(1585285207) + zeyil + bl.bdi(1585298908) + hyl + bl.bdi(1585334557) + hye + bl.bdi(1585302650) + hxu + bl.bdi(1585335201);

            byte[] byteArray = Encoding.UTF8.GetBytes(postString);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(bl.bdi(1585297672) + hye);

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy wp = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    wp.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = wp;
            }

            CookieContainer cc = new CookieContainer();
            foreach (var cookie in basvuruKukileri)
            {
                cc.Add(new Uri("https://basvuru.allianz.com.tr/"), new Cookie(cookie.Name, cookie.Value));
            }

            request.Method = "POST";
            request.ContentLength = byteArray.Length;
            request.CookieContainer = cc;
            request.Referer = bl.bdi(1585299289);
            request.Accept = bl.bdi(1585255930);
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; rv:61.0) Gecko/20100101 Firefox/61.0";
            request.ContentType = bl.bdi(1585263108);
            request.Host = "basvuru.allianz.com.tr";
            request.Headers.Add("Origin: https://basvuru.allianz.com.tr");
            request.Headers.Add("X-Requested-With: XMLHttpRequest");
            request.Headers.Add("Cache-Control: no-cache");

            Stream dataStream = request.GetRequestStream();
            dataStream.Write(byteArray, 0, byteArray.Length);
            dataStream.Close();

            WebResponse response = request.GetResponse();
            var headers = response.Headers;
            HttpUtility.HtmlDecode(new StreamReader(response.GetResponseStream()).ReadToEnd());

            string cookieheader = headers.ToString() + Environment.NewLine + Environment.NewLine;

            Regex regex = new Regex("Set-Cookie: [^\r\n]+", RegexOptions.IgnoreCase);
            Match match = regex.Match(cookieheader);

            if (match.Success)
            {
                string cookie = match.Value.Substring(12);
                basvuruKukileri = kukiBirlestir(basvuruKukileri, cookie);
            }

            response.Close();
            return string.Empty;
        }

        private string zeyilAra()
        {
            // Unlike islemGonder, ZeyilNo goes in directly with no empty check, followed by hyl,
            // hye and the adjusted hxu.
            string postString = bl.bdi(1585295834) + PoliceNo + bl.bdi(1585295787) + ZeyilNo + bl.bdi(1585295756) + hyl + bl.bdi(1585335387) + hye + bl.bdi(1585302650) + hxu.Replace(bl.bdi(1585295898), bl.bdi(1585295890)) + bl.bdi(1585336009);

            byte[] byteArray = Encoding.UTF8.GetBytes(postString);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(bl.bdi(1585299289));

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy wp = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    wp.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = wp;
            }

            CookieContainer cc = new CookieContainer();
            foreach (var cookie in basvuruKukileri)
            {
                cc.Add(new Uri("https://basvuru.allianz.com.tr/"), new Cookie(cookie.Name, cookie.Value));
            }

            request.Method = "POST";
            request.ContentLength = byteArray.Length;
            request.CookieContainer = cc;
            request.Referer = bl.bdi(1585299289);
            request.Accept = "*/*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; rv:61.0) Gecko/20100101 Firefox/61.0";
            request.ContentType = "application/x-www-form-urlencoded";
            request.Host = "basvuru.allianz.com.tr";
            request.Headers.Add("Origin: https://basvuru.allianz.com.tr");

            Stream dataStream = request.GetRequestStream();
            dataStream.Write(byteArray, 0, byteArray.Length);
            dataStream.Close();

            WebResponse response = request.GetResponse();
            var headers = response.Headers;
            var strHTML = HttpUtility.HtmlDecode(new StreamReader(response.GetResponseStream()).ReadToEnd());

            string cookieheader = headers.ToString() + Environment.NewLine + Environment.NewLine;

            Regex regex = new Regex("Set-Cookie: [^\r\n]+", RegexOptions.IgnoreCase);
            Match match = regex.Match(cookieheader);

            if (match.Success)
            {
                string cookie = match.Value.Substring(12);
                basvuruKukileri = kukiBirlestir(basvuruKukileri, cookie);
            }

            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(strHTML);
            // Like policeAra, this step leaves a fresh hxu for whichever request comes next.
            hxu = doc.DocumentNode.SelectSingleNode(bl.bdi(1585312155)).GetAttributeValue(bl.bdi(1585197483), string.Empty);

            response.Close();
            return string.Empty;
        }

        private string pdfAdresAl()
        {
            // The body carries only hxu, so the hxu left by the previous step is the value this
            // request depends on.
            string postString = bl.bdi(1585336258) + hxu + bl.bdi(1585336103);

            byte[] byteArray = Encoding.UTF8.GetBytes(postString);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(bl.bdi(1585332288));

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy wp = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    wp.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = wp;
            }

            CookieContainer cc = new CookieContainer();
            foreach (var cookie in basvuruKukileri)
            {
                cc.Add(new Uri("https://basvuru.allianz.com.tr/"), new Cookie(cookie.Name, cookie.Value));
            }

            request.Method = "POST";
            request.ContentLength = byteArray.Length;
            request.CookieContainer = cc;
            request.Referer = bl.bdi(1585299289);
            request.Accept = bl.bdi(1585255930);
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; rv:61.0) Gecko/20100101 Firefox/61.0";
            request.ContentType = bl.bdi(1585263108);
            request.Host = "basvuru.allianz.com.tr";
            request.Headers.Add("Origin: https://basvuru.allianz.com.tr");
            // This header line comes from a bl.bdi fragment and must also be in "Name: value"
            // form.
            request.Headers.Add(bl.bdi(1585332700));
            request.Headers.Add("Cache-Control: no-cache");

            Stream dataStream = request.GetRequestStream();
            dataStream.Write(byteArray, 0, byteArray.Length);
            dataStream.Close();

            WebResponse response = request.GetResponse();
            var headers = response.Headers;
            var strHTML = HttpUtility.HtmlDecode(new StreamReader(response.GetResponseStream()).ReadToEnd());

            string cookieheader = headers.ToString() + Environment.NewLine + Environment.NewLine;

            Regex regex = new Regex("Set-Cookie: [^\r\n]+", RegexOptions.IgnoreCase);
            Match match = regex.Match(cookieheader);

            if (match.Success)
            {
                string cookie = match.Value.Substring(12);
                basvuruKukileri = kukiBirlestir(basvuruKukileri, cookie);
            }

            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(strHTML);

            // The page path is the text between two markers, with start set 12 characters past
            // where the first marker begins; e.g. a marker at index 100 gives start 112 and the
            // end marker is searched from 112. If the first marker is missing, IndexOf returns -1
            // and start becomes 11; if the end marker is missing, end is -1 and Substring throws
            // ArgumentOutOfRangeException.
            int start = strHTML.IndexOf(bl.bdi(1585332679)) + 12;
            int end = strHTML.IndexOf(bl.bdi(1585332656), start);
            // pdfSayfasi holds the path that pdfSayfaAc appends to its base URL and that
            // pdfIstekAc uses in its Referer.
            pdfSayfasi = strHTML.Substring(start, end - start);

            response.Close();
            return string.Empty;
        }

        private string pdfSayfaAc()
        {
            // The URL is kept in a local variable because hyc is later cut out of it, not out of
            // the response.
            string url = bl.bdi(1585332650) + pdfSayfasi;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy wp = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    wp.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = wp;
            }

            CookieContainer cc = new CookieContainer();
            foreach (var cookie in basvuruKukileri)
            {
                cc.Add(new Uri("https://basvuru.allianz.com.tr/"), new Cookie(cookie.Name, cookie.Value));
            }

            request.CookieContainer = cc;
            // With redirects turned off, a 3xx reply comes back as the response itself, so its
            // Set-Cookie headers are captured here instead of being followed away.
            request.AllowAutoRedirect = false;
            request.Method = "GET";
            request.Referer = bl.bdi(1585299289);
            request.Accept = "*/*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; rv:61.0) Gecko/20100101 Firefox/61.0";
            request.Host = "basvuru.allianz.com.tr";
            request.Headers.Add("Origin: https://basvuru.allianz.com.tr");
            request.PreAuthenticate = true;

            // Both ServicePointManager settings are process-wide, so they affect every later
            // connection in the application, not just this request.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Ssl3 | System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
            // The callback accepts a server certificate only when there are no SSL policy errors,
            // and it replaces any callback set elsewhere in the process.
            System.Net.ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None;

            WebResponse response = request.GetResponse();
            var strHTML = new StreamReader(response.GetResponseStream()).ReadToEnd();

            string cookieheader = response.Headers.ToString() + Environment.NewLine + Environment.NewLine;

            Regex regex = new Regex("Set-Cookie: [^\r\n]+", RegexOptions.IgnoreCase);
            Match match = regex.Match(cookieheader);

            if (match.Success)
            {
                string cookie = match.Value.Substring(12);
                basvuruKukileri = kukiBirlestir(basvuruKukileri, cookie);
            }

            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(strHTML);

            // hys is cut from the body with the same plus-12 offset rule used in pdfAdresAl; a
            // missing end marker makes Substring throw.
            int start = strHTML.IndexOf(bl.bdi(1585312205)) + 12;
            int end = strHTML.IndexOf(bl.bdi(1585264624), start);
            hys = strHTML.Substring(start, end - start);

            // hyc comes from the request URL, starting 8 characters after where the first marker
            // begins and ending at the next occurrence of bl.bdi(1585285207), the same fragment
            // that follows PoliceNo in the islemGonder and islemOnayla bodies.
            start = url.IndexOf(bl.bdi(1585285222)) + 8;
            end = url.IndexOf(bl.bdi(1585285207), start);
            hyc = url.Substring(start, end - start);

            response.Close();
            return string.Empty;
        }

        private string pdfIstekAc()
        {
            // Needs both hyc and hys from pdfSayfaAc; if that step has not run, stale or empty
            // values are placed into the URL.
            string url = bl.bdi(1585332612) + hyc + bl.bdi(1585285610) + hys + bl.bdi(1585332503);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy wp = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    wp.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = wp;
            }

            CookieContainer cc = new CookieContainer();
            foreach (var cookie in basvuruKukileri)
            {
                cc.Add(new Uri("https://basvuru.allianz.com.tr/"), new Cookie(cookie.Name, cookie.Value));
            }

            request.CookieContainer = cc;
            request.AllowAutoRedirect = false;
            request.Method = "GET";
            // The Referer here is the site root plus the relative path stored by pdfAdresAl, so
            // this line must run before pdfSayfasi is overwritten below.
            request.Referer = "https://basvuru.allianz.com.tr/" + pdfSayfasi;
            request.Accept = "*/*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; rv:61.0) Gecko/20100101 Firefox/61.0";
            request.Host = "basvuru.allianz.com.tr";
            request.Headers.Add("Origin: https://basvuru.allianz.com.tr");
            request.PreAuthenticate = true;

            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Ssl3 | System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
            System.Net.ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None;

            WebResponse response = request.GetResponse();
            var strHTML = new StreamReader(response.GetResponseStream()).ReadToEnd();

            string cookieheader = response.Headers.ToString() + Environment.NewLine + Environment.NewLine;

            Regex regex = new Regex("Set-Cookie: [^\r\n]+", RegexOptions.IgnoreCase);
            Match match = regex.Match(cookieheader);

            if (match.Success)
            {
                string cookie = match.Value.Substring(12);
                basvuruKukileri = kukiBirlestir(basvuruKukileri, cookie);
            }

            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(strHTML);

            // After this assignment pdfSayfasi holds a full URL instead of a relative path;
            // pdfIndir uses it as its Referer, and running pdfSayfaAc again without pdfAdresAl
            // would prefix a full URL with the base fragment.
            pdfSayfasi = url;

            response.Close();
            return string.Empty;
        }

        private string pdfIndir()
        {
            // The download URL is fixed, so which document comes back depends only on the session
            // cookies and Referer built up by the earlier steps.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(bl.bdi(1585332962));

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy wp = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    wp.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = wp;
            }

            CookieContainer cc = new CookieContainer();
            foreach (var cookie in basvuruKukileri)
            {
                cc.Add(new Uri("https://basvuru.allianz.com.tr/"), new Cookie(cookie.Name, cookie.Value));
            }

            request.CookieContainer = cc;
            request.AllowAutoRedirect = false;
            request.Method = "GET";
            request.Referer = pdfSayfasi;
            request.Accept = "*/*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; rv:61.0) Gecko/20100101 Firefox/61.0";
            request.Host = "basvuru.allianz.com.tr";
            request.Headers.Add("Origin: https://basvuru.allianz.com.tr");
            request.PreAuthenticate = true;

            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Ssl3 | System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
            System.Net.ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None;

            WebResponse response = request.GetResponse();
            var strHTML = new StreamReader(response.GetResponseStream()).ReadToEnd();

            string cookieheader = response.Headers.ToString() + Environment.NewLine + Environment.NewLine;

            Regex regex = new Regex("Set-Cookie: [^\r\n]+", RegexOptions.IgnoreCase);
            Match match = regex.Match(cookieheader);

            if (match.Success)
            {
                string cookie = match.Value.Substring(12);
                basvuruKukileri = kukiBirlestir(basvuruKukileri, cookie);
            }

            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(strHTML);
            // hxu is read from the body even here, so the reply must contain the node the XPath
            // selects, or this line throws NullReferenceException before any address is extracted.
            hxu = doc.DocumentNode.SelectSingleNode(bl.bdi(1585312155)).GetAttributeValue(bl.bdi(1585197483), string.Empty);

            string parca = string.Empty;
            string adres = string.Empty;

            // The document pieces are read from the header text, not the body; a regex from a
            // bl.bdi fragment picks the first matching header line.
            Regex regexParca = new Regex(bl.bdi(1585332893), RegexOptions.IgnoreCase);
            match = regexParca.Match(cookieheader);

            if (match.Success)
            {
                // The first 13 characters of the match are dropped and two fragments are removed,
                // leaving parca trimmed; if there is no match, parca stays empty.
                parca = match.Value.Substring(13).Replace(bl.bdi(1585332871), string.Empty);
                parca = parca.Replace(bl.bdi(1585264526), string.Empty).Trim();
            }

            Regex regexAdres = new Regex(bl.bdi(1585332848), RegexOptions.IgnoreCase);
            match = regexAdres.Match(cookieheader);

            if (match.Success)
            {
                // adres drops its first 9 characters, then a fragment followed by parca is removed
                // from it, so parca has to be extracted first for that removal to hit.
                adres = match.Value.Substring(9);
                adres = adres.Replace(bl.bdi(1585197085) + parca, string.Empty);
                adres = adres.Replace(bl.bdi(1585264526), string.Empty).Trim();
            }

            Uri belgeAdresi;
            // If the address regex did not match, adres is still empty, TryCreate fails and the
            // method throws with the empty address in the message; a relative path or a scheme
            // other than http or https fails the same way.
            if (!Uri.TryCreate(adres, UriKind.Absolute, out belgeAdresi) || (belgeAdresi.Scheme != Uri.UriSchemeHttp && belgeAdresi.Scheme != Uri.UriSchemeHttps))
                throw new InvalidOperationException("Belge adresi gecersiz: " + adres);

            // Only an absolute http or https address passes the check above, and that address is
            // what goes to Process.Start.
            Process.Start(belgeAdresi.AbsoluteUri);

            response.Close();
            return string.Empty;
        }

        private string policeDetayAl()
        {
            log = "Allianz pol basvuru hesaplama requesti olu?turuluyor";
            // Same endpoint and leading fields as policeAra, but it uses the fragment that
            // zeyilAra places before hye and a different closing fragment.
            string postString = bl.bdi(1585295834) + PoliceNo + bl.bdi(1585296778) + hyl + bl.bdi(1585335387) + hye + bl.bdi(1585302650) + hxu.Replace(bl.bdi(1585295898), bl.bdi(1585295890)) + bl.bdi(1585332830);

            byte[] byteArray = Encoding.UTF8.GetBytes(postString);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(bl.bdi(1585299289));

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy wp = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    wp.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = wp;
            }

            CookieContainer cc = new CookieContainer();
            foreach (var cookie in basvuruKukileri)
            {
                cc.Add(new Uri("https://basvuru.allianz.com.tr/"), new Cookie(cookie.Name, cookie.Value));
            }

            request.Method = "POST";
            request.ContentLength = byteArray.Length;
            request.CookieContainer = cc;
            request.Referer = bl.bdi(1585299289);
            request.Accept = "*/*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; rv:61.0) Gecko/20100101 Firefox/61.0";
            request.ContentType = "application/x-www-form-urlencoded";
            request.Host = "basvuru.allianz.com.tr";
            request.Headers.Add("Origin: https://basvuru.allianz.com.tr");

            Stream dataStream = request.GetRequestStream();
            dataStream.Write(byteArray, 0, byteArray.Length);
            dataStream.Close();

            WebResponse response = request.GetResponse();
            var strHTML = HttpUtility.HtmlDecode(new StreamReader(response.GetResponseStream()).ReadToEnd());
            // The response is closed right after reading because only its body is used here; its
            // Set-Cookie headers are not merged into basvuruKukileri.
            response.Close();

            // hye is located in three steps: find the first marker, then a second marker from that
            // point (start is 2 past where it begins), then the end marker. If the first marker is
            // missing, index is -1 and IndexOf(string, -1) throws ArgumentOutOfRangeException.
            int index = strHTML.IndexOf(bl.bdi(1585312077));
            int start = strHTML.IndexOf(bl.bdi(1585197151), index) + 2;
            int end = strHTML.IndexOf(bl.bdi(1585312047), start);
            hye = strHTML.Substring(start, end - start);

            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(strHTML);
            // hxu is required, unlike the fields below, so a page without its node throws here.
            hxu = doc.DocumentNode.SelectSingleNode(bl.bdi(1585312155)).GetAttributeValue(bl.bdi(1585197483), string.Empty);

            // Each optional field is set only when its node exists; otherwise it keeps the value
            // left by an earlier call, for example from the previous entry in pdfAl's loop.
            if (doc.DocumentNode.SelectSingleNode(bl.bdi(1585333079)) != null)
                tescilKod = doc.DocumentNode.SelectSingleNode(bl.bdi(1585333079)).GetAttributeValue(bl.bdi(1585197483), string.Empty);

            if (doc.DocumentNode.SelectSingleNode(bl.bdi(1585333030)) != null)
                tescilNo = doc.DocumentNode.SelectSingleNode(bl.bdi(1585333030)).GetAttributeValue(bl.bdi(1585197483), string.Empty);

            if (doc.DocumentNode.SelectSingleNode(bl.bdi(1585333495)) != null)
                asbisNo = doc.DocumentNode.SelectSingleNode(bl.bdi(1585333495)).GetAttributeValue(bl.bdi(1585197483), string.Empty);

            // The fallback applies only to an empty string; a null tescilNo is left as null.
            if (tescilNo == "")
                tescilNo = asbisNo;

            if (doc.DocumentNode.SelectSingleNode(bl.bdi(1585333448)) != null)
                hyh = doc.DocumentNode.SelectSingleNode(bl.bdi(1585333448)).GetAttributeValue(bl.bdi(1585197483), string.Empty);

            if (doc.DocumentNode.SelectSingleNode(bl.bdi(1585333414)) != null)
                hyi = doc.DocumentNode.SelectSingleNode(bl.bdi(1585333414)).GetAttributeValue(bl.bdi(1585197483), string.Empty);

            if (doc.DocumentNode.SelectSingleNode(bl.bdi(1585333378)) != null)
                hyk = doc.DocumentNode.SelectSingleNode(bl.bdi(1585333378)).GetAttributeValue(bl.bdi(1585197483), string.Empty);

            // hyj is URL-encoded because tescilGonder places it straight into a form body; hyh,
            // hyi and hyk are stored raw and are inserted raw.
            if (doc.DocumentNode.SelectSingleNode(bl.bdi(1585333329)) != null)
                hyj = HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode(bl.bdi(1585333329)).GetAttributeValue(bl.bdi(1585197483), string.Empty));

            // Unlike the other steps, this one returns the decoded page HTML to its caller.
            return strHTML;
        }

        private string tescilGonder()
        {
            // The body depends on hyh, hyi, hyk and hyj from policeDetayAl, plus the current hxu
            // and hye.
            string postString = bl.bdi(1585333284) + hyh + bl.bdi(1585333256) + hyi + bl.bdi(1585333741) + hyk + bl.bdi(1585333705) + hyj + bl.bdi(1585333669) + hxu.Replace(bl.bdi(1585295898), bl.bdi(1585295890)) + bl.bdi(1585293504) + hye + bl.bdi(1585333504);

            byte[] byteArray = Encoding.UTF8.GetBytes(postString);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(bl.bdi(1585334257));

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy wp = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    wp.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = wp;
            }

            CookieContainer cc = new CookieContainer();
            foreach (var cookie in basvuruKukileri)
            {
                cc.Add(new Uri("https://basvuru.allianz.com.tr/"), new Cookie(cookie.Name, cookie.Value));
            }

            request.Method = "POST";
            request.ContentLength = byteArray.Length;
            request.CookieContainer = cc;
            request.Referer = bl.bdi(1585299289);
            request.Accept = "*/*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; rv:61.0) Gecko/20100101 Firefox/61.0";
            request.ContentType = "application/x-www-form-urlencoded";
            request.Host = "basvuru.allianz.com.tr";
            request.Headers.Add("Origin: https://basvuru.allianz.com.tr");

            Stream dataStream = request.GetRequestStream();
            dataStream.Write(byteArray, 0, byteArray.Length);
            dataStream.Close();

            WebResponse response = request.GetResponse();
            var strHTML = HttpUtility.HtmlDecode(new StreamReader(response.GetResponseStream()).ReadToEnd());

            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(strHTML);
            // The reply supplies the next hxu and hye, so the following request in the session
            // uses values from this page, not the ones just sent.
            hxu = doc.DocumentNode.SelectSingleNode(bl.bdi(1585312155)).GetAttributeValue(bl.bdi(1585197483), string.Empty);

            // This uses the same three-marker extraction as policeDetayAl and has the same rule: a
            // missing first marker makes IndexOf throw.
            int index = strHTML.IndexOf(bl.bdi(1585312077));
            int start = strHTML.IndexOf(bl.bdi(1585197151), index) + 2;
            int end = strHTML.IndexOf(bl.bdi(1585312047), start);
            hye = strHTML.Substring(start, end - start);

            // This reply's Set-Cookie headers are not read, so basvuruKukileri is unchanged by
            // this step.
            response.Close();
            return string.Empty;
        }

        /// <summary>
        /// Returns true whenever it finishes; any exception from a step propagates to the caller,
        /// and entries not yet reached are not processed.
        /// </summary>
        public bool pdfAl()
        {
            // These five calls run once, before any entry, in this fixed order.
            digitalGiris();
            tlo();
            hzv();
            hzw();
            hzx();

            foreach (var item in policeler)
            {
                // Each entry becomes siradakiPolice before the per-entry steps run, so those steps
                // work on the current entry.
                siradakiPolice = item;
                // ZeyilNo is parsed as an int and stored back one higher, e.g. "3" becomes "4"; an
                // empty or non-numeric value makes int.Parse throw FormatException and stops the
                // whole run.
                siradakiPolice.ZeyilNo = (int.Parse(siradakiPolice.ZeyilNo) + 1).ToString();
                // The per-entry calls run in this fixed order for every entry; none of them is
                // skipped based on the result of an earlier one.
                tns();
                toa();
                tob();
                toc();
                tod();
                toe();
                tof();
                tog();
                toh();
                toi();
                toj();
                tok();
                tol();
                icf();
                ici();
                icj();
                ick();
                tom();
                icm();
                icn();
                ico();
                icp();
                icq();
                icr();
            }
            return true;
        }
    }
}
