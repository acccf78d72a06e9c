/*
 * Runs a one-way flight search from IST to the destination in varisIstasyonu on a booking site,
 * then downloads a follow-up resource to a temporary file. ucuslariKontrolEt must run first: it
 * sends the search with the shared cookies and optional proxy, reports whether the page lists
 * prices, and, when the booking is still in progress, stores the follow-up path in ssoHedefYolu.
 * UcuslariCek then requests that path with the same cookies and proxy rules and writes the body
 * through CopyStreamFile. oncekiAdres carries the last search URL into the next search as its
 * Referer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using TBLibrary;

namespace TransferLibrary
{
    public partial class tGulf
    {
        private bool ucuslariKontrolEt()
        {
            log = Durum.Log(4);
            // Advances the shared progress counter by one step for each search attempt.
            barDurum.Durum = barDurum.Durum + 1;

            DateTime dt = DateTime.Now;
            string year = dt.Year + "";
            // Pads the day to two digits, so day 5 becomes "05".
            string day = (dt.Day >= 10 ? dt.Day + "" : "0" + dt.Day + "");
            string time = dt.ToLongTimeString();

            DateTime date = new DateTime(dt.Year, dt.Month, dt.Day);
            string formatedDate = date.ToString("ddMMyyyy", CultureInfo.InvariantCulture);

            date = new DateTime(dt.Year, dt.Month, dt.Day);
            string formatedDatePH = date.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture);

            // Joins five forms of today's date with commas, then URL-encodes the result so the
            // commas and the spaces and colons of the culture-dependent time string are escaped
            // before it goes into the query.
            donusTarihi = HttpUtility.UrlEncode(formatedDatePH + "," + formatedDate + "," + day + "," + time + "," + year);


            string url = "https://book.flygulf.com/COMMERCIAL/GYA_V2/fr/Flights/Search?AgentLoginData=undefined&AvailableFightsJson=undefined&ConnectingFlightsValue=undefined&DepartureStationFieldValue=IST&DestinationStationFieldValue=" + varisIstasyonu + "&DisplayCurrencyCode=undefined&Fares=%5Bundefined%5D&MarketCode=undefined&MaxPaxCount=undefined&PricingMarketsCarriers=%5Bundefined%5D&PromoCode=undefined&TripType=OneWay&UseBankCard=false&ReturnDate=" + donusTarihi;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);


            // A proxy is used when either flag is set, but credentials are attached only when the
            // password flag is set.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myproxy = new WebProxy(proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    myproxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }

                request.Proxy = myproxy;
            }

            CookieContainer cc = new CookieContainer();
            // Each stored cookie is bound to the host so it is sent with this request; cookies the
            // response sets land only in this local container and are dropped.
            foreach (var kuki in kukiler)
            {
                cc.Add(new Uri(@"https://book.flygulf.com"), new Cookie(kuki.Name, kuki.Value));
            }

            request.Method = "GET";
            request.CookieContainer = cc;
            request.Accept = "*/*";
            request.UserAgent = "DDcrawler";
            request.Host = "book.flygulf.com";
            request.Headers.Add("x-csrf-token: fetch");
            request.Referer = oncekiAdres;
            // GetResponse throws on error statuses, and nothing here catches it, so the exception
            // reaches the caller.
            WebResponse response = request.GetResponse();

            string cevapm = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding("utf-8")).ReadToEnd();
            // The search counts as successful if the marker text appears anywhere in the body.
            bool sonuc = cevapm.IndexOf("flight-price") > -1;

            // The follow-up path is taken only when the in-progress marker is found after the
            // first character.
            if (cevapm.IndexOf("book-status: IN_PROGRESS") > 0)
            {
                int si, ss;
                // The follow-up path saved in ssoHedefYolu is everything after the 16-character marker up
                // to the next double quote. UcuslariCek appends it to the host.
                si = cevapm.IndexOf(@"ssoTargetPage: """) + 16;
                ss = cevapm.IndexOf(@"""", si);
                ssoHedefYolu = cevapm.Substring(si, ss - si);
            }

            response.Close();
            // Saved so the next search sends this URL as its Referer.
            oncekiAdres = url;
            return sonuc;
        }
        
        private string UcuslariCek()
        {
            string tempFileName = string.Empty;
            // ssoHedefYolu must already hold the path set by ucuslariKontrolEt.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://book.flygulf.com" + ssoHedefYolu);
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myproxy = new WebProxy(proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    myproxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }

                request.Proxy = myproxy;
            }

            CookieContainer cc = new CookieContainer();
            foreach (var kuki in kukiler)
            {
                cc.Add(new Uri(@"https://book.flygulf.com"), new Cookie(kuki.Name, kuki.Value));
            }

            request.Method = "GET";
            request.CookieContainer = cc;
            request.Accept = "*/*";
            request.UserAgent = "DDcrawler";
            request.Host = "book.flygulf.com";
            request.Headers.Add("x-csrf-token: fetch");

            // Any failure in the request or the download is swallowed, and the method returns an
            // empty string, so callers must check for it.
            try
            {
                WebResponse response = request.GetResponse();

                Stream result = response.GetResponseStream();
                // The file name is fixed, so each download overwrites the previous one.
                CopyStreamFile(result, Path.Combine(Path.GetTempPath() + "dosya.xls"));
                response.Close();
                tempFileName = Path.Combine(Path.GetTempPath() + "dosya.xls");
            }
            catch { }
            return tempFileName;
        }

        public void CopyStreamFile(Stream stream, string destPath)
        {
            // FileMode.Create truncates an existing file. The source stream is left open for the
            // caller to close.
            using (var fileStream = new FileStream(destPath, FileMode.Create, FileAccess.Write))
            {
                stream.CopyTo(fileStream);
            }
        }
    }
}
