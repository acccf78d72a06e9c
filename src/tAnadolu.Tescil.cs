/*
 * Runs a fixed series of HTTP exchanges with one remote site, one request per method, and carries
 * every step's state in instance fields of the partial class tAnadolu. Each method copies kukiler
 * into a new CookieContainer and applies the optional proxy. It then sends a GET or a form POST
 * with header values from bl.bdi, parses the reply with HtmlAgilityPack and copies attribute
 * values from selected nodes into fields. formToken flows from each reply into the next POST body.
 * Only police8 fills ixs and ixw, which police9, policeGeri, policeGeri1, policeGeri3 and
 * policeGeri4 post along with policeNo, so police8 has to run before them.
 */
using ExcelDataReader;
using HtmlAgilityPack;
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using TBLibrary;

namespace TransferLibrary
{
    public partial class tAnadolu
    {
        /// <summary>
        /// POSTs a form body built around formToken to the bl.bdi(1585369161) address, which it
        /// also sends as its own Referer, and returns the raw reply text. Besides log, formToken is
        /// the only field it changes.
        /// </summary>
        public string police7()
        {
            // log is set before any network work, so if a later line throws, log is left holding
            // this step's value.
            log = bl.bdi(1585376230);
            HttpWebRequest httpWebRequest;
            // The body is the previous reply's token, formToken, spliced between two fixed pieces. Call
            // this only after a step that has refreshed formToken, or a stale token is posted.
            var bytes =
                Encoding.UTF8.GetBytes(
                                      bl.bdi(1585376518) +
                                      HttpUtility.UrlEncode(formToken) +
                                      bl.bdi(1585376872));

            // WebRequest.Create only builds the request object. Nothing is sent until
            // GetRequestStream below opens the connection.
            httpWebRequest = (HttpWebRequest) WebRequest.Create(bl.bdi(1585369161));

            HtmlDocument htmlDocument;
            // A fresh container is built on every call and dropped at return. Cookies the server
            // sets in this reply are not copied into kukiler by this method, so later steps send
            // only what kukiler already holds.
            var cookieContainer = new CookieContainer();
            string icerik;
            // Every entry is registered under the bl.bdi(1585365625) address rather than the
            // request URL. CookieContainer attaches a cookie only to requests whose domain and
            // path match it, and a later entry with the same name, domain and path replaces an
            // earlier one.
            foreach (var cookieBilgisi in kukiler)
                cookieContainer.Add(new Uri(bl.bdi(1585365625)),
                    new Cookie(cookieBilgisi.Name, cookieBilgisi.Value));
            // With redirects off, a 3xx reply is handed back as it is instead of being followed.
            // icerik may then be a redirect body that lacks the formToken node, which leaves the
            // old formToken in place.
            httpWebRequest.AllowAutoRedirect = false;
            // The proxy is applied when either flag is set, so turning on isProxySifreKullan alone
            // still routes the request through proxy, with credentials.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                // The second argument sets BypassOnLocal, so requests to local addresses skip the
                // proxy.
                var webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                httpWebRequest.Proxy = webProxy;
            }

            httpWebRequest.Method = bl.bdi(1585268121);

            // ContentLength must be set before GetRequestStream and must equal the bytes written,
            // or the request fails. UrlEncode yields only ASCII, so each encoded character counts
            // one byte: formToken "a+b" becomes "a%2bb" and adds 5 bytes.
            httpWebRequest.ContentLength = bytes.Length;
            httpWebRequest.CookieContainer = cookieContainer;
            httpWebRequest.Referer = bl.bdi(1585369161);
            httpWebRequest.Accept = bl.bdi(1585255930);
            httpWebRequest.UserAgent = bl.bdi(1585262750);
            httpWebRequest.ContentType = bl.bdi(1585263108);
            // Setting Host explicitly overrides the host that would otherwise be taken from the
            // request URL.
            httpWebRequest.Host = bl.bdi(1585366012);
            // The single-string Headers.Add expects "name:value" form and throws if the value from
            // bl.bdi has no colon.
            httpWebRequest.Headers.Add(bl.bdi(1585267599));

            // Opening the request stream connects and sends the headers, and the whole body then
            // goes out in one Write.
            using (var requestStream = httpWebRequest.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();
            }
            // GetResponse throws a WebException for 4xx and 5xx replies. Nothing here catches it,
            // so the exception reaches the caller and formToken keeps its prior value.
            var webResponse = httpWebRequest.GetResponse();
            // No encoding is given, so the reader assumes UTF-8 unless the body starts with a byte
            // order mark. The GET steps instead name an encoding and HTML-decode the text.
            var streamReader = new StreamReader(webResponse.GetResponseStream());
            icerik = streamReader.ReadToEnd();
            webResponse.Close();
            htmlDocument = new HtmlDocument();
            htmlDocument.LoadHtml(icerik);


            // formToken is replaced only when the node exists. If it is absent, the old value
            // carries over to the next step. If the node exists but lacks the attribute,
            // formToken becomes an empty string.
            if (htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585266549)) != null)
                formToken = htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585266549))
                    .GetAttributeValue(bl.bdi(1585197483), string.Empty);
            // The caller gets the full reply text, not formToken, which can be read only through
            // the field.
            return icerik;
        }

        /// <summary>
        /// This GET step loads the page that yields ixs, ixw and formToken. police9 and the return steps
        /// need all three, so this call must come first.
        /// </summary>
        public string police8()
        {
            log = bl.bdi(1585377260);
            // This is the same address that police9, police10, police11, policeGeri2, policeGeri3
            // and policeGeri4 target. Here it is fetched with a GET that follows redirects, since
            // AllowAutoRedirect is left at its default of true.
            var httpWebRequest = (HttpWebRequest) WebRequest.Create(bl.bdi(1585377250));

            HtmlDocument htmlDocument;
            var cookieContainer = new CookieContainer();
            foreach (var cookieBilgisi in kukiler)
                cookieContainer.Add(new Uri(bl.bdi(1585365625)),
                    new Cookie(cookieBilgisi.Name, cookieBilgisi.Value));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                httpWebRequest.Proxy = webProxy;
            }

            // No body, ContentLength or ContentType is set for this GET. Its Accept value,
            // bl.bdi(1585267934), differs from the POST steps' bl.bdi(1585255930).
            httpWebRequest.Method = bl.bdi(1585267348);

            httpWebRequest.CookieContainer = cookieContainer;
            // Referer names the address police7 posts to, so the request presents this page as
            // reached from that one.
            httpWebRequest.Referer = bl.bdi(1585369161);
            httpWebRequest.Accept = bl.bdi(1585267934);
            httpWebRequest.UserAgent = bl.bdi(1585262750);
            httpWebRequest.Host = bl.bdi(1585366012);
            httpWebRequest.Headers.Add(bl.bdi(1585267599));

            var webResponse = httpWebRequest.GetResponse();
            // The whole reply is HTML-decoded before parsing, so entities are already literal
            // characters when attribute values are read. An attribute written as a&amp;b is stored
            // as a&b.
            var icerik = HttpUtility.HtmlDecode(new StreamReader(webResponse.GetResponseStream(), Encoding.UTF8)
                .ReadToEnd());
            webResponse.Close();
            htmlDocument = new HtmlDocument();
            htmlDocument.LoadHtml(icerik);

            if (htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585266549)) != null)
                formToken = htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585266549))
                    .GetAttributeValue(bl.bdi(1585197483), string.Empty);
            // ixs and ixw follow the same rule as formToken. A missing node leaves the previous
            // value; a node without the attribute yields an empty string.
            if (htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585377153)) != null)
                ixs = htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585377153))
                    .GetAttributeValue(bl.bdi(1585197483), string.Empty);
            // ixw is checked separately from ixs. If only ixw's node is missing, the pair mixes a
            // new ixs with an ixw from an earlier call.
            if (htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585377089)) != null)
                ixw = htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585377089))
                    .GetAttributeValue(bl.bdi(1585197483), string.Empty);
            // ixs is returned rather than the page. An empty result means the ixs node existed
            // without the attribute, while a missing node returns whatever ixs held before.
            return ixs;
        }

        /// <summary>
        /// This posts the four state fields in a fixed order: ixs, ixw, policeNo, formToken. policeNo is not set
        /// anywhere in these methods, so it must already hold a value from elsewhere before this
        /// runs.
        /// </summary>
        public string police9()
        {
            log = bl.bdi(1585377025);
            HttpWebRequest httpWebRequest;
            // The field values are URL-encoded, so characters with form meaning, such as "+" in a
            // state token, reach the server as they were scraped.
            var bytes =
                Encoding.UTF8.GetBytes(
                                      bl.bdi(1585373431) +
                                      HttpUtility.UrlEncode(ixs) +
                                      bl.bdi(1585373315) +
                                      HttpUtility.UrlEncode(ixw) +
                                      bl.bdi(1585373258) +
                                      HttpUtility.UrlEncode(policeNo) +
                                      bl.bdi(1585373195) +
                                      HttpUtility.UrlEncode(formToken) +
                                      bl.bdi(1585365825));

            // Posts back to the same address police8 loaded and names that address as Referer.
            httpWebRequest = (HttpWebRequest) WebRequest.Create(bl.bdi(1585377250));

            HtmlDocument htmlDocument;
            var cookieContainer = new CookieContainer();
            string icerik;
            foreach (var cookieBilgisi in kukiler)
                cookieContainer.Add(new Uri(bl.bdi(1585365625)),
                    new Cookie(cookieBilgisi.Name, cookieBilgisi.Value));
            // Redirects are turned off in every POST step. The GET steps leave them on.
            httpWebRequest.AllowAutoRedirect = false;
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                httpWebRequest.Proxy = webProxy;
            }

            httpWebRequest.Method = bl.bdi(1585268121);

            // The byte count covers every fixed piece plus the four encoded values. With ixs "x
            // y", UrlEncode gives "x+y", so a space costs one byte, while a "/" costs three as
            // "%2f".
            httpWebRequest.ContentLength = bytes.Length;
            httpWebRequest.CookieContainer = cookieContainer;
            httpWebRequest.Referer = bl.bdi(1585377250);
            httpWebRequest.Accept = bl.bdi(1585255930);
            httpWebRequest.UserAgent = bl.bdi(1585262750);
            httpWebRequest.ContentType = bl.bdi(1585263108);
            httpWebRequest.Host = bl.bdi(1585366012);

            httpWebRequest.Headers.Add(bl.bdi(1585267599));

            using (var requestStream = httpWebRequest.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();
            }
            // Only formToken is refreshed from this reply. ixs and ixw stay as police8 left them
            // for the later steps that post them again.
            var webResponse = httpWebRequest.GetResponse();
            var streamReader = new StreamReader(webResponse.GetResponseStream());
            icerik = streamReader.ReadToEnd();
            webResponse.Close();
            htmlDocument = new HtmlDocument();
            htmlDocument.LoadHtml(icerik);
            if (htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585266549)) != null)
                formToken = htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585266549))
                    .GetAttributeValue(bl.bdi(1585197483), string.Empty);

            return icerik;
        }

        /// <summary>
        /// police10 and police11 send the same prefix and formToken but different trailing pieces. Each
        /// relies on the formToken refreshed by the step before it.
        /// </summary>
        public string police10()
        {
            log = bl.bdi(1585373598);
            HttpWebRequest httpWebRequest;
            // Unlike police9, this body does not carry ixs, ixw or policeNo. formToken is the only
            // field value it sends.
            var bytes =
                Encoding.UTF8.GetBytes(
                                      bl.bdi(1585373583) +
                                      HttpUtility.UrlEncode(formToken) +
                                      bl.bdi(1585373498));

            // Because the body holds just formToken, a call made directly after police7 would post
            // the token taken from police7's reply.
            httpWebRequest = (HttpWebRequest) WebRequest.Create(bl.bdi(1585377250));

            HtmlDocument htmlDocument;
            var cookieContainer = new CookieContainer();
            string icerik;
            foreach (var cookieBilgisi in kukiler)
                cookieContainer.Add(new Uri(bl.bdi(1585365625)),
                    new Cookie(cookieBilgisi.Name, cookieBilgisi.Value));
            httpWebRequest.AllowAutoRedirect = false;
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                httpWebRequest.Proxy = webProxy;
            }

            httpWebRequest.Method = bl.bdi(1585268121);

            httpWebRequest.ContentLength = bytes.Length;
            httpWebRequest.CookieContainer = cookieContainer;
            httpWebRequest.Referer = bl.bdi(1585377250);
            httpWebRequest.Accept = bl.bdi(1585255930);
            httpWebRequest.UserAgent = bl.bdi(1585262750);
            httpWebRequest.ContentType = bl.bdi(1585263108);
            httpWebRequest.Host = bl.bdi(1585366012);

            httpWebRequest.Headers.Add(bl.bdi(1585267599));

            using (var requestStream = httpWebRequest.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();
            }
            // An error status throws here, which leaves formToken as police9 set it. police11
            // would then post that older token if it were called anyway.
            var webResponse = httpWebRequest.GetResponse();
            var streamReader = new StreamReader(webResponse.GetResponseStream());
            icerik = streamReader.ReadToEnd();
            webResponse.Close();
            htmlDocument = new HtmlDocument();
            htmlDocument.LoadHtml(icerik);
            if (htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585266549)) != null)
                formToken = htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585266549))
                    .GetAttributeValue(bl.bdi(1585197483), string.Empty);
            return icerik;
        }

        /// <summary>
        /// This must run after police10, since it posts the formToken that police10's reply left behind.
        /// </summary>
        public string police11()
        {
            log = bl.bdi(1585373860);
            HttpWebRequest httpWebRequest;
            var bytes =
                Encoding.UTF8.GetBytes(
                                      bl.bdi(1585373583) +
                                      HttpUtility.UrlEncode(formToken) +
                                      bl.bdi(1585373845));

            // Target and Referer match police10, so both posts go back to the page police8 loaded.
            httpWebRequest = (HttpWebRequest) WebRequest.Create(bl.bdi(1585377250));

            HtmlDocument htmlDocument;
            var cookieContainer = new CookieContainer();
            string icerik;
            foreach (var cookieBilgisi in kukiler)
                cookieContainer.Add(new Uri(bl.bdi(1585365625)),
                    new Cookie(cookieBilgisi.Name, cookieBilgisi.Value));
            httpWebRequest.AllowAutoRedirect = false;
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                httpWebRequest.Proxy = webProxy;
            }

            httpWebRequest.Method = bl.bdi(1585268121);

            httpWebRequest.ContentLength = bytes.Length;
            httpWebRequest.CookieContainer = cookieContainer;
            httpWebRequest.Referer = bl.bdi(1585377250);
            httpWebRequest.Accept = bl.bdi(1585255930);
            httpWebRequest.UserAgent = bl.bdi(1585262750);
            httpWebRequest.ContentType = bl.bdi(1585263108);
            httpWebRequest.Host = bl.bdi(1585366012);

            httpWebRequest.Headers.Add(bl.bdi(1585267599));

            using (var requestStream = httpWebRequest.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();
            }
            var webResponse = httpWebRequest.GetResponse();
            var streamReader = new StreamReader(webResponse.GetResponseStream());
            icerik = streamReader.ReadToEnd();
            webResponse.Close();
            htmlDocument = new HtmlDocument();
            htmlDocument.LoadHtml(icerik);
            if (htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585266549)) != null)
                formToken = htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585266549))
                    .GetAttributeValue(bl.bdi(1585197483), string.Empty);
            // The reply text is returned after formToken has already been updated from it.
            return icerik;
        }

        /// <summary>
        /// This GET step loads the return page. It only refreshes formToken, tescilKod and tescilNo and always
        /// returns an empty string, so callers read those fields instead.
        /// </summary>
        public string police12()
        {
            log = bl.bdi(1585373720);
            // bl.bdi(1585373705) is the address that policeGeri and policeGeri1 post to and that
            // they and policeGeri2 send as Referer.
            var httpWebRequest = (HttpWebRequest) WebRequest.Create(bl.bdi(1585373705));

            HtmlDocument htmlDocument;
            var cookieContainer = new CookieContainer();
            foreach (var cookieBilgisi in kukiler)
                cookieContainer.Add(new Uri(bl.bdi(1585365625)),
                    new Cookie(cookieBilgisi.Name, cookieBilgisi.Value));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                httpWebRequest.Proxy = webProxy;
            }

            // Decompression is enabled only in police12, policeGeri2 and policeGeri5, so gzip or
            // deflate replies are inflated before the StreamReader sees them.
            httpWebRequest.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
            httpWebRequest.Method = bl.bdi(1585267348);

            httpWebRequest.CookieContainer = cookieContainer;
            httpWebRequest.Referer = bl.bdi(1585377250);
            httpWebRequest.Accept = bl.bdi(1585267934);
            httpWebRequest.UserAgent = bl.bdi(1585262750);
            httpWebRequest.Host = bl.bdi(1585366012);
            httpWebRequest.Headers.Add(bl.bdi(1585267599));
            // This second extra header is added only in those same three GET steps.
            httpWebRequest.Headers.Add(bl.bdi(1585310565));

            var webResponse = httpWebRequest.GetResponse();
            // The reply is decoded with the encoding named by bl.bdi(1585267570) instead of UTF-8.
            // Encoding.GetEncoding throws if that name is not a known encoding, before anything is
            // parsed.
            var icerik = HttpUtility.HtmlDecode(
                new StreamReader(webResponse.GetResponseStream(), Encoding.GetEncoding(bl.bdi(1585267570)))
                    .ReadToEnd());
            webResponse.Close();
            htmlDocument = new HtmlDocument();
            htmlDocument.LoadHtml(icerik);

            if (htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585266549)) != null)
                formToken = htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585266549))
                    .GetAttributeValue(bl.bdi(1585197483), string.Empty);

            // tescilKod and tescilNo keep their old values when their nodes are absent.
            if (htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585374114)) != null)
                tescilKod = htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585374114))
                    .GetAttributeValue(bl.bdi(1585197483), string.Empty);
            // tescilNo is handled independently of tescilKod, so one can update while the other
            // keeps a value from an earlier call.
            if (htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585374008)) != null)
                tescilNo = htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585374008))
                    .GetAttributeValue(bl.bdi(1585197483), string.Empty);

            // The decoded page text is discarded here, and only the refreshed fields remain.
            return string.Empty;
        }

        /// <summary>
        /// This posts the same body as police9, but to the return page with a matching Referer. It
        /// must follow police12 so that formToken comes from that page.
        /// </summary>
        public string policeGeri()
        {
            log = bl.bdi(1585374416);
            HttpWebRequest httpWebRequest;
            // The body follows the police9 layout exactly, so the same four fields must be set. If
            // police12 found its node, formToken is the only value that has changed since police9.
            var bytes =
                Encoding.UTF8.GetBytes(
                                      bl.bdi(1585373431) +
                                      HttpUtility.UrlEncode(ixs) +
                                      bl.bdi(1585373315) +
                                      HttpUtility.UrlEncode(ixw) +
                                      bl.bdi(1585373258) +
                                      HttpUtility.UrlEncode(policeNo) +
                                      bl.bdi(1585373195) +
                                      HttpUtility.UrlEncode(formToken) +
                                      bl.bdi(1585365825));

            // Target and Referer are both the police12 address, whereas police9 uses the police8
            // address for both.
            httpWebRequest = (HttpWebRequest) WebRequest.Create(bl.bdi(1585373705));


            HtmlDocument htmlDocument;
            var cookieContainer = new CookieContainer();
            string icerik;
            foreach (var cookieBilgisi in kukiler)
                cookieContainer.Add(new Uri(bl.bdi(1585365625)),
                    new Cookie(cookieBilgisi.Name, cookieBilgisi.Value));
            httpWebRequest.AllowAutoRedirect = false;
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                httpWebRequest.Proxy = webProxy;
            }

            httpWebRequest.Method = bl.bdi(1585268121);

            httpWebRequest.ContentLength = bytes.Length;
            httpWebRequest.CookieContainer = cookieContainer;
            httpWebRequest.Referer = bl.bdi(1585373705);
            httpWebRequest.Accept = bl.bdi(1585255930);
            httpWebRequest.UserAgent = bl.bdi(1585262750);
            httpWebRequest.ContentType = bl.bdi(1585263108);

            httpWebRequest.Host = bl.bdi(1585366012);

            httpWebRequest.Headers.Add(bl.bdi(1585267599));

            using (var requestStream = httpWebRequest.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();
            }
            // With redirects off, a 3xx reply returns its short body, and formToken then stays at
            // police12's value for policeGeri1.
            var webResponse = httpWebRequest.GetResponse();
            var streamReader = new StreamReader(webResponse.GetResponseStream());
            icerik = streamReader.ReadToEnd();
            webResponse.Close();
            htmlDocument = new HtmlDocument();
            htmlDocument.LoadHtml(icerik);

            if (htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585266549)) != null)
                formToken = htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585266549))
                    .GetAttributeValue(bl.bdi(1585197483), string.Empty);

            return icerik;
        }

        /// <summary>
        /// This differs from policeGeri only in the first and last fixed pieces; the field order
        /// ixs, ixw, policeNo, formToken is the same. ixs and ixw are still the values from police8, since the
        /// return-page GET does not refresh them.
        /// </summary>
        public string policeGeri1()
        {
            log = bl.bdi(1585374403);
            HttpWebRequest httpWebRequest;
            // The middle separators bl.bdi(1585373315), bl.bdi(1585373258) and bl.bdi(1585373195)
            // are shared by all five posts that send ixs. Only the head and tail pieces vary
            // between them.
            var bytes =
                Encoding.UTF8.GetBytes(
                                      bl.bdi(1585374381) +
                                      HttpUtility.UrlEncode(ixs) +
                                      bl.bdi(1585373315) +
                                      HttpUtility.UrlEncode(ixw) +
                                      bl.bdi(1585373258) +
                                      HttpUtility.UrlEncode(policeNo) +
                                      bl.bdi(1585373195) +
                                      HttpUtility.UrlEncode(formToken) +
                                      bl.bdi(1585374265));

            // Posted to the police12 address with that address as Referer, the same pair
            // policeGeri uses.
            httpWebRequest = (HttpWebRequest) WebRequest.Create(bl.bdi(1585373705));


            HtmlDocument htmlDocument;
            var cookieContainer = new CookieContainer();
            string icerik;
            foreach (var cookieBilgisi in kukiler)
                cookieContainer.Add(new Uri(bl.bdi(1585365625)),
                    new Cookie(cookieBilgisi.Name, cookieBilgisi.Value));
            httpWebRequest.AllowAutoRedirect = false;
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                httpWebRequest.Proxy = webProxy;
            }

            httpWebRequest.Method = bl.bdi(1585268121);

            httpWebRequest.ContentLength = bytes.Length;
            httpWebRequest.CookieContainer = cookieContainer;
            httpWebRequest.Referer = bl.bdi(1585373705);
            httpWebRequest.Accept = bl.bdi(1585255930);
            httpWebRequest.UserAgent = bl.bdi(1585262750);
            httpWebRequest.ContentType = bl.bdi(1585263108);

            httpWebRequest.Host = bl.bdi(1585366012);

            httpWebRequest.Headers.Add(bl.bdi(1585267599));

            using (var requestStream = httpWebRequest.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();
            }
            var webResponse = httpWebRequest.GetResponse();
            var streamReader = new StreamReader(webResponse.GetResponseStream());
            icerik = streamReader.ReadToEnd();
            webResponse.Close();
            htmlDocument = new HtmlDocument();
            htmlDocument.LoadHtml(icerik);
            // policeGeri2 is a GET and does not post this formToken. It overwrites the token when
            // its own reply carries the node.
            if (htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585266549)) != null)
                formToken = htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585266549))
                    .GetAttributeValue(bl.bdi(1585197483), string.Empty);
            return icerik;
        }

        /// <summary>
        /// This GET targets the issuance page but sends the return page as Referer. It only
        /// refreshes formToken and always returns an empty string.
        /// </summary>
        public string policeGeri2()
        {
            log = bl.bdi(1585374690);
            var httpWebRequest = (HttpWebRequest) WebRequest.Create(bl.bdi(1585377250));

            HtmlDocument htmlDocument;
            var cookieContainer = new CookieContainer();
            foreach (var cookieBilgisi in kukiler)
                cookieContainer.Add(new Uri(bl.bdi(1585365625)),
                    new Cookie(cookieBilgisi.Name, cookieBilgisi.Value));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                httpWebRequest.Proxy = webProxy;
            }

            httpWebRequest.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
            httpWebRequest.Method = bl.bdi(1585267348);

            httpWebRequest.CookieContainer = cookieContainer;
            httpWebRequest.Referer = bl.bdi(1585373705);
            httpWebRequest.Accept = bl.bdi(1585267934);
            httpWebRequest.UserAgent = bl.bdi(1585262750);
            httpWebRequest.Host = bl.bdi(1585366012);

            httpWebRequest.Headers.Add(bl.bdi(1585267599));
            httpWebRequest.Headers.Add(bl.bdi(1585310565));

            var webResponse = httpWebRequest.GetResponse();
            // Uses the same named encoding and HTML-decoding as police12, so formToken comes out
            // with entities already resolved.
            var icerik = HttpUtility.HtmlDecode(
                new StreamReader(webResponse.GetResponseStream(), Encoding.GetEncoding(bl.bdi(1585267570)))
                    .ReadToEnd());
            webResponse.Close();
            htmlDocument = new HtmlDocument();
            htmlDocument.LoadHtml(icerik);

            if (htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585266549)) != null)
                formToken = htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585266549))
                    .GetAttributeValue(bl.bdi(1585197483), string.Empty);

            return string.Empty;
        }

        /// <summary>
        /// This repeats the police9 body against the issuance page, using the formToken from
        /// policeGeri2's reply.
        /// </summary>
        public string policeGeri3()
        {
            log = bl.bdi(1585374668);
            HttpWebRequest httpWebRequest;
            // policeNo is read again here, so changing it between steps changes what this post
            // sends.
            var bytes =
                Encoding.UTF8.GetBytes(
                                      bl.bdi(1585373431) +
                                      HttpUtility.UrlEncode(ixs) +
                                      bl.bdi(1585373315) +
                                      HttpUtility.UrlEncode(ixw) +
                                      bl.bdi(1585373258) +
                                      HttpUtility.UrlEncode(policeNo) +
                                      bl.bdi(1585373195) +
                                      HttpUtility.UrlEncode(formToken) +
                                      bl.bdi(1585365825));

            httpWebRequest = (HttpWebRequest) WebRequest.Create(bl.bdi(1585377250));

            HtmlDocument htmlDocument;
            var cookieContainer = new CookieContainer();
            string icerik;
            foreach (var cookieBilgisi in kukiler)
                cookieContainer.Add(new Uri(bl.bdi(1585365625)),
                    new Cookie(cookieBilgisi.Name, cookieBilgisi.Value));
            httpWebRequest.AllowAutoRedirect = false;
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                httpWebRequest.Proxy = webProxy;
            }

            httpWebRequest.Method = bl.bdi(1585268121);

            httpWebRequest.ContentLength = bytes.Length;
            httpWebRequest.CookieContainer = cookieContainer;
            // Referer and target are both the police8 address, exactly as in police9.
            httpWebRequest.Referer = bl.bdi(1585377250);
            httpWebRequest.Accept = bl.bdi(1585255930);
            httpWebRequest.UserAgent = bl.bdi(1585262750);
            httpWebRequest.ContentType = bl.bdi(1585263108);
            httpWebRequest.Host = bl.bdi(1585366012);

            httpWebRequest.Headers.Add(bl.bdi(1585267599));

            using (var requestStream = httpWebRequest.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();
            }
            // An error status throws here before formToken is touched, which leaves policeGeri2's
            // token in place.
            var webResponse = httpWebRequest.GetResponse();
            var streamReader = new StreamReader(webResponse.GetResponseStream());
            icerik = streamReader.ReadToEnd();
            webResponse.Close();
            htmlDocument = new HtmlDocument();
            htmlDocument.LoadHtml(icerik);

            if (htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585266549)) != null)
                formToken = htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585266549))
                    .GetAttributeValue(bl.bdi(1585197483), string.Empty);

            return icerik;
        }

        /// <summary>
        /// This uses the same body layout as policeGeri1, posted to the issuance page. It depends
        /// on the formToken that policeGeri3 left.
        /// </summary>
        public string policeGeri4()
        {
            log = bl.bdi(1585374654);
            HttpWebRequest httpWebRequest;
            // The head and tail match policeGeri1. With the same field values, formToken would be
            // the only difference between the two bodies.
            var bytes =
                Encoding.UTF8.GetBytes(
                                      bl.bdi(1585374381) +
                                      HttpUtility.UrlEncode(ixs) +
                                      bl.bdi(1585373315) +
                                      HttpUtility.UrlEncode(ixw) +
                                      bl.bdi(1585373258) +
                                      HttpUtility.UrlEncode(policeNo) +
                                      bl.bdi(1585373195) +
                                      HttpUtility.UrlEncode(formToken) +
                                      bl.bdi(1585374265));

            // Unlike policeGeri1, this post goes to the police8 address and names that address as
            // Referer.
            httpWebRequest = (HttpWebRequest) WebRequest.Create(bl.bdi(1585377250));

            HtmlDocument htmlDocument;
            var cookieContainer = new CookieContainer();
            string icerik;
            foreach (var cookieBilgisi in kukiler)
                cookieContainer.Add(new Uri(bl.bdi(1585365625)),
                    new Cookie(cookieBilgisi.Name, cookieBilgisi.Value));
            httpWebRequest.AllowAutoRedirect = false;
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                httpWebRequest.Proxy = webProxy;
            }

            httpWebRequest.Method = bl.bdi(1585268121);

            httpWebRequest.ContentLength = bytes.Length;
            httpWebRequest.CookieContainer = cookieContainer;
            httpWebRequest.Referer = bl.bdi(1585377250);
            httpWebRequest.Accept = bl.bdi(1585255930);
            httpWebRequest.UserAgent = bl.bdi(1585262750);
            httpWebRequest.ContentType = bl.bdi(1585263108);
            httpWebRequest.Host = bl.bdi(1585366012);
            httpWebRequest.Headers.Add(bl.bdi(1585267599));

            using (var requestStream = httpWebRequest.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();
            }
            var webResponse = httpWebRequest.GetResponse();
            var streamReader = new StreamReader(webResponse.GetResponseStream());
            icerik = streamReader.ReadToEnd();
            webResponse.Close();
            htmlDocument = new HtmlDocument();
            htmlDocument.LoadHtml(icerik);
            if (htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585266549)) != null)
                formToken = htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585266549))
                    .GetAttributeValue(bl.bdi(1585197483), string.Empty);
            return icerik;
        }

        /// <summary>
        /// This is the final GET of the return sequence, on the page police7 posts to. It refreshes
        /// only formToken and always returns an empty string.
        /// </summary>
        public string policeGeri5()
        {
            log = bl.bdi(1585374632);
            // Fetches the bl.bdi(1585369161) address that police7 posts to, with the police8
            // address as Referer. Redirects are followed, since AllowAutoRedirect stays at its
            // default.
            var httpWebRequest = (HttpWebRequest) WebRequest.Create(bl.bdi(1585369161));

            HtmlDocument htmlDocument;
            var cookieContainer = new CookieContainer();
            foreach (var cookieBilgisi in kukiler)
                cookieContainer.Add(new Uri(bl.bdi(1585365625)),
                    new Cookie(cookieBilgisi.Name, cookieBilgisi.Value));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                httpWebRequest.Proxy = webProxy;
            }

            httpWebRequest.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
            httpWebRequest.Method = bl.bdi(1585267348);

            httpWebRequest.CookieContainer = cookieContainer;
            httpWebRequest.Referer = bl.bdi(1585377250);
            httpWebRequest.Accept = bl.bdi(1585267934);
            httpWebRequest.UserAgent = bl.bdi(1585262750);
            httpWebRequest.Host = bl.bdi(1585366012);
            httpWebRequest.Headers.Add(bl.bdi(1585267599));
            httpWebRequest.Headers.Add(bl.bdi(1585310565));

            var webResponse = httpWebRequest.GetResponse();
            // Uses the same named encoding and HTML-decoding as police12 and policeGeri2.
            var icerik = HttpUtility.HtmlDecode(
                new StreamReader(webResponse.GetResponseStream(), Encoding.GetEncoding(bl.bdi(1585267570)))
                    .ReadToEnd());
            webResponse.Close();
            htmlDocument = new HtmlDocument();
            htmlDocument.LoadHtml(icerik);

            // A police7 call made after this would post the formToken taken here, since police7
            // targets the same address this GET loads.
            if (htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585266549)) != null)
                formToken = htmlDocument.DocumentNode.SelectSingleNode(bl.bdi(1585266549))
                    .GetAttributeValue(bl.bdi(1585197483), string.Empty);

            return string.Empty;
        }
    }
}
