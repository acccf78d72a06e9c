/*
 * Holds the portal and collection-transfer steps of tAnadolu: two form posts that carry a Struts
 * token from page to page, a reader that turns a fixed-width collection report into records, and a
 * batched upload of those records to a police service. policeGeri6 must run before policeGeri7,
 * since each posts formToken and replaces it with the first input value of its reply, and both
 * send the cookies held in kukiler. tahsilattransfer fills the shared tahsilat list and the
 * counters IsOkunan and IsTransfer, then hands the list to tahsilatYukle, whose asynchronous calls
 * finish in the VeriTamam event handler. policekontrolEt wraps policesorgu and returns havuz.
 */
using ExcelDataReader;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Web;
using TBLibrary;
using TransferLibrary.ServicePolice;
using System.Linq;
using System.Net;
using System.Text;
using System.Data;
using HtmlAgilityPack;
using System.IO;
using Newtonsoft.Json.Linq;

namespace TransferLibrary
{
    public partial class tAnadolu
    {
        /// <summary>
        /// Posts the portal login form. The Struts token in formToken must hold the value from the
        /// previous page, and the token in the reply is stored back into formToken for the next call.
        /// </summary>
        public string policeGeri6()
        {
            // log is overwritten with a fixed status line at the start of each call, not appended
            // to.
            log = "7,Anadolu Sigorta Güncelleme\r\n";
            string servicePath = "https://ebyssoeasasky.anadolusigorta.com.tr/ebyssoeas/login/login.jsp";
            // Only the token is URL-encoded; the body is sent as UTF-8 bytes, and their count
            // becomes ContentLength below.
            byte[] data2 = Encoding.UTF8.GetBytes("user=YOUR_USERNAME&org.apache.struts.taglib.html.TOKEN=" + HttpUtility.UrlEncode(formToken) + "&password=YOUR_PASSWORD");
            HttpWebRequest request;
            request = (HttpWebRequest)WebRequest.Create(servicePath);

            HtmlAgilityPack.HtmlDocument doc;
            // The container is rebuilt from kukiler on every call and dropped afterwards, so
            // cookies the server sets in this reply are not written back to kukiler here.
            CookieContainer cookie = new CookieContainer();
            foreach (CookieBilgisi c in kukiler)
            {
                cookie.Add(new Uri("https://portal.example/"), new Cookie(c.Name, c.Value));
                
            }
            // With redirects off, GetResponse returns a 3xx reply as it is, and that reply's body
            // is what gets parsed and returned.
            request.AllowAutoRedirect = false;

            // The proxy is used when either flag is set; the true argument makes local addresses
            // bypass it, and credentials are attached only when isProxySifreKullan is set.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }

                request.Proxy = myProxy;
            }

            request.Method = "POST";
            request.ContentLength = data2.Length;
            request.CookieContainer = cookie;
            request.Referer = servicePath;
            request.Accept = "text/html, application/xhtml+xml, image/jxr, */*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; Trident/7.0; rv:11.0) like Gecko";
            request.ContentType = "application/x-www-form-urlencoded";
            request.Host = "ebyssoeasasky.anadolusigorta.com.tr";
            request.Headers.Add("Accept-Language: tr-TR");


            // The body must be fully written and the stream closed before GetResponse sends the
            // request, and the bytes written must match ContentLength or the request fails.
            Stream requestStream = request.GetRequestStream();
            requestStream.Write(data2, 0, data2.Length);

            requestStream.Close();
            WebResponse response = request.GetResponse();

            var receiveStream = response.GetResponseStream();
            StreamReader readStream = new StreamReader(receiveStream);

            // The whole reply is read into one string before the response is closed, so it can
            // both be parsed for the token and be returned to the caller.
            string sonuc = readStream.ReadToEnd();
            response.Close();
            doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(sonuc);
            // The value of the first input on the page is taken as the next form token. If the
            // page has no input, formToken keeps its old value.
            if (doc.DocumentNode.SelectSingleNode("//input") != null)
            {
                this.formToken = doc.DocumentNode.SelectSingleNode("//input").GetAttributeValue("value", string.Empty);

            }
            return sonuc;


        }

        /// <summary>
        /// Runs the endorsement search for policy policeNo and product urunKodu under agency acenteKodu in
        /// branch 19. It needs the token from policeGeri6 and refreshes it the same way.
        /// </summary>
        public string policeGeri7()
        {
            log = "7,Anadolu Sigorta Güncelleme\r\n";
            // startDate is today's date as ToShortDateString formats it in the current culture, so
            // its format follows the machine's settings; branch 19 matches the BransNo that
            // tahsilattransfer gives each record.
            byte[] data2 = Encoding.UTF8.GetBytes(
                "policyNo=" + policeNo + "&startDate=" + DateTime.Now.ToShortDateString() + "&broker=" + acenteKodu +
                "&branch=19&productCode=" + urunKodu +
                "&org.apache.struts.taglib.html.TOKEN=" + HttpUtility.UrlEncode(formToken) + "&successPath=%2Feaspz%2Fendorsement%2FendorsementList.do&failPath=%2Feaspz%2Fendorsement%2FendorsementList.do&command=search");

            HtmlAgilityPack.HtmlDocument doc;
            string servicePath = "https://ebyssoeasasky.anadolusigorta.com.tr/ebyssoeas/login/login.jsp";
            HttpWebRequest request;



            request = (HttpWebRequest)WebRequest.Create(servicePath);
            // The posted path is kept in sonAdres so later code can use it.
            sonAdres = servicePath;
            CookieContainer cookie = new CookieContainer();
            foreach (CookieBilgisi c in kukiler)
            {
                cookie.Add(new Uri("https://portal.example/"), new Cookie(c.Name, c.Value));
            }
            // As in policeGeri6, redirects are not followed and cookies come only from kukiler.
            request.AllowAutoRedirect = false;


            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }

                request.Proxy = myProxy;
            }


            request.Method = "POST";
            request.ContentLength = data2.Length;
            request.CookieContainer = cookie;
            request.Referer = servicePath;
            request.Accept = "text/html, application/xhtml+xml, image/jxr, */*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; Trident/7.0; rv:11.0) like Gecko";
            request.ContentType = "application/x-www-form-urlencoded";
            request.Host = "ebyssoeasasky.anadolusigorta.com.tr";
            request.Headers.Add("Accept-Language: tr-TR");




            Stream requestStream = request.GetRequestStream();
            requestStream.Write(data2, 0, data2.Length);

            requestStream.Close();
            WebResponse response = request.GetResponse();

            var receiveStream = response.GetResponseStream();
            StreamReader readStream = new StreamReader(receiveStream);

            string sonuc = readStream.ReadToEnd();
            response.Close();
            doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(sonuc);
            // The token is refreshed the same way as in policeGeri6, so a following post can send
            // the new value.
            if (doc.DocumentNode.SelectSingleNode("//input") != null)
            {
                this.formToken = doc.DocumentNode.SelectSingleNode("//input").GetAttributeValue("value", string.Empty);

            }
            return sonuc;
        }

        public List<TahsilatHavuzuSurregate> tahsilattransfer()
        {
            try
            {
                // ReadLines reads lazily in ISO-8859-9, so Turkish letters in the skip markers
                // such as İ compare correctly; the file stays open while the loop runs.
                var lines = System.IO.File.ReadLines(Dosya, System.Text.Encoding.GetEncoding("ISO-8859-9"));
                // pols carries the current record across lines, so the continuation lines after a
                // numbered line add to that same record.
                TahsilatHavuzuSurregate pols = new TahsilatHavuzuSurregate();
                foreach (string text in lines)
                {
                    try
                    {
                        // Total, count and column-title lines are recognised by these markers and
                        // skipped; the non-short-circuit & only means all four searches always
                        // run.
                        if (text.IndexOf("GENEL TOPLAM") == -1 & text.IndexOf("TAHSİLAT SAYISI") == -1 & text.IndexOf("KART NO") == -1 & text.IndexOf("POLiÇE NO") == -1)
                        {
                            // The first 8 columns hold the transaction number: a non-blank value
                            // starts a new record, and a blank one marks a continuation of the
                            // previous record. A line shorter than 8 characters throws and is
                            // dropped by the empty catch.
                            string ss = text.Substring(0, 8).Replace(" ", string.Empty);
                            if (ss != string.Empty)
                            {
                                pols = new TahsilatHavuzuSurregate();
                                this.IsOkunan++;
                                pols.IslemNo = ss;
                                // Columns 8 to 17 are parsed as a date in the current culture, and
                                // the same date is reused as the issue and due dates.
                                pols.IslemTarihi = DateTime.Parse(text.Substring(8, 10).Trim());

                                pols.TanzimTarihi = pols.IslemTarihi;
                                pols.VadeTarihi = pols.IslemTarihi;
                                pols.UrunKodu = text.Substring(60, 10).Trim();
                                pols.AcenteNo = text.Substring(70, 10).Trim();
                                // Columns 42 to 56 hold the policy and endorsement numbers
                                // separated by a space, so "12345 0" gives PoliceNo 12345 and
                                // ZeyilNo 0; a value with no space throws at pss[1], and the catch
                                // skips the rest of the line.
                                string[] pss = text.Substring(42, 15).Trim().Split(' ');
                                pols.PoliceNo = pss[0];
                                pols.ZeyilNo = pss[1];
                                // Everything from column 80 onward is taken as the amount and
                                // parsed with Convert.ToDecimal in the current culture.
                                string tutar = text.Substring(80).Trim();
                                pols.Tutar = System.Convert.ToDecimal(tutar);
                                // Columns 20 to 39 are stored as the card number only when they
                                // contain "FILE"; otherwise KartNo is not set by this line.
                                if (text.Substring(20, 20).Trim().IndexOf("FILE") > -1)
                                {
                                    pols.KartNo = text.Substring(20, 20).Trim();
                                }
                                // These fields are not in the report and get fixed values for
                                // every record.
                                pols.YenilemeNo="0";
                                pols.AcenteID=0;
                                pols.SirketKodu="8523";
                                pols.SirketAdi="ANADOLU SİGORTA";
                                pols.SirketID=this.SirketSifre;
                                pols.BrutPrim = 0;
                                pols.IslemTipi = 0;

                                pols.BransNo = 19;
                                pols.PoliceID = 0;
                                pols.PerID=0;
                                pols.MusID = 0;
                                pols.CariID = 0;
                                pols.KartSK = string.Empty;
                                pols.KartGV = string.Empty;
                                pols.SanalPos = true;
                                pols.isAktif = true;



                            }
                            else
                            {
                                // A continuation line can carry the card number in the same
                                // columns, and it replaces any number taken from an earlier line.
                                if (text.Substring(20, 20).Trim().IndexOf("FILE") > -1)
                                {
                                    pols.KartNo = text.Substring(20, 20).Trim();
                                }
                                // From column 60 onward are the words of the insured's title; the
                                // empty entries that runs of spaces produce are dropped, and each
                                // word is appended after a single space, so words from several
                                // continuation lines build up one title.
                                string[] unvan = text.Substring(60).Trim().Split(' ');
                                foreach (string s in unvan)
                                {
                                    if (s != string.Empty)
                                    {
                                        pols.SigortaliUnvani += pols.SigortaliUnvani == null ? s : " " + s;
                                    }
                                }
                                unvan = pols.SigortaliUnvani.Split(' ');
                                // With three words the first two go to SigortaliAdi and the third
                                // to SigortaliSoyadi, with two words one goes to each, and with
                                // four or more the whole title becomes SigortaliAdi and the
                                // surname is left unset.
                                if (unvan.Count() < 4)
                                {
                                    if (unvan.Count() == 3)
                                    {
                                        pols.SigortaliAdi = unvan[0] + unvan[1];
                                        pols.SigortaliSoyadi = unvan[2];
                                    }
                                    else
                                    {
                                        pols.SigortaliAdi = unvan[0];
                                        pols.SigortaliSoyadi = unvan[1];
                                    }
                                }
                                else
                                {
                                    pols.SigortaliAdi = pols.SigortaliUnvani;
                                }
                                // The card holder name is the title cut to at most 50 characters.
                                pols.KartSahibi = pols.SigortaliUnvani.Length > 50 ? pols.SigortaliUnvani.Substring(0, 50) : pols.SigortaliUnvani;
                                // A record is added only from a continuation line that has a card
                                // number, and only once however many such lines it has.
                                if (pols.KartNo != string.Empty & pols.KartNo != null & !this.tahsilat.Contains(pols))
                                {
                                    this.tahsilat.Add(pols);
                                    this.IsTransfer++;
                                }
                            }



                        }
                    }
                    catch
                    {
                    }
                }
                // The upload runs only if at least one record passed the card check; if lines were
                // read but none qualified, only the read count is reported.
                if (this.tahsilat.Count > 0)
                {
                    tahsilatYukle();
                }
                else if (this.IsOkunan > 0)
                {
                    VeriTamam(this.IsOkunan.ToString() + " Dosyadan Okunan ", string.Empty);
                }
            }
            catch (Exception ex)
            {
                // Failures outside the per-line catch, such as a missing file, are reported with
                // Durum.Log(5) and the exception message, and the list is still returned.
                VeriTamam(Durum.Log(5), ex.Message);
            }
            // tahsilat is not cleared here, so the returned list also holds any records that were
            // already in it before this call.
            return this.tahsilat;


        }

        /// <summary>
        /// Uploads the records in batches of 100 with Skip and Take. For 250 records, c is 2 and
        /// sira becomes 3, so the loop makes calls for i 0 to 2. For exactly 200 records, calls
        /// run for i 0 and 1.
        /// </summary>
        void tahsilatYukle()
        {
            // The counts are reported before any batch is sent.
            VeriTamam(this.IsOkunan.ToString() + " Dosyadan Okunan " + this.IsTransfer.ToString() + " Tranfer Edilen", string.Empty);
            int c = this.tahsilat.Count / 100;
            int sira;
            if (c * 100 >= this.tahsilat.Count())
            {
                sira = c;
            }
            else
            {
                sira = c + 1;
                c = sira;
            }
            for (int i = 0; i < sira; i++)
            {
                // Each batch gets its own client and is sent asynchronously. Completions arrive in
                // VeriTamam in no fixed order; a failed batch is reported through log.
                PoliceServiceClient ws = new PoliceServiceClient("BasicHttpBinding_IPoliceService", this.epPolice);
                ws.TahsilatHavuzuKaydetCompleted += new System.EventHandler<TransferLibrary.ServicePolice.TahsilatHavuzuKaydetCompletedEventArgs>(this.VeriTamam);
                // Each call gets its own ToList copy of one slice of up to 100 records; with 250
                // records the slice for i 2 holds the last 50.
                ws.TahsilatHavuzuKaydetAsync(this.perKullanici, this.perSifre, this.tahsilat.Skip((100 * i)).Take(100).ToList(), this.TahsilatEsitle);
            }
        }

        void VeriTamam(object sender, TahsilatHavuzuKaydetCompletedEventArgs e)
        {
            try
            {
                // Reading Result throws when the asynchronous call failed, which sends control to
                // the catch; the client is closed only on success.
                var sonuc = e.Result;
                ((PoliceServiceClient)sender).Close();
            }
            catch (Exception ex)
            {
                ((PoliceServiceClient)sender).Abort();
                // Abort is used here because Close can throw on a faulted client; the error is
                // then passed to the string overload of VeriTamam.
                VeriTamam(Durum.Log(5), ex.Message);
            }
        }

        public List<PoliceSurrogate> policekontrolEt()
        {
            try
            {

                // Any exception from policesorgu is caught: log is set to Durum.Log(5),
                // barDurum.Durum goes up by one, and havuz is returned in whatever state it is in.
                policesorgu();


            }
            catch
            {
                this.log = Durum.Log(5);
                this.barDurum.Durum += 1;
            }

            return this.havuz;

        }
    }
}
