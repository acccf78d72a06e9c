using ExcelDataReader;
using HtmlAgilityPack;
using Newtonsoft.Json;
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using TBLibrary;
using static TransferLibrary.Providers;

namespace TransferLibrary
{
    public partial class tAtlas
    {
    /// <summary>
    /// Fetches the first report page. It stores the token used to build the coliteReport URL and
    /// the three form-state fields that report1 posts back.
    /// </summary>
    public string customReport()
    {
        HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(Ek.çs(Bilgi.Komurculuk_Taleple_1));

        // A fresh container is built for each request from kukiler, all scoped to one fixed URI.
        // Cookies set by responses are therefore never carried over to later calls.
        var kukiKabi = new CookieContainer();
        foreach (CookieBilgisi kuk in kukiler)
        {
            kukiKabi.Add(new Uri(Ek.çs(Elektrik_3)), new System.Net.Cookie(kuk.Name, kuk.Value));
        }

        // A proxy is also installed when only the credential flag is set. In that case the address
        // comes from proxy even if isProxy is false.
        if (isProxy || Degiskenler.isProxySifreKullan)
        {
            // The second argument bypasses the proxy for local addresses.
            WebProxy proxyobject = new WebProxy(proxy, true);
            if (Degiskenler.isProxySifreKullan)
            {
                proxyobject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
            }
            istek.Proxy = proxyobject;
        }

        istek.Method = Ek.çs(Kuruyemis_Ekstra);
        istek.CookieContainer = kukiKabi;
        istek.Accept = Ek.çs(Kuruyemis_Paketleme);
        istek.Referer = Ek.çs(Elektrik_7);
        istek.UserAgent = Ek.çs(Kuyumculuk_gostergeler);
        // HttpWebRequest allows Host to be set only through this property, not through
        // Headers.Add.
        istek.Host = Ek.çs(Komurculuk_Hurda_2);
        istek.Headers.Add(Ek.çs(Kuruyemis_Ekstra_3));

        var response = istek.GetResponse();
        string sonucSt = (new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(Ek.çs(DemirCelik_Urunler_12)))).ReadToEnd();
        response.Close();

        int ind = sonucSt.IndexOf(Ek.çs(Elektrik_11));
        // The end search starts at ind, so son is never before ind when both markers are found.
        // For example, ind = 100 and son = 140 give a 40-character __coolite that begins with the
        // start marker.
        int son = sonucSt.IndexOf(Ek.çs(Komurculuk_Maliyet_5), ind);
        __coolite = sonucSt.Substring(ind, son - ind);

        HtmlDocument doc = new HtmlDocument();
        doc.LoadHtml(sonucSt);
        // SelectSingleNode returns null when the input is absent, and calling GetAttributeValue on
        // it then throws. A missing attribute yields an empty string instead.
        __VIEWSTATE = doc.DocumentNode.SelectSingleNode(Ek.çs(DemirCelik_Urunler_16)).GetAttributeValue(Ek.çs(Bilgi.Demircelik_RaporlarExtra_6), string.Empty);
        __VIEWSTATEGENERATOR = doc.DocumentNode.SelectSingleNode(Ek.çs(Kuruyemis_Receteler_6)).GetAttributeValue(Ek.çs(Bilgi.Demircelik_RaporlarExtra_6), string.Empty);
        __EVENTVALIDATION = doc.DocumentNode.SelectSingleNode(Ek.çs(DemirCelik_Urunler_19)).GetAttributeValue(Ek.çs(Bilgi.Demircelik_RaporlarExtra_6), string.Empty);

        return sonucSt;
    }

    /// <summary>
    /// Must run after customReport, because the URL is built from __coolite. With a null __coolite,
    /// the string concatenation simply adds nothing.
    /// </summary>
    public string coliteReport()
    {
                var request2 = (HttpWebRequest)WebRequest.Create(Ek.çs(Bilgi.Komurculuk_Personel_1) + __coolite);

                CookieContainer kuki = new CookieContainer();
                foreach (CookieBilgisi kuk in kukiler)
                {
                    kuki.Add(new Uri(Ek.çs(Elektrik_3)), new System.Net.Cookie(kuk.Name, kuk.Value));
                }
                if (isProxy || Degiskenler.isProxySifreKullan)
                {
                    WebProxy proxyobject = new WebProxy(proxy, true);

                    if (Degiskenler.isProxySifreKullan)
                    {
                        proxyobject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                    }
                    request2.Proxy = proxyobject;
                }
                // Only the token requests enable automatic decompression. The page GETs read the
                // raw stream with an explicit encoding.
                request2.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                
                request2.Method = Ek.çs(Kuruyemis_Ekstra);
                request2.CookieContainer = kuki;
                request2.Accept = Ek.çs(Bilgi.Komurculuk_Personel_2);
                request2.Referer = Ek.çs(Bilgi.Komurculuk_Personel_3);
                request2.UserAgent = Ek.çs(Kuyumculuk_gostergeler);
                request2.Host = Ek.çs(Komurculuk_Hurda_2);
                request2.Headers.Add(Ek.çs(Kuruyemis_Ekstra_3));
                request2.Headers.Add(Ek.çs(Bilgi.Metaller_Altin_11));
                var response = request2.GetResponse();
                // The response is decoded as UTF-8 and one fixed sequence is stripped before the
                // string is returned.
                string responseString = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd().Replace(Ek.çs(Bilgi.Mermer_Maliyet_3), string.Empty);
                response.Close();
                
                return responseString;
    }

    /// <summary>
    /// Same flow as customReport, but against a different page and with a different referer. It
    /// overwrites __coolite and the three form-state fields.
    /// </summary>
    public string customReport1()
    {
        HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(Ek.çs(Bilgi.Komurculuk_Taleple_9));

        var kukiKabi = new CookieContainer();
        foreach (CookieBilgisi kuk in kukiler)
        {
            kukiKabi.Add(new Uri(Ek.çs(Elektrik_3)), new System.Net.Cookie(kuk.Name, kuk.Value));
        }

        if (isProxy || Degiskenler.isProxySifreKullan)
        {
            WebProxy proxyobject = new WebProxy(proxy, true);
            if (Degiskenler.isProxySifreKullan)
            {
                proxyobject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
            }
            istek.Proxy = proxyobject;
        }

        istek.Method = Ek.çs(Kuruyemis_Ekstra);
        istek.CookieContainer = kukiKabi;
        istek.Accept = Ek.çs(Kuruyemis_Paketleme);
        istek.Referer = Ek.çs(Bilgi.Komurculuk_Taleple_1);
        istek.UserAgent = Ek.çs(Kuyumculuk_gostergeler);
        istek.Host = Ek.çs(Komurculuk_Hurda_2);
        istek.Headers.Add(Ek.çs(Kuruyemis_Ekstra_3));

        var response = istek.GetResponse();
        string sonucSt = (new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(Ek.çs(DemirCelik_Urunler_12)))).ReadToEnd();
        response.Close();

        int ind = sonucSt.IndexOf(Ek.çs(Elektrik_11));
        int son = sonucSt.IndexOf(Ek.çs(Komurculuk_Maliyet_5), ind);
        __coolite = sonucSt.Substring(ind, son - ind);

        HtmlDocument doc = new HtmlDocument();
        doc.LoadHtml(sonucSt);
        __VIEWSTATE = doc.DocumentNode.SelectSingleNode(Ek.çs(DemirCelik_Urunler_16)).GetAttributeValue(Ek.çs(Bilgi.Demircelik_RaporlarExtra_6), string.Empty);
        __VIEWSTATEGENERATOR = doc.DocumentNode.SelectSingleNode(Ek.çs(Kuruyemis_Receteler_6)).GetAttributeValue(Ek.çs(Bilgi.Demircelik_RaporlarExtra_6), string.Empty);
        __EVENTVALIDATION = doc.DocumentNode.SelectSingleNode(Ek.çs(DemirCelik_Urunler_19)).GetAttributeValue(Ek.çs(Bilgi.Demircelik_RaporlarExtra_6), string.Empty);

        return sonucSt;
    }

    /// <summary>
    /// Pairs with customReport1. It is identical to coliteReport except for the referer.
    /// </summary>
    public string coliteReport2()
    {
                var request2 = (HttpWebRequest)WebRequest.Create(Ek.çs(Bilgi.Komurculuk_Personel_1) + __coolite);

                CookieContainer kuki = new CookieContainer();
                foreach (CookieBilgisi kuk in kukiler)
                {
                    kuki.Add(new Uri(Ek.çs(Elektrik_3)), new System.Net.Cookie(kuk.Name, kuk.Value));
                }
                if (isProxy || Degiskenler.isProxySifreKullan)
                {
                    WebProxy proxyobject = new WebProxy(proxy, true);

                    if (Degiskenler.isProxySifreKullan)
                    {
                        proxyobject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                    }
                    request2.Proxy = proxyobject;
                }
                request2.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

                request2.Method = Ek.çs(Kuruyemis_Ekstra);
                request2.CookieContainer = kuki;
                request2.Accept = Ek.çs(Bilgi.Komurculuk_Personel_2);
                request2.Referer = Ek.çs(Bilgi.Komurculuk_Taleple_9);
                request2.UserAgent = Ek.çs(Kuyumculuk_gostergeler);
                request2.Host = Ek.çs(Komurculuk_Hurda_2);
                request2.Headers.Add(Ek.çs(Kuruyemis_Ekstra_3));
                request2.Headers.Add(Ek.çs(Bilgi.Metaller_Altin_11));
                var response = request2.GetResponse();
                string responseString = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd().Replace(Ek.çs(Bilgi.Mermer_Maliyet_3), string.Empty);
                response.Close();

                return responseString;
    }

    /// <summary>
    /// Loads the page that report1 later posts to, and stores its form state for that post.
    /// </summary>
    public string customReport11()
    {
        HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(Ek.çs(Bilgi.Komurculuk_Personel_3));

        var kukiKabi = new CookieContainer();
        foreach (CookieBilgisi kuk in kukiler)
        {
            kukiKabi.Add(new Uri(Ek.çs(Elektrik_3)), new System.Net.Cookie(kuk.Name, kuk.Value));
        }

        if (isProxy || Degiskenler.isProxySifreKullan)
        {
            WebProxy proxyobject = new WebProxy(proxy, true);
            if (Degiskenler.isProxySifreKullan)
            {
                proxyobject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
            }
            istek.Proxy = proxyobject;
        }

        istek.Method = Ek.çs(Kuruyemis_Ekstra);
        istek.CookieContainer = kukiKabi;
        istek.Accept = Ek.çs(Kuruyemis_Paketleme);
        istek.Referer = Ek.çs(Bilgi.Komurculuk_Taleple_1);
        istek.UserAgent = Ek.çs(Kuyumculuk_gostergeler);
        istek.Host = Ek.çs(Komurculuk_Hurda_2);
        istek.Headers.Add(Ek.çs(Kuruyemis_Ekstra_3));

        var response = istek.GetResponse();
        string sonucSt = (new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(Ek.çs(DemirCelik_Urunler_12)))).ReadToEnd();
        response.Close();

        int ind = sonucSt.IndexOf(Ek.çs(Elektrik_11));
        int son = sonucSt.IndexOf(Ek.çs(Komurculuk_Maliyet_5), ind);
        __coolite = sonucSt.Substring(ind, son - ind);

        HtmlDocument doc = new HtmlDocument();
        doc.LoadHtml(sonucSt);
        __VIEWSTATE = doc.DocumentNode.SelectSingleNode(Ek.çs(DemirCelik_Urunler_16)).GetAttributeValue(Ek.çs(Bilgi.Demircelik_RaporlarExtra_6), string.Empty);
        __VIEWSTATEGENERATOR = doc.DocumentNode.SelectSingleNode(Ek.çs(Kuruyemis_Receteler_6)).GetAttributeValue(Ek.çs(Bilgi.Demircelik_RaporlarExtra_6), string.Empty);
        __EVENTVALIDATION = doc.DocumentNode.SelectSingleNode(Ek.çs(DemirCelik_Urunler_19)).GetAttributeValue(Ek.çs(Bilgi.Demircelik_RaporlarExtra_6), string.Empty);

        return sonucSt;
    }

    /// <summary>
    /// Must follow customReport11. It fetches the token page and scrapes the region, agency and
    /// account fields that report1 sends.
    /// </summary>
    public string coliteReport3()
    {
                var request2 = (HttpWebRequest)WebRequest.Create(Ek.çs(Bilgi.Komurculuk_Personel_1) + __coolite);

                CookieContainer kuki = new CookieContainer();
                foreach (CookieBilgisi kuk in kukiler)
                {
                    kuki.Add(new Uri(Ek.çs(Elektrik_3)), new System.Net.Cookie(kuk.Name, kuk.Value));
                }
                if (isProxy || Degiskenler.isProxySifreKullan)
                {
                    WebProxy proxyobject = new WebProxy(proxy, true);

                    if (Degiskenler.isProxySifreKullan)
                    {
                        proxyobject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                    }
                    request2.Proxy = proxyobject;
                }
                request2.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

                request2.Method = Ek.çs(Kuruyemis_Ekstra);
                request2.CookieContainer = kuki;
                request2.Accept = Ek.çs(Bilgi.Komurculuk_Personel_2);
                request2.Referer = Ek.çs(Bilgi.Komurculuk_Personel_3);
                request2.UserAgent = Ek.çs(Kuyumculuk_gostergeler);
                request2.Host = Ek.çs(Komurculuk_Hurda_2);
                request2.Headers.Add(Ek.çs(Kuruyemis_Ekstra_3));
                request2.Headers.Add(Ek.çs(Bilgi.Metaller_Altin_11));
                var response = request2.GetResponse();
                // Every index below is searched forward from the previous one, so the fields must
                // appear in the page in this order. Reordering these steps changes which
                // occurrence each search finds.
                string responseString = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd().Replace(Ek.çs(Bilgi.Mermer_Maliyet_3), string.Empty);
                response.Close();

        int ind = responseString.IndexOf(Ek.çs(Bilgi.Komurculuk_Personel_10));
        // The search starts at ind, so this match is the first one after the marker found above.
        // The constant offset is added to the match position before the value is cut.
        int oreg = responseString.IndexOf(Ek.çs(Bilgi.Komurculuk_Hurda_1), ind) + 6;
        int oregs = responseString.IndexOf(Ek.çs(Komurculuk_Maliyet_12), oreg);
        // The value runs from oreg up to the next terminator. For example, oreg = 200 and oregs =
        // 212 yield a 12-character bolgeNo. If a marker is missing, IndexOf returns -1, and
        // Substring throws on the resulting negative start or length.
        bolgeNo = responseString.Substring(oreg, oregs - oreg);

        int oi = responseString.IndexOf(Ek.çs(Elektrik_19), oregs) + 8;
        int ois = responseString.IndexOf(Ek.çs(Komurculuk_Maliyet_12), oi);
        bolgeAdi = responseString.Substring(oi, ois - oi);

        // This search restarts from the beginning of the page rather than from oregs, so it does
        // not depend on the region block being found first.
        ind = responseString.IndexOf(Ek.çs(Bilgi.Komurculuk_Personel_4)) + 29;
        oreg = responseString.IndexOf(Ek.çs(Komurculuk_Maliyet_12), ind);
        acenteNo = responseString.Substring(ind, oreg - ind);

        // The search continues from oreg, the terminator that ended acenteNo, so acenteAdi1 is
        // always taken from text after the agency number.
        oregs = responseString.IndexOf(Ek.çs(Mermer_Maliyet_50), oreg) + 6;
        oi = responseString.IndexOf(Ek.çs(Kuruyemis_Lezzetli_5), oregs);
        acenteAdi1 = responseString.Substring(oregs, oi - oregs);

        // Like the agency block, this search starts from the top of the page. kea and kdz are then
        // read in sequence, the same way as bolgeNo and bolgeAdi.
        ind = responseString.IndexOf(Ek.çs(Bilgi.Komurculuk_Personel_8)) + 25;
        oreg = responseString.IndexOf(Ek.çs(Bilgi.Komurculuk_Hurda_1), ind) + 6;
        oregs = responseString.IndexOf(Ek.çs(Komurculuk_Maliyet_12), oreg);
        kea = responseString.Substring(oreg, oregs - oreg);

        oi = responseString.IndexOf(Ek.çs(Elektrik_19), oregs) + 8;
        ind = responseString.IndexOf(Ek.çs(Komurculuk_Maliyet_12), oi);
        kdz = responseString.Substring(oi, ind - oi);

        // Three page variants are tried in this order, and exactly one branch assigns keb. Each
        // branch backs up 50 characters from its marker so the following search can find the field
        // that precedes the marker. If the marker sits within 50 characters of the page start, oi
        // becomes negative and IndexOf throws.
        if (responseString.IndexOf(Ek.çs(Bilgi.Komurculuk_Personel_9)) > -1)
        {
            oi = responseString.IndexOf(Ek.çs(Bilgi.Komurculuk_Personel_9)) - 50;
            ind = responseString.IndexOf(Ek.çs(Bilgi.Komurculuk_Personel_11), oi);
            oregs = responseString.IndexOf(Ek.çs(Bilgi.Metaller_Altin_19), ind) + 1;
            oreg = responseString.IndexOf(Ek.çs(Komurculuk_Maliyet_12), oregs);
            keb = responseString.Substring(oregs, oreg - oregs);
        }
        else if (responseString.IndexOf(Ek.çs(Bilgi.Komurculuk_Personel_7)) > -1)
        {
            oi = responseString.IndexOf(Ek.çs(Bilgi.Komurculuk_Personel_7)) - 50;
            ind = responseString.IndexOf(Ek.çs(Bilgi.Komurculuk_Personel_11), oi);
            oregs = responseString.IndexOf(Ek.çs(Bilgi.Metaller_Altin_19), ind) + 1;
            oreg = responseString.IndexOf(Ek.çs(Komurculuk_Maliyet_12), oregs);
            keb = responseString.Substring(oregs, oreg - oregs);
        }
        else
        {
            // The fallback assumes this marker is present. Nothing checks it before the offset is
            // applied.
            oi = responseString.IndexOf(Ek.çs(Bilgi.Komurculuk_Personel_13)) - 50;
            ind = responseString.IndexOf(Ek.çs(Bilgi.Komurculuk_Personel_11), oi);
            oregs = responseString.IndexOf(Ek.çs(Bilgi.Metaller_Altin_19), ind) + 1;
            oreg = responseString.IndexOf(Ek.çs(Komurculuk_Maliyet_12), oregs);
            keb = responseString.Substring(oregs, oreg - oregs);
        }

        // This step reuses oi from whichever branch ran, so kec is searched from the same starting
        // region as keb.
        ind = responseString.IndexOf(Ek.çs(Bilgi.Komurculuk_Personel_6), oi);
        oregs = responseString.IndexOf(Ek.çs(Bilgi.Metaller_Altin_19), ind) + 1;
        oreg = responseString.IndexOf(Ek.çs(Kuruyemis_Lezzetli_5), oregs);
        kec = responseString.Substring(oregs, oreg - oregs);

        return responseString;
    }

    public string report1()
    {
        // The field order and separators must match the form the portal expects. kec, the region
        // and agency names and the viewstate values are URL-encoded here; the other fields are
        // inserted exactly as scraped.
        string gonSt = Ek.çs(Bilgi.Komurculuk_Personel_12) + keb
                        + Ek.çs(Bilgi.Demircelik_RaporlarExtra_4) + HttpUtility.UrlEncode(kec)
                        + Ek.çs(Bilgi.Demircelik_RaporlarExtra_2) + HttpUtility.UrlEncode(kec)
                        + Ek.çs(Bilgi.Kuruyemis_Cesitleri_19) + keb
                        + Ek.çs(HUB_45) + bolgeNo
                        + Ek.çs(Kuruyemis_Receteler_26) + HttpUtility.UrlEncode(bolgeAdi)
                        + Ek.çs(Kuruyemis_Receteler_19) + kea
                        + Ek.çs(Bilgi.TahilVeBaklagiller_63) + kdz
                        + Ek.çs(Mermer_Maliyet_17) + acenteNo
                        + Ek.çs(Kuruyemis_Receteler_29) + HttpUtility.UrlEncode(acenteAdi1)
                        + Ek.çs(Mermer_Maliyet_20) + baslangicTarihi
                        + Ek.çs(HUB_55) + bitisTarihi
                        + Ek.çs(Kuruyemis_Receteler_11) + HttpUtility.UrlEncode(__VIEWSTATE)
                        + Ek.çs(Mermer_Maliyet_41) + __VIEWSTATEGENERATOR
                        + Ek.çs(Komurculuk_Serbest_44) + HttpUtility.UrlEncode(__EVENTVALIDATION)
                        + Ek.çs(Bilgi.Cam_28);

        // The substitution runs over the whole assembled body, including values that are already
        // encoded, so it applies to every occurrence and not only to the separators.
        gonSt = gonSt.Replace(Ek.çs(Kuruyemis_Receteler_17), Ek.çs(Bilgi.Cam_4));

        // The body is encoded before the request is built because ContentLength has to be known
        // before the request stream is opened.
        byte[] data = Encoding.UTF8.GetBytes(gonSt);

        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Ek.çs(Bilgi.Komurculuk_Personel_3));
        var kukiKabi = new CookieContainer();
        foreach (CookieBilgisi kuk in kukiler)
        {
            kukiKabi.Add(new Uri(Ek.çs(Elektrik_3)), new System.Net.Cookie(kuk.Name, kuk.Value));
        }

        if (isProxy || Degiskenler.isProxySifreKullan)
        {
            WebProxy proxyobject = new WebProxy(proxy, true);

            if (Degiskenler.isProxySifreKullan)
            {
                proxyobject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
            }
            request.Proxy = proxyobject;
        }

        request.Method = Ek.çs(Kuruyemis_Kalite);
        // The length is set in bytes of the UTF-8 body, not in characters. For example, a
        // 3-character string containing one two-byte character gives 4.
        request.ContentLength = data.Length;
        request.CookieContainer = kukiKabi;
        request.Referer = Ek.çs(Bilgi.Komurculuk_Personel_3);
        request.Accept = Ek.çs(Kuruyemis_Mahalli);
        request.UserAgent = Ek.çs(Kuyumculuk_gostergeler);
        request.ContentType = Ek.çs(Komurculuk_Ekstra_5);
        request.Host = Ek.çs(Komurculuk_Hurda_2);
        request.Headers.Add(Ek.çs(Kuruyemis_Lezzetli_3));
        request.Headers.Add(Ek.çs(Kuyumculuk_Ekstra_13));
        request.Headers.Add(Ek.çs(Kuruyemis_Ekstra_3));
        

        // The request stream may only be opened after the method, length and headers are set,
        // because they cannot be changed once writing starts.
        System.IO.Stream stream = request.GetRequestStream();
        stream.Write(data, 0, data.Length);
        stream.Close();

        var response = request.GetResponse();
        // No encoding is given here, so StreamReader uses its default detection. This differs from
        // the explicit encodings used by the GET methods above.
        string rs = new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd();
        response.Close();

        return rs;
    }
    }
}
