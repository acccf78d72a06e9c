/*
 * Drives a web viewer session by replaying recorded form posts, then opens a new-folder page,
 * reusing the session cookies held in kukiler. tikla1 to tikla3 each post a fixed click form that
 * carries sayi, a number read from the __BV__ cookie, and return the raw reply. tikla4 adds the
 * detay1 and detay2 selections and decides devam, calling tikla5 for one more click when an
 * intermediate page comes back. yeniKlasorAdresiAl reads a script redirect from a page on service
 * without following it and stores the address in yeniKlasorAdresi. yeniKlasorAc fetches a given
 * address and judges the reply by its text. Each method builds a fresh cookie jar and proxy from
 * the shared fields and the Degiskenler settings, and none writes cookies back to kukiler.
 */
using System;
using System.Net;

using System.IO;
using System.Threading;
using System.Data.SqlClient;
using System.Data;



namespace TransferLibrary
{
    public partial class tGroupama
    {
        /// <summary>
        /// Replays one viewer click and returns the raw reply body. tikla1, tikla2 and tikla3 differ only in
        /// the click and size fields of the posted form.
        /// </summary>
        private string tikla1()
        {
            HttpWebRequest wrq = null;
            string sayi = string.Empty;



            // A fresh jar is built from kukiler on every call and dropped afterwards, so cookies
            // the server sets in this reply are not carried into the next click.
            CookieContainer CookieJar = new CookieContainer();
            foreach (CookieBilgisi C in kukiler)
            {
                // Each cookie is bound to the index.aspx address on goruntuleyiciSunucusu. The
                // __BV__ cookie is also scanned to build sayi.
                CookieJar.Add(new System.Uri("https://" + goruntuleyiciSunucusu + "/_AutovizITS/index.aspx"), new Cookie(C.Name, C.Value));
                if (C.Name == "__BV__")
                    for (int k = 4; k < C.Value.Length; k++)
                    {
                        // sayi collects the characters of the __BV__ value from index 4 up to, but
                        // not including, the first "&". For a value "ab=c9876&x=1" it becomes
                        // "9876". A value of four characters or fewer leaves sayi empty. A second
                        // __BV__ cookie would append its characters to those of the first.
                        if (C.Value.Substring(k, 1) == "&")
                            break;

                        sayi += C.Value.Substring(k, 1);
                    }
            }

            // Only __BVID and, after the replace below, __BVSN depend on the session. Every other
            // field is a fixed value replayed as it stands.
            string veri = "__BVID=" + sayi + "&__BV__=11008401&__BVPV=1&__BVSN=Usertest11008401&__BVV=11008401&__BVIDE=WebUI&__BV__$BVH_PopupFrame_Popup$BVFactoryElement$listener__CLICK=11912304:1:53388&__BV__$BVH_ResponseFrame$__BVPARAMS$size=W(1319)H(172)&__BV__$BVH_ResponseFrame$__BVPARAMS$colorBackground=7e8090&__BV__$BVH_ResponseFrame$__BVPARAMS$sizeInPopUp=W(1319)H(57.6)";
            // The search text includes the Usertest prefix, so only the __BVSN field changes. With
            // sayi "9876" it reads __BVSN=9876, while the other fields holding 11008401 stay as
            // they are.
            veri = veri.Replace("Usertest11008401", sayi);

            // ContentLength must equal the byte count of the UTF-8 body, not the string length, or
            // the write below fails.
            byte[] veriBaytlari = System.Text.Encoding.UTF8.GetBytes(veri);
            // The form goes to the viewer page on the same host that the cookies are bound to.
            wrq = (HttpWebRequest)HttpWebRequest.Create("https://" + goruntuleyiciSunucusu + "/ReLIVE/BUSINESSV44/FR/Viewer/Viewer.aspx");

            // A proxy is used when isProxy is set or when proxy credentials are enabled, but
            // credentials are attached only in the second case. The true argument makes the proxy
            // skip local addresses.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                wrq.Proxy = myProxy;
            }
            // Timeout is in milliseconds, so 100000 allows 100 seconds for opening the request
            // stream and for getting the response.
            wrq.Timeout = 100000;
            wrq.Method = "POST";
            wrq.ContentLength = veriBaytlari.Length;
            wrq.CookieContainer = CookieJar;
            wrq.Referer = "https://" + goruntuleyiciSunucusu + "/ReLIVE/BUSINESSV44/FR/Viewer/Viewer.aspx";
            wrq.Accept = "*/*";
            wrq.UserAgent = "Mozilla/5.0 (Windows NT 10.0; WOW64; Trident/7.0; .NET4.0C; .NET4.0E; .NET CLR 2.0.50727; .NET CLR 3.0.30729; .NET CLR 3.5.30729; rv:11.0) like Gecko";
            wrq.ContentType = "application/x-www-form-urlencoded";
            // Host is set to the same name as in the request address, so the header matches the
            // target.
            wrq.Host = goruntuleyiciSunucusu;
            // A gzip or deflate reply is decompressed as it is read, so the markers searched in the
            // body match.
            wrq.Headers.Add("Accept-Encoding: gzip, deflate");
            wrq.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            wrq.Headers.Add("Accept-Language: tr-TR,tr;q=0.9,en-US;q=0.8,en;q=0.7");
            wrq.PreAuthenticate = true;

            // The callback is static on ServicePointManager, so it applies to every HTTPS request
            // in the process. It accepts a certificate only when there are no policy errors, and
            // each call adds one more handler with the same rule.
            ServicePointManager.ServerCertificateValidationCallback += (sender, certificate, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None;
            // ContentLength and every header must be set before GetRequestStream, because the
            // request starts going out once the body stream is opened.
            Stream DataStream = wrq.GetRequestStream();
            DataStream.Write(veriBaytlari, 0, veriBaytlari.Length);
            DataStream.Close();

            // GetResponse throws a WebException on an error status or a timeout. Nothing here
            // catches it, so it reaches the caller. Disposing the response also closes its stream.
            using (var yanit = wrq.GetResponse())
                return new System.IO.StreamReader(yanit.GetResponseStream()).ReadToEnd();
        }
        /// <summary>
        /// Posts the second click. Apart from the click, size and background values, the form has
        /// the same shape as in tikla1.
        /// </summary>
        private string tikla2()
        {
            HttpWebRequest wrq = null;
            string sayi = string.Empty;



            
            // Cookie binding and sayi extraction work the same way as in tikla1.
            CookieContainer CookieJar = new CookieContainer();
            foreach (CookieBilgisi C in kukiler)
            {
                CookieJar.Add(new System.Uri("https://" + goruntuleyiciSunucusu + "/_AutovizITS/index.aspx"), new Cookie(C.Name, C.Value));
                if (C.Name == "__BV__")
                    for (int k = 4; k < C.Value.Length; k++)
                    {
                        if (C.Value.Substring(k, 1) == "&")
                            break;

                        sayi += C.Value.Substring(k, 1);
                    }
            }
            
            // Unlike tikla1, the session name field here is posted as written, not replaced with
            // sayi.
            string veri = "__BVID=" + sayi + "&__BV__=11008401&__BVPV=1&__BVSN=Usertest11008401&__BVV=11008401&__BVIDE=WebUI&__BV__$BVH_PopupFrame_Popup$BVFactoryElement$listener__CLICK=11912305:2:53393&__BV__$BVH_ResponseFrame$__BVPARAMS$size=W(1319)H(364)&__BV__$BVH_ResponseFrame$__BVPARAMS$colorBackground=7d8090&__BV__$BVH_ResponseFrame$__BVPARAMS$sizeInPopUp=W(1319)H(399.63333333333)";

            byte[] veriBaytlari = System.Text.Encoding.UTF8.GetBytes(veri);
            wrq = (HttpWebRequest)HttpWebRequest.Create("https://" + goruntuleyiciSunucusu + "/ReLIVE/BUSINESSV44/FR/Viewer/Viewer.aspx");

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                wrq.Proxy = myProxy;
            }
            wrq.Timeout = 100000;
            wrq.Method = "POST";
            wrq.ContentLength = veriBaytlari.Length;
            wrq.CookieContainer = CookieJar;
            wrq.Referer = "https://" + goruntuleyiciSunucusu + "/ReLIVE/BUSINESSV44/FR/Viewer/Viewer.aspx";
            wrq.Accept = "*/*";
            wrq.UserAgent = "Mozilla/5.0 (Windows NT 10.0; WOW64; Trident/7.0; .NET4.0C; .NET4.0E; .NET CLR 2.0.50727; .NET CLR 3.0.30729; .NET CLR 3.5.30729; rv:11.0) like Gecko";
            wrq.ContentType = "application/x-www-form-urlencoded";
            wrq.Host = goruntuleyiciSunucusu;
            wrq.Headers.Add("Accept-Encoding: gzip, deflate");
            wrq.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            wrq.Headers.Add("Accept-Language: tr-TR,tr;q=0.9,en-US;q=0.8,en;q=0.7");
            wrq.PreAuthenticate = true;

            ServicePointManager.ServerCertificateValidationCallback += (sender, certificate, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None;
            Stream DataStream = wrq.GetRequestStream();
            DataStream.Write(veriBaytlari, 0, veriBaytlari.Length);
            DataStream.Close();

            using (var yanit = wrq.GetResponse())
                return new System.IO.StreamReader(yanit.GetResponseStream()).ReadToEnd();
        }
        /// <summary>
        /// Posts the third click and returns the raw reply. Like tikla2, it sends __BVSN without
        /// replacing it.
        /// </summary>
        private string tikla3()
        {
            HttpWebRequest wrq = null;
            string sayi = string.Empty;




            CookieContainer CookieJar = new CookieContainer();
            foreach (CookieBilgisi C in kukiler)
            {
                CookieJar.Add(new System.Uri("https://" + goruntuleyiciSunucusu + "/_AutovizITS/index.aspx"), new Cookie(C.Name, C.Value));
                if (C.Name == "__BV__")
                    for (int k = 4; k < C.Value.Length; k++)
                    {
                        if (C.Value.Substring(k, 1) == "&")
                            break;

                        sayi += C.Value.Substring(k, 1);
                    }
            }

            string veri = "__BVID=" + sayi + "&__BV__=11008401&__BVPV=1&__BVSN=Usertest11008401&__BVV=11008401&__BVIDE=WebUI&__BV__$BVH_PopupFrame_Popup$BVFactoryElement$listener__CLICK=11912305:3:53398&__BV__$BVH_ResponseFrame$__BVPARAMS$size=W(1319)H(94)&__BV__$BVH_ResponseFrame$__BVPARAMS$colorBackground=7f8090&__BV__$BVH_ResponseFrame$__BVPARAMS$sizeInPopUp=W(1319)H(129.63333333333)";

            byte[] veriBaytlari = System.Text.Encoding.UTF8.GetBytes(veri);
            wrq = (HttpWebRequest)HttpWebRequest.Create("https://" + goruntuleyiciSunucusu + "/ReLIVE/BUSINESSV44/FR/Viewer/Viewer.aspx");

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                wrq.Proxy = myProxy;
            }
            wrq.Timeout = 100000;
            wrq.Method = "POST";
            wrq.ContentLength = veriBaytlari.Length;
            wrq.CookieContainer = CookieJar;
            wrq.Referer = "https://" + goruntuleyiciSunucusu + "/ReLIVE/BUSINESSV44/FR/Viewer/Viewer.aspx";
            wrq.Accept = "*/*";
            wrq.UserAgent = "Mozilla/5.0 (Windows NT 10.0; WOW64; Trident/7.0; .NET4.0C; .NET4.0E; .NET CLR 2.0.50727; .NET CLR 3.0.30729; .NET CLR 3.5.30729; rv:11.0) like Gecko";
            wrq.ContentType = "application/x-www-form-urlencoded";
            wrq.Host = goruntuleyiciSunucusu;
            wrq.Headers.Add("Accept-Encoding: gzip, deflate");
            wrq.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            wrq.Headers.Add("Accept-Language: tr-TR,tr;q=0.9,en-US;q=0.8,en;q=0.7");
            wrq.PreAuthenticate = true;

            ServicePointManager.ServerCertificateValidationCallback += (sender, certificate, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None;
            Stream DataStream = wrq.GetRequestStream();
            DataStream.Write(veriBaytlari, 0, veriBaytlari.Length);
            DataStream.Close();

            using (var yanit = wrq.GetResponse())
                return new System.IO.StreamReader(yanit.GetResponseStream()).ReadToEnd();
        }
        /// <summary>
        /// Replays the fourth viewer click with the two detail selections detay1 and detay2, and sets devam
        /// as well as returning it.
        /// </summary>
        private bool tikla4()
        {
            HttpWebRequest wrq = null;
            string sayi = string.Empty;




            CookieContainer CookieJar = new CookieContainer();
            foreach (CookieBilgisi C in kukiler)
            {
                CookieJar.Add(new System.Uri("https://" + goruntuleyiciSunucusu + "/_AutovizITS/index.aspx"), new Cookie(C.Name, C.Value));
                if (C.Name == "__BV__")
                    for (int k = 4; k < C.Value.Length; k++)
                    {
                        if (C.Value.Substring(k, 1) == "&")
                            break;

                        sayi += C.Value.Substring(k, 1);
                    }
            }

            // detay1 and detay2 are inserted unencoded, so any "&" or "=" inside them would split the form
            // into extra fields.
            string veri = "__BVID=" + sayi + "&__BV__=11008401&__BVPV=1&__BVSN=Usertest11008401&__BVV=11008401&__BVIDE=WebUI&__BV__$BVH_PopupFrame_Popup$BVFactoryElement$listener__CLICK=11912306:4:53404&__BV__$BVH_ResponseFrame$ctl14$e__rpt1$ctl01$BVRegionID_B5E3D517_BVSection_Detail_1$listener__CLICK=" + detay1 + "&__BV__$BVH_ResponseFrame$ctl14$e__rpt1$ctl01$BVRegionID_B5E3D517_BVSection_Detail_2$listener__CLICK=" + detay2 + "&__BV__$BVH_ResponseFrame$__BVPARAMS$size=W(1319)H(79)&__BV__$BVH_ResponseFrame$__BVPARAMS$colorBackground=7f8090&__BV__$BVH_ResponseFrame$__BVPARAMS$sizeInPopUp=W(1319)H(88.03333333333334)";

            // As in the other posts, the length set below comes from this byte array. The detail
            // values add to it.
            byte[] veriBaytlari = System.Text.Encoding.UTF8.GetBytes(veri);
            wrq = (HttpWebRequest)HttpWebRequest.Create("https://" + goruntuleyiciSunucusu + "/ReLIVE/BUSINESSV44/FR/Viewer/Viewer.aspx");

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                wrq.Proxy = myProxy;
            }
            wrq.Timeout = 100000;
            wrq.Method = "POST";
            wrq.ContentLength = veriBaytlari.Length;
            wrq.CookieContainer = CookieJar;
            wrq.Referer = "https://" + goruntuleyiciSunucusu + "/ReLIVE/BUSINESSV44/FR/Viewer/Viewer.aspx";
            wrq.Accept = "*/*";
            wrq.UserAgent = "Mozilla/5.0 (Windows NT 10.0; WOW64; Trident/7.0; .NET4.0C; .NET4.0E; .NET CLR 2.0.50727; .NET CLR 3.0.30729; .NET CLR 3.5.30729; rv:11.0) like Gecko";
            wrq.ContentType = "application/x-www-form-urlencoded";
            wrq.Host = goruntuleyiciSunucusu;
            wrq.Headers.Add("Accept-Encoding: gzip, deflate");
            wrq.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            wrq.Headers.Add("Accept-Language: tr-TR,tr;q=0.9,en-US;q=0.8,en;q=0.7");
            wrq.PreAuthenticate = true;

            ServicePointManager.ServerCertificateValidationCallback += (sender, certificate, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None;
            Stream DataStream = wrq.GetRequestStream();
            DataStream.Write(veriBaytlari, 0, veriBaytlari.Length);
            DataStream.Close();

            string cevap;
            using (var yanit = wrq.GetResponse())
                cevap = new System.IO.StreamReader(yanit.GetResponseStream()).ReadToEnd();

            // The first phrase marks an intermediate page; only then is the extra click in tikla5
            // replayed, and its result decides devam. Otherwise success means the business
            // dialogue title appears in the reply.
            if (cevap.IndexOf("Please use this procedure") > -1)
                devam = tikla5();
            else
                devam = cevap.IndexOf("Dialogues métier") > -1;

            // When tikla5 ran, devam was already set inside it and is assigned the same value
            // again here, so the field and the return value agree.
            return devam;
        }
        /// <summary>
        /// Posts a shorter form with one click. In the code shown, it runs only from tikla4, when
        /// the intermediate page appears.
        /// </summary>
        private bool tikla5()
        {
            HttpWebRequest wrq = null;
            string sayi = string.Empty;




            CookieContainer CookieJar = new CookieContainer();
            foreach (CookieBilgisi C in kukiler)
            {
                CookieJar.Add(new System.Uri("https://" + goruntuleyiciSunucusu + "/_AutovizITS/index.aspx"), new Cookie(C.Name, C.Value));
                if (C.Name == "__BV__")
                    for (int k = 4; k < C.Value.Length; k++)
                    {
                        if (C.Value.Substring(k, 1) == "&")
                            break;

                        sayi += C.Value.Substring(k, 1);
                    }
            }

            // Only __BVID varies here. __BV__ and __BVSN are fixed short values, and no size or
            // color fields are sent.
            string veri = "__BVID=" + sayi + "&__BV__=1&__BVPV=1&__BVSN=Usertest&__BV__$BVH_PopupFrame_Popup$BVFactoryElement$listener__CLICK=11912292:5:53446";

            byte[] veriBaytlari = System.Text.Encoding.UTF8.GetBytes(veri);
            wrq = (HttpWebRequest)HttpWebRequest.Create("https://" + goruntuleyiciSunucusu + "/ReLIVE/BUSINESSV44/FR/Viewer/Viewer.aspx");

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                wrq.Proxy = myProxy;
            }
            wrq.Timeout = 100000;
            wrq.Method = "POST";
            wrq.ContentLength = veriBaytlari.Length;
            wrq.CookieContainer = CookieJar;
            wrq.Referer = "https://" + goruntuleyiciSunucusu + "/ReLIVE/BUSINESSV44/FR/Viewer/Viewer.aspx";
            wrq.Accept = "*/*";
            wrq.UserAgent = "Mozilla/5.0 (Windows NT 10.0; WOW64; Trident/7.0; .NET4.0C; .NET4.0E; .NET CLR 2.0.50727; .NET CLR 3.0.30729; .NET CLR 3.5.30729; rv:11.0) like Gecko";
            wrq.ContentType = "application/x-www-form-urlencoded";
            wrq.Host = goruntuleyiciSunucusu;
            wrq.Headers.Add("Accept-Encoding: gzip, deflate");
            wrq.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            wrq.Headers.Add("Accept-Language: tr-TR,tr;q=0.9,en-US;q=0.8,en;q=0.7");
            wrq.PreAuthenticate = true;

            ServicePointManager.ServerCertificateValidationCallback += (sender, certificate, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None;
            Stream DataStream = wrq.GetRequestStream();
            DataStream.Write(veriBaytlari, 0, veriBaytlari.Length);
            DataStream.Close();

            string cevap;
            using (var yanit = wrq.GetResponse())
                cevap = new System.IO.StreamReader(yanit.GetResponseStream()).ReadToEnd();
            // This uses the same success marker as tikla4, so either path reports success the same
            // way.
            devam = cevap.IndexOf("Dialogues métier") > -1;

            return devam;
        }
        /// <summary>
        /// Requests the new-folder action on the service host and turns the script redirect in the
        /// reply into the address of the new-folder page.
        /// </summary>
        private string yeniKlasorAdresiAl()
        {
            log = "Job Folder istegi baslatiiliyor";
            // This request goes to service rather than goruntuleyiciSunucusu, and the cookies
            // below are bound to that same host.
            var wrq = (HttpWebRequest)HttpWebRequest.Create("https://" + service + "/_AutovizITS/index.aspx?srv=ITSFolderAction&options=NewFolder");

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                wrq.Proxy = myProxy;
            }
            // No sayi is extracted here; the cookies are only forwarded.
            CookieContainer CookieJar = new CookieContainer();
            foreach (CookieBilgisi C in kukiler)
            {
                CookieJar.Add(new System.Uri("https://" + service + "/_AutovizITS/index.aspx"), new Cookie(C.Name, C.Value));
            }
            // Redirects are not followed, so the body read below is the page holding the script
            // redirect, not the page it points to.
            wrq.AllowAutoRedirect = false;
            wrq.Method = "GET";
            wrq.CookieContainer = CookieJar;
            wrq.Accept = "*/*";
            wrq.UserAgent = "Mozilla/5.0 (Windows NT 10.0; WOW64; Trident/7.0; .NET4.0C; .NET4.0E; .NET CLR 2.0.50727; .NET CLR 3.0.30729; .NET CLR 3.5.30729; rv:11.0) like Gecko";
            wrq.Host = service;
            wrq.Referer = "https://" + service + "/_AutovizITS/index.aspx?srv=ITSFolderAction";
            wrq.Headers.Add("Accept-Encoding: gzip, deflate");
            wrq.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

            string sayfa;
            using (var yanit = wrq.GetResponse())
                sayfa = new System.IO.StreamReader(yanit.GetResponseStream()).ReadToEnd();
            // The address starts after the marker, its opening quote and "https://", which yeniKlasorAdresi
            // puts back: 24 + 1 + 8 characters.
            int start = sayfa.IndexOf("window.location.replace(") + 33;
            // If the closing quote and parenthesis are missing, finish is -1 and Substring throws.
            // If the marker itself is missing, IndexOf gives -1 and start becomes 32, so the text
            // is cut from an unrelated position.
            int finish = sayfa.IndexOf("\");", start);
            // If the script target is H/P?id=7 after its scheme, loc is H/P?id=7 and the result is
            // the scheme, then loc, then the two added parameters. Joining them with "&" gives a
            // valid query only when loc already contains "?".
            string loc = sayfa.Substring(start, finish - start);

            // The result is also stored in yeniKlasorAdresi, so callers may read either the return value or the
            // field.
            yeniKlasorAdresi = "https://" + loc + "&srv=ITSFolderAction&options=NewFolder";

            return yeniKlasorAdresi;
        }
        /// <summary>
        /// Opens the new-folder page at klasorAdresi. Returns false only when the reply holds the "Please use
        /// this" notice; any other reply counts as success.
        /// </summary>
        private bool yeniKlasorAc(string klasorAdresi)
        {
            log = "Fill in New Folder istegi baslatiiliyor";
            // klasorAdresi is requested as given, and redirects are followed by default, so the
            // reply read below comes from the final page.
            var wrq = (HttpWebRequest)HttpWebRequest.Create(klasorAdresi);

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                wrq.Proxy = myProxy;
            }
            CookieContainer CookieJar = new CookieContainer();
            foreach (CookieBilgisi C in kukiler)
            {
                // Cookies are bound to a different host than the one in klasorAdresi, so they are sent only
                // if klasorAdresi points to a host that matches this binding.
                CookieJar.Add(new System.Uri("https://files.portal.example"), new Cookie(C.Name, C.Value));
            }
            wrq.Method = "GET";
            wrq.CookieContainer = CookieJar;
            // The Accept header prefers JSON or script, but the reply is handled below as plain
            // text.
            wrq.Accept = "application/json, text/javascript, */*; q=0.01";
            wrq.UserAgent = "Mozilla/5.0 (Windows NT 10.0; WOW64; Trident/7.0; .NET4.0C; .NET4.0E; .NET CLR 2.0.50727; .NET CLR 3.0.30729; .NET CLR 3.5.30729; rv:11.0) like Gecko";
            // The Host header is fixed regardless of the host in klasorAdresi.
            wrq.Host = "app.portal.example";
            // The Referer is the new-folder action address on service, the same page that
            // yeniKlasorAdresiAl requests.
            wrq.Referer = "https://" + service + "/_AutovizITS/index.aspx?srv=ITSFolderAction&options=NewFolder";
            wrq.Headers.Add("Accept-Encoding: gzip, deflate");
            wrq.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            wrq.PreAuthenticate = true;

            ServicePointManager.ServerCertificateValidationCallback += (sender, certificate, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None;
            WebResponse webResponse = wrq.GetResponse();
            // The body is decoded as UTF-8 explicitly so the accented marker below can match.
            string cevap = new System.IO.StreamReader(webResponse.GetResponseStream(), System.Text.Encoding.GetEncoding("utf-8")).ReadToEnd();
            // The response is not wrapped in using, so it is closed here after the body has been
            // read.
            webResponse.Close();



            // basarili starts true, so an empty or unexpected reply still counts as success.
            bool basarili = true;
            if(cevap.IndexOf("Please use this") > -1)
                basarili = false;

            // This check is independent of basarili. A reply with this marker is handed to xmlOku
            // with an empty first argument even when basarili is false, and xmlOku's result is not
            // used here.
            if (cevap.IndexOf("Réponse:Nouveau") > -1)
            {
                xmlOku(string.Empty, cevap);
            }

            return basarili;
        }
    }

}
