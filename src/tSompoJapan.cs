/*
 * Logs into a web portal through a fixed chain of requests, collects damage records and sends them
 * to a remote service in batches of up to 100. hasarAl runs the chain: linkAl reads a response
 * header to set link and guid, linkAc opens link and merges a cookie into the shared kukiler list,
 * and ten form posts follow. Each post rebuilds its cookies from kukiler, embeds the shared
 * istekSayaci and advances it. Later steps depend on link, guid and the cookies gathered by
 * earlier ones, so the order matters. None of the request steps catch errors, so a failed request
 * throws out of hasarAl. Plaka separately turns a plate string into a standard form.
 */
using System;
using System.Windows;
using HtmlAgilityPack;
using ExcelDataReader;
using System.Data;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.IO;
using System.Net;
using Newtonsoft.Json.Linq;
using System.Xml.Linq;
using System.Linq;
using TBLibrary;
using System.Text;
using System.ServiceModel;
using TransferLibrary.ServicePolice;
using System.Threading;
using System.Text.RegularExpressions;
using System.Net.Cache;

namespace TransferLibrary
{
    #region Sompo Japan
    public partial class tSompoJapan
    {
        #region Json Alan Kontrol
        /// <summary>
        /// Returns true only when the token and the key are both non-null and the token gives a
        /// non-null value for that key. In Json.NET a property whose JSON value is null still
        /// returns a JValue, so such a key counts as present.
        /// </summary>
        private bool alanVarMi(JToken jToken, string value)
        {
            if (jToken != null && value != null && jToken[value] != null)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Plaka Format
        /// <summary>
        /// Removes spaces when the plate contains the text tested first, adjusts the start by how
        /// many of the first three characters are digits, and returns the result in upper case. Any
        /// exception inside the try is swallowed, and the plate is returned as it stood at that
        /// moment. A plate shorter than three characters is one such case, because Substring(0, 3)
        /// throws.
        /// </summary>
        public string Plaka(string _plaka)
        {
            try
            {
                // Plakalarda birden fazla boşluk olursa plaka type strin gelir. Silip boşsuz haline getiriyoruz.
                if (_plaka.Contains(bl.bdi(1585197300)))
                {
                    // Splitting on one space leaves empty entries where spaces repeat, and joining
                    // adds nothing for them, so every space is dropped. Example: "34  AB 12"
                    // splits into "34", "", "AB", "12" and becomes "34AB12".
                    List<string> oParcala = new List<string>();

                    foreach (string pParcala in _plaka.Split(' '))
                    {
                        oParcala.Add(pParcala);
                    }

                    string _plakaStr = string.Empty;

                    foreach (string pParcala in oParcala)
                    {
                        _plakaStr += pParcala;
                    }
                    _plaka = _plakaStr;
                }

                // Only the first three characters are inspected. Digits among them collect in
                // sayilar, and any other character sets sinirBuyukMu.
                int i;
                string sayilar = string.Empty;
                string sinirBuyuk = string.Empty;

                bool sinirBuyukMu = false;
                foreach (char item in _plaka.Substring(0, 3))
                {
                    if (System.Char.IsDigit(item))
                    {
                        sayilar = sayilar + item;
                    }
                    else
                    {
                        sinirBuyukMu = true;
                    }
                }

                // i is the digit count among the first three characters, from 0 to 3.
                i = sayilar.Length;
                // Example: "6AB123" has one digit in "6AB" and gets the prefix. "34ABC12" has two
                // digits in "34A", and the letter sets sinirBuyukMu, so it stays as it is.
                // "034AB12" has three digits and loses its first character, giving "34AB12".
                // "ABC12" has no digits, matches no case and is unchanged.
                switch (i)
                {
                    case 1:
                        _plaka = bl.bdi(1585200922) + _plaka;
                        break;
                    case 2:
                        if (!sinirBuyukMu & !sayilar.StartsWith(bl.bdi(1585200922)))
                            _plaka = bl.bdi(1585200922) + _plaka;
                        break;
                    case 3:
                        _plaka = _plaka.Remove(0, 1);
                        break;
                }
            }
            catch (Exception)
            {
            }

            // ToUpper runs outside the try, on whatever value _plaka holds after the steps that
            // succeeded.
            return _plaka.ToUpper();
        }

        #endregion

        /// <summary>
        /// Returns hasarListesi after all fifteen steps. When the list holds records, it first
        /// hands them to hasarEkle for upload.
        /// </summary>
        public List<HasarSurregate> hasarAl()
        {
            // Runs the portal conversation in a fixed order. linkAl sets link and guid. linkAc
            // opens that link. Each postIstegiN then sends the current istekSayaci and advances it, so
            // reordering or skipping a step changes the sequence numbers the later requests carry.
            // The progress counter moves once after each of the fifteen steps.
            linkAl();
            // Durum rises only after a step returns. If a step throws, the counter equals the
            // number of steps that finished.
            barDurum.Durum++;
            linkAc();
            barDurum.Durum++;
            postIstegi1();
            barDurum.Durum++;
            postIstegi2();
            barDurum.Durum++;
            postIstegi3();
            barDurum.Durum++;
            postIstegi4();
            barDurum.Durum++;
            postIstegi5();
            barDurum.Durum++;
            postIstegi6();
            barDurum.Durum++;
            postIstegi7();
            barDurum.Durum++;
            postIstegi8();
            barDurum.Durum++;
            postIstegi9();
            barDurum.Durum++;
            postIstegi10();
            barDurum.Durum++;
            // rem, ren and reo run only after all ten posts have advanced istekSayaci and merged
            // their cookies.
            rem();
            barDurum.Durum++;
            ren();
            barDurum.Durum++;
            reo();
            barDurum.Durum++;
            // Uploads start only when records were gathered. The list is returned while the batch
            // calls are still running, and their outcomes arrive later in hasarEkleTamamlandi.
            if (hasarListesi.Count > 0)
            {
                hasarEkle();
                return hasarListesi;
            }
            else if (IsOkunan > 0)
                VeriTamam(IsOkunan.ToString() + bl.bdi(1585263717), string.Empty);
            // Reached only with an empty list. A message built from IsOkunan is reported only when
            // IsOkunan is above zero; otherwise nothing is reported.
            return hasarListesi;
        }

        #region hasarEkle

        /// <summary>
        /// Reports the read and transfer counts through VeriTamam, then sends hasarListesi in
        /// batches of at most 100 records, with a new service client for each batch.
        /// </summary>
        private void hasarEkle()
        {
            VeriTamam(IsOkunan.ToString() + bl.bdi(1585263624) + IsTransfer.ToString() + bl.bdi(1585264112), string.Empty);
            // Works out the number of chunks. With 250 records, n = 2; 200 < 250, so i = 3. The
            // loop then runs k = 0..2, sending Skip(0), Skip(100) and Skip(200), each with up to
            // 100 records.
            int n = hasarListesi.Count / 100;
            int i;
            // For an exact multiple, such as 200 records, n = 2 and 200 >= 200, so i = 2 and no
            // empty batch is sent. hasarAl calls this only with a non-empty list, so at least one
            // batch goes out. Setting n = i afterwards does not change the loop bound x.
            if (n * 100 >= hasarListesi.Count())
                i = n;
            else
            {
                i = n + 1;
                n = i;
            }
            for (int x = i, k = 0; k < x; k++)
            {
                // The half-second pause before each batch blocks the calling thread. With 3
                // batches, hasarEkle takes at least 1.5 seconds to return.
                Thread.Sleep(500);
                // Each batch has its own client, and its completion handler closes that client
                // through the sender argument. If several batches shared one client, the first
                // completion would close it while the other calls were still in flight.
                PoliceServiceClient istemci = new PoliceServiceClient(bl.bdi(1585197216), epPolice);
                istemci.HasarEkleCompleted += hasarEkleTamamlandi;
                // HasarEkleAsync returns without waiting for a reply. Skip and Take select records
                // k*100 through k*100+99, and ToList gives each call its own list.
                istemci.HasarEkleAsync(perKullanici, perSifre, hasarListesi.Skip(k * 100).Take(100).ToList());
            }
        }

        /// <summary>
        /// Completion handler for each batch upload. Reading e.Result throws when the call faulted
        /// or was cancelled; the error is then reported through log instead of surfacing as an
        /// exception. The batch's client is closed, or aborted after a failure.
        /// </summary>
        private void hasarEkleTamamlandi(object sender, HasarEkleCompletedEventArgs e)
        {
            try
            {
                // Reading Result raises any stored error, so it has to come before Close for the
                // catch below to see a failed batch.
                var sonuc = e.Result;
                ((PoliceServiceClient)sender).Close();
            }
            catch (Exception ex)
            {
                ((PoliceServiceClient)sender).Abort();
                VeriTamam(Durum.Log(5), ex.Message);
            }
        }
        #endregion
        #region Sompo İşlemleri

        /// <summary>
        /// Requests the portal's starting address with the cookies in kukiler and with redirects
        /// turned off. It then cuts link out of a response header and, when a marker occurs in
        /// link, takes guid from the text after it. Every later step reads link, and the posts from
        /// postIstegi2 on also read guid.
        /// </summary>
        private void linkAl()
        {
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(bl.bdi(1585014404));
            CookieContainer kukiKabi = new CookieContainer();
            // The container is filled afresh from kukiler, and every cookie is registered under
            // the single address given here.
            foreach (CookieBilgisi item in kukiler)
            {
                kukiKabi.Add(new Uri(bl.bdi(1585010172)), new Cookie(item.Name, item.Value));
            }

            // A proxy is used when either flag is on. The true argument makes requests to local
            // addresses bypass it. Credentials are attached only when the password flag is set.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var wp = new WebProxy(proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    wp.Credentials = new NetworkCredential(userName: Degiskenler.proxyKullaniciAdi, password: Degiskenler.proxySifre);
                }

                istek.Proxy = wp;
            }

            // Because redirects are not followed, the headers searched below are those of this
            // first response.
            istek.AllowAutoRedirect = false;
            istek.Method = bl.bdi(1585267348);
            istek.CookieContainer = kukiKabi;
            istek.Accept = bl.bdi(1585267934);
            istek.UserAgent = bl.bdi(1585394348);
            istek.Host = bl.bdi(1585010134);
            istek.Headers.Add(bl.bdi(1585267879));
            istek.Headers.Add(bl.bdi(1584987362));
            // GetResponse throws a WebException on an error status or a network failure. Nothing
            // here catches it, so hasarAl stops at this step.
            HttpWebResponse yanit = (HttpWebResponse)istek.GetResponse();
            WebHeaderCollection basliklar = yanit.Headers;
            string govde = new StreamReader(yanit.GetResponseStream()).ReadToEnd();
            yanit.Close();
            // The header collection becomes one text with each header on its own line, and two
            // newlines are appended. The pattern below is searched in that text.
            string baslikMetni = basliklar.ToString() + Environment.NewLine + Environment.NewLine;
            Regex regex = new Regex(bl.bdi(1585264544), RegexOptions.IgnoreCase);
            Match eslesme = regex.Match(baslikMetni);

            // The first 10 characters of the match are dropped, and a fixed piece of text is
            // removed, to leave link. With no match, Value is empty, Substring(10) throws
            // ArgumentOutOfRangeException, and hasarAl ends.
            link = eslesme.Value.Substring(10).Replace(bl.bdi(1585264526), string.Empty);
            // guid is set only when the marker occurs; otherwise it keeps whatever value it held
            // before.
            if (link.IndexOf(bl.bdi(1585014352)) > -1)
            {
                // guid starts 6 characters after the first occurrence of the marker begins and
                // runs to the end of link. Example: if the marker starts at index 40 of a
                // 58-character link, guid is the 12 characters from index 46.
                int konum = link.IndexOf(bl.bdi(1585014352)) + 6;
                guid = link.Substring(konum);
            }
        }
        #endregion
        /// <summary>
        /// Opens the link obtained by linkAl with the remaining cookies, and merges a cookie from
        /// the response headers into kukiler when one is found.
        /// </summary>
        private void linkAc()
        {
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(link);
            // Two cookies are removed by name from the shared kukiler list itself. They are
            // therefore missing from this request and from every post after it.
            kukiler.RemoveAll(x => x.Name == bl.bdi(1587057377) || x.Name == bl.bdi(1585020342));

            CookieContainer kukiKabi = new CookieContainer();

            Match eslesme;
            foreach (CookieBilgisi item in kukiler)
            {
                // This request and every post after it register cookies under this same address,
                // which is not the one linkAl used.
                kukiKabi.Add(new Uri(bl.bdi(1585014343)), new Cookie(item.Name, item.Value));
            }

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var wp = new WebProxy(proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    wp.Credentials = new NetworkCredential(userName: Degiskenler.proxyKullaniciAdi, password: Degiskenler.proxySifre);
                }

                istek.Proxy = wp;
            }

            // Redirects are again not followed, so the header search below runs on this response's
            // own headers.
            istek.AllowAutoRedirect = false;
            istek.Method = bl.bdi(1585267348);
            istek.CookieContainer = kukiKabi;
            istek.Accept = bl.bdi(1585267934);
            istek.UserAgent = bl.bdi(1585394348);
            istek.Host = bl.bdi(1585014296);
            istek.Headers.Add(bl.bdi(1585267879));
            istek.Headers.Add(bl.bdi(1584987362));

            // A failed request throws here, before anything is merged into kukiler.
            HttpWebResponse yanit = (HttpWebResponse)istek.GetResponse();
            WebHeaderCollection basliklar = yanit.Headers;
            string govde = new StreamReader(yanit.GetResponseStream()).ReadToEnd();
            yanit.Close();
            string baslikMetni = basliklar.ToString() + Environment.NewLine + Environment.NewLine;

            Regex regex = new Regex(bl.bdi(1585267842), RegexOptions.IgnoreCase);
            eslesme = regex.Match(baslikMetni);

            // The header value is merged only when the regex matched. The first 12 characters
            // of the match are skipped, and the value goes into kukiler.
            if (eslesme.Value != string.Empty)
            {
                string setCookie = eslesme.Value.Substring(12);
                // kukiBirlestir is given the shared list and the header text. Each following post
                // rebuilds its container from that same list.
                kukiBirlestir(kukiler, setCookie);
            }
        }

        /// <summary>
        /// The first of ten form posts. The body embeds the current istekSayaci, and istekSayaci is incremented at
        /// the end, so each following post sends the next number.
        /// </summary>
        private void postIstegi1()
        {
            // istekSayaci is written as decimal digits between two fixed pieces of text.
            string veri = bl.bdi(1585014778) + istekSayaci.ToString() + bl.bdi(1585014716);
            // ContentLength gets the byte count, not the character count. The declared length
            // therefore matches what is written, even when the body has characters outside ASCII.
            byte[] veriBaytlari = Encoding.UTF8.GetBytes(veri);

            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(bl.bdi(1585014703));

            CookieContainer kukiKabi = new CookieContainer();
            foreach (CookieBilgisi item in kukiler)
            {
                kukiKabi.Add(new Uri(bl.bdi(1585014343)), new Cookie(item.Name, item.Value));
            }

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var wp = new WebProxy(proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    wp.Credentials = new NetworkCredential(userName: Degiskenler.proxyKullaniciAdi, password: Degiskenler.proxySifre);
                }

                istek.Proxy = wp;
            }

            // The method, length and headers are all set before GetRequestStream, because
            // HttpWebRequest rejects changes to them once the request has started.
            istek.Method = bl.bdi(1585268121);
            istek.ContentLength = veriBaytlari.Length;
            istek.CookieContainer = kukiKabi;
            // Every post sends the link from linkAl as its Referer.
            istek.Referer = link;
            istek.Accept = bl.bdi(1585351704);
            istek.UserAgent = bl.bdi(1585267707);
            istek.ContentType = bl.bdi(1585263108);
            istek.Host = bl.bdi(1585014296);
            istek.Headers.Add(bl.bdi(1585267879));

            // The response's headers are put here once it arrives, and the regex below searches
            // them.
            WebHeaderCollection basliklar = istek.Headers;
            // Writing exactly veriBaytlari.Length bytes matches ContentLength. Closing the stream
            // finishes the body before GetResponse is called.
            Stream akis = istek.GetRequestStream();
            akis.Write(veriBaytlari, 0, veriBaytlari.Length);
            akis.Close();
            // AllowAutoRedirect keeps its default of true in the posts. If the server redirects,
            // the headers read are those of the final response.
            HttpWebResponse yanit = (HttpWebResponse)istek.GetResponse();
            string govde = new StreamReader(yanit.GetResponseStream()).ReadToEnd();
            basliklar = yanit.Headers;
            yanit.Close();
            string baslikMetni = basliklar.ToString() + Environment.NewLine + Environment.NewLine;

            Regex regex = new Regex(bl.bdi(1585267842), RegexOptions.IgnoreCase);
            Match eslesme = regex.Match(baslikMetni);

            // When no header matches, kukiler is left as it was.
            if (eslesme.Value != string.Empty)
            {
                string setCookie = eslesme.Value.Substring(12);
                kukiBirlestir(kukiler, setCookie);
            }

            // istekSayaci advances only after a successful response. If any earlier line throws, the
            // counter stays where it was.
            istekSayaci += 1;
        }

        /// <summary>
        /// Sends istekSayaci and guid, with its own opening text, to the address shared by most of
        /// the later posts.
        /// </summary>
        private void postIstegi2()
        {
            // This body carries istekSayaci once and guid twice, so guid must already be set by linkAl.
            string veri = bl.bdi(1585014642) + istekSayaci.ToString() + bl.bdi(1585014591) + guid + bl.bdi(1585014573) + guid + bl.bdi(1585019126);
            byte[] veriBaytlari = Encoding.UTF8.GetBytes(veri);

            // Posts 2, 3, 4, 7, 9 and 10 go to this address. Posts 1, 6 and 8 go to the address of
            // postIstegi1, and post 5 goes to its own.
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(bl.bdi(1585019109));

            CookieContainer kukiKabi = new CookieContainer();
            foreach (CookieBilgisi item in kukiler)
            {
                // The container is built only now, so it includes any cookie merged by
                // postIstegi1.
                kukiKabi.Add(new Uri(bl.bdi(1585014343)), new Cookie(item.Name, item.Value));
            }

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var wp = new WebProxy(proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    wp.Credentials = new NetworkCredential(userName: Degiskenler.proxyKullaniciAdi, password: Degiskenler.proxySifre);
                }

                istek.Proxy = wp;
            }

            istek.Method = bl.bdi(1585268121);
            istek.ContentLength = veriBaytlari.Length;
            istek.CookieContainer = kukiKabi;
            istek.Referer = link;
            istek.Accept = bl.bdi(1585351704);
            istek.UserAgent = bl.bdi(1585267707);
            istek.ContentType = bl.bdi(1585263108);
            istek.Host = bl.bdi(1585014296);
            istek.Headers.Add(bl.bdi(1585267879));
            WebHeaderCollection basliklar = istek.Headers;
            Stream akis = istek.GetRequestStream();
            akis.Write(veriBaytlari, 0, veriBaytlari.Length);
            akis.Close();
            HttpWebResponse yanit = (HttpWebResponse)istek.GetResponse();
            string govde = new StreamReader(yanit.GetResponseStream()).ReadToEnd();
            basliklar = yanit.Headers;
            yanit.Close();
            string baslikMetni = basliklar.ToString() + Environment.NewLine + Environment.NewLine;

            Regex regex = new Regex(bl.bdi(1585267842), RegexOptions.IgnoreCase);
            Match eslesme = regex.Match(baslikMetni);

            // Anything merged here is already in kukiler when postIstegi3 builds its container.
            if (eslesme.Value != string.Empty)
            {
                string setCookie = eslesme.Value.Substring(12);
                kukiBirlestir(kukiler, setCookie);
            }

            // Example: if postIstegi1 sent 5, this post sent 6 and leaves the counter at 7.
            istekSayaci += 1;
        }

        /// <summary>
        /// Same address and the same guid-twice layout as postIstegi2. The opening text and the
        /// separator before the second guid differ, and the closing text is the same.
        /// </summary>
        private void postIstegi3()
        {
            string veri = bl.bdi(1585019054) + istekSayaci.ToString() + bl.bdi(1585014591) + guid + bl.bdi(1585019012) + guid + bl.bdi(1585019126);
            byte[] veriBaytlari = Encoding.UTF8.GetBytes(veri);

            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(bl.bdi(1585019109));

            CookieContainer kukiKabi = new CookieContainer();
            foreach (CookieBilgisi item in kukiler)
            {
                kukiKabi.Add(new Uri(bl.bdi(1585014343)), new Cookie(item.Name, item.Value));
            }

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var wp = new WebProxy(proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    wp.Credentials = new NetworkCredential(userName: Degiskenler.proxyKullaniciAdi, password: Degiskenler.proxySifre);
                }

                istek.Proxy = wp;
            }

            istek.Method = bl.bdi(1585268121);
            istek.ContentLength = veriBaytlari.Length;
            istek.CookieContainer = kukiKabi;
            istek.Referer = link;
            istek.Accept = bl.bdi(1585351704);
            istek.UserAgent = bl.bdi(1585267707);
            istek.ContentType = bl.bdi(1585263108);
            istek.Host = bl.bdi(1585014296);
            istek.Headers.Add(bl.bdi(1585267879));
            WebHeaderCollection basliklar = istek.Headers;
            Stream akis = istek.GetRequestStream();
            akis.Write(veriBaytlari, 0, veriBaytlari.Length);
            akis.Close();
            HttpWebResponse yanit = (HttpWebResponse)istek.GetResponse();
            string govde = new StreamReader(yanit.GetResponseStream()).ReadToEnd();
            basliklar = yanit.Headers;
            yanit.Close();
            string baslikMetni = basliklar.ToString() + Environment.NewLine + Environment.NewLine;

            Regex regex = new Regex(bl.bdi(1585267842), RegexOptions.IgnoreCase);
            Match eslesme = regex.Match(baslikMetni);

            if (eslesme.Value != string.Empty)
            {
                string setCookie = eslesme.Value.Substring(12);
                kukiBirlestir(kukiler, setCookie);
            }

            // Continuing the example, this post sent 7 and leaves 8 for postIstegi4.
            istekSayaci += 1;
        }

        /// <summary>
        /// Uses the same opening text as postIstegi2, but carries guid only once and ends with
        /// closing text of its own.
        /// </summary>
        private void postIstegi4()
        {
            // Sends istekSayaci and guid once each to the same address as postIstegi2 and 3.
            string veri = bl.bdi(1585014642) + istekSayaci.ToString() + bl.bdi(1585014591) + guid + bl.bdi(1585018981);
            byte[] veriBaytlari = Encoding.UTF8.GetBytes(veri);

            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(bl.bdi(1585019109));

            CookieContainer kukiKabi = new CookieContainer();
            foreach (CookieBilgisi item in kukiler)
            {
                kukiKabi.Add(new Uri(bl.bdi(1585014343)), new Cookie(item.Name, item.Value));
            }

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var wp = new WebProxy(proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    wp.Credentials = new NetworkCredential(userName: Degiskenler.proxyKullaniciAdi, password: Degiskenler.proxySifre);
                }

                istek.Proxy = wp;
            }

            istek.Method = bl.bdi(1585268121);
            istek.ContentLength = veriBaytlari.Length;
            istek.CookieContainer = kukiKabi;
            istek.Referer = link;
            istek.Accept = bl.bdi(1585351704);
            istek.UserAgent = bl.bdi(1585267707);
            istek.ContentType = bl.bdi(1585263108);
            istek.Host = bl.bdi(1585014296);
            istek.Headers.Add(bl.bdi(1585267879));
            WebHeaderCollection basliklar = istek.Headers;
            Stream akis = istek.GetRequestStream();
            akis.Write(veriBaytlari, 0, veriBaytlari.Length);
            akis.Close();
            HttpWebResponse yanit = (HttpWebResponse)istek.GetResponse();
            string govde = new StreamReader(yanit.GetResponseStream()).ReadToEnd();
            basliklar = yanit.Headers;
            yanit.Close();
            string baslikMetni = basliklar.ToString() + Environment.NewLine + Environment.NewLine;

            Regex regex = new Regex(bl.bdi(1585267842), RegexOptions.IgnoreCase);
            Match eslesme = regex.Match(baslikMetni);

            if (eslesme.Value != string.Empty)
            {
                string setCookie = eslesme.Value.Substring(12);
                kukiBirlestir(kukiler, setCookie);
            }

            // If this post throws, postIstegi5 and everything after it never run, and istekSayaci
            // stays at the value this post sent.
            istekSayaci += 1;
        }

        /// <summary>
        /// Like the others, it sends link as the Referer and rebuilds its cookies from kukiler,
        /// even though its address is used by no other step.
        /// </summary>
        private void postIstegi5()
        {
            // Posts to an address used by no other step, with istekSayaci and guid in the body.
            string veri = bl.bdi(1585018943) + istekSayaci.ToString() + bl.bdi(1585014591) + guid + bl.bdi(1585018881);
            byte[] veriBaytlari = Encoding.UTF8.GetBytes(veri);

            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(bl.bdi(1585019341));

            CookieContainer kukiKabi = new CookieContainer();
            foreach (CookieBilgisi item in kukiler)
            {
                kukiKabi.Add(new Uri(bl.bdi(1585014343)), new Cookie(item.Name, item.Value));
            }

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var wp = new WebProxy(proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    wp.Credentials = new NetworkCredential(userName: Degiskenler.proxyKullaniciAdi, password: Degiskenler.proxySifre);
                }

                istek.Proxy = wp;
            }

            istek.Method = bl.bdi(1585268121);
            istek.ContentLength = veriBaytlari.Length;
            istek.CookieContainer = kukiKabi;
            istek.Referer = link;
            istek.Accept = bl.bdi(1585351704);
            istek.UserAgent = bl.bdi(1585267707);
            istek.ContentType = bl.bdi(1585263108);
            istek.Host = bl.bdi(1585014296);
            istek.Headers.Add(bl.bdi(1585267879));
            WebHeaderCollection basliklar = istek.Headers;
            Stream akis = istek.GetRequestStream();
            akis.Write(veriBaytlari, 0, veriBaytlari.Length);
            akis.Close();
            HttpWebResponse yanit = (HttpWebResponse)istek.GetResponse();
            string govde = new StreamReader(yanit.GetResponseStream()).ReadToEnd();
            basliklar = yanit.Headers;
            yanit.Close();
            string baslikMetni = basliklar.ToString() + Environment.NewLine + Environment.NewLine;

            Regex regex = new Regex(bl.bdi(1585267842), RegexOptions.IgnoreCase);
            Match eslesme = regex.Match(baslikMetni);

            if (eslesme.Value != string.Empty)
            {
                string setCookie = eslesme.Value.Substring(12);
                kukiBirlestir(kukiler, setCookie);
            }

            // After this post the counter has moved five times since linkAc; in the running
            // example it now stands at 10.
            istekSayaci += 1;
        }

        /// <summary>
        /// Returns to the address of postIstegi1, now with istekSayaci and guid in the body after
        /// the common separator.
        /// </summary>
        private void postIstegi6()
        {
            string veri = bl.bdi(1585019272) + istekSayaci.ToString() + bl.bdi(1585014591) + guid + bl.bdi(1585019217);
            byte[] veriBaytlari = Encoding.UTF8.GetBytes(veri);

            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(bl.bdi(1585014703));

            CookieContainer kukiKabi = new CookieContainer();
            foreach (CookieBilgisi item in kukiler)
            {
                kukiKabi.Add(new Uri(bl.bdi(1585014343)), new Cookie(item.Name, item.Value));
            }

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var wp = new WebProxy(proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    wp.Credentials = new NetworkCredential(userName: Degiskenler.proxyKullaniciAdi, password: Degiskenler.proxySifre);
                }

                istek.Proxy = wp;
            }

            istek.Method = bl.bdi(1585268121);
            istek.ContentLength = veriBaytlari.Length;
            istek.CookieContainer = kukiKabi;
            istek.Referer = link;
            istek.Accept = bl.bdi(1585351704);
            istek.UserAgent = bl.bdi(1585267707);
            istek.ContentType = bl.bdi(1585263108);
            istek.Host = bl.bdi(1585014296);
            istek.Headers.Add(bl.bdi(1585267879));
            WebHeaderCollection basliklar = istek.Headers;
            Stream akis = istek.GetRequestStream();
            akis.Write(veriBaytlari, 0, veriBaytlari.Length);
            akis.Close();
            HttpWebResponse yanit = (HttpWebResponse)istek.GetResponse();
            string govde = new StreamReader(yanit.GetResponseStream()).ReadToEnd();
            basliklar = yanit.Headers;
            yanit.Close();
            string baslikMetni = basliklar.ToString() + Environment.NewLine + Environment.NewLine;

            Regex regex = new Regex(bl.bdi(1585267842), RegexOptions.IgnoreCase);
            Match eslesme = regex.Match(baslikMetni);

            if (eslesme.Value != string.Empty)
            {
                string setCookie = eslesme.Value.Substring(12);
                kukiBirlestir(kukiler, setCookie);
            }

            // Continuing the example, this post sent 10 and leaves 11.
            istekSayaci += 1;
        }

        /// <summary>
        /// Places guid after a separator that only postIstegi8 shares. Posts 2 to 6, 9 and 10 use a
        /// common separator instead.
        /// </summary>
        private void postIstegi7()
        {
            string veri = bl.bdi(1585019568) + istekSayaci.ToString() + bl.bdi(1585019514) + guid + bl.bdi(1585019485);
            byte[] veriBaytlari = Encoding.UTF8.GetBytes(veri);

            // This is the shared address of posts 2, 3, 4, 9 and 10, reached here with the
            // separator that only posts 7 and 8 use.
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(bl.bdi(1585019109));

            CookieContainer kukiKabi = new CookieContainer();
            foreach (CookieBilgisi item in kukiler)
            {
                kukiKabi.Add(new Uri(bl.bdi(1585014343)), new Cookie(item.Name, item.Value));
            }

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var wp = new WebProxy(proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    wp.Credentials = new NetworkCredential(userName: Degiskenler.proxyKullaniciAdi, password: Degiskenler.proxySifre);
                }

                istek.Proxy = wp;
            }

            istek.Method = bl.bdi(1585268121);
            istek.ContentLength = veriBaytlari.Length;
            istek.CookieContainer = kukiKabi;
            istek.Referer = link;
            istek.Accept = bl.bdi(1585351704);
            istek.UserAgent = bl.bdi(1585267707);
            istek.ContentType = bl.bdi(1585263108);
            istek.Host = bl.bdi(1585014296);
            istek.Headers.Add(bl.bdi(1585267879));
            WebHeaderCollection basliklar = istek.Headers;
            Stream akis = istek.GetRequestStream();
            akis.Write(veriBaytlari, 0, veriBaytlari.Length);
            akis.Close();
            HttpWebResponse yanit = (HttpWebResponse)istek.GetResponse();
            string govde = new StreamReader(yanit.GetResponseStream()).ReadToEnd();
            basliklar = yanit.Headers;
            yanit.Close();
            string baslikMetni = basliklar.ToString() + Environment.NewLine + Environment.NewLine;

            Regex regex = new Regex(bl.bdi(1585267842), RegexOptions.IgnoreCase);
            Match eslesme = regex.Match(baslikMetni);

            if (eslesme.Value != string.Empty)
            {
                string setCookie = eslesme.Value.Substring(12);
                kukiBirlestir(kukiler, setCookie);
            }

            // Continuing the example, this post sent 11 and leaves 12.
            istekSayaci += 1;
        }

        /// <summary>
        /// Sends to the address of postIstegi1, with the guid separator also used by postIstegi7.
        /// </summary>
        private void postIstegi8()
        {
            string veri = bl.bdi(1585020177) + istekSayaci.ToString() + bl.bdi(1585019514) + guid + bl.bdi(1585020630);
            byte[] veriBaytlari = Encoding.UTF8.GetBytes(veri);

            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(bl.bdi(1585014703));

            CookieContainer kukiKabi = new CookieContainer();
            foreach (CookieBilgisi item in kukiler)
            {
                kukiKabi.Add(new Uri(bl.bdi(1585014343)), new Cookie(item.Name, item.Value));
            }

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var wp = new WebProxy(proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    wp.Credentials = new NetworkCredential(userName: Degiskenler.proxyKullaniciAdi, password: Degiskenler.proxySifre);
                }

                istek.Proxy = wp;
            }

            istek.Method = bl.bdi(1585268121);
            istek.ContentLength = veriBaytlari.Length;
            istek.CookieContainer = kukiKabi;
            istek.Referer = link;
            istek.Accept = bl.bdi(1585351704);
            istek.UserAgent = bl.bdi(1585267707);
            istek.ContentType = bl.bdi(1585263108);
            istek.Host = bl.bdi(1585014296);
            istek.Headers.Add(bl.bdi(1585267879));
            WebHeaderCollection basliklar = istek.Headers;
            Stream akis = istek.GetRequestStream();
            akis.Write(veriBaytlari, 0, veriBaytlari.Length);
            akis.Close();
            HttpWebResponse yanit = (HttpWebResponse)istek.GetResponse();
            string govde = new StreamReader(yanit.GetResponseStream()).ReadToEnd();
            basliklar = yanit.Headers;
            yanit.Close();
            string baslikMetni = basliklar.ToString() + Environment.NewLine + Environment.NewLine;

            Regex regex = new Regex(bl.bdi(1585267842), RegexOptions.IgnoreCase);
            Match eslesme = regex.Match(baslikMetni);

            if (eslesme.Value != string.Empty)
            {
                string setCookie = eslesme.Value.Substring(12);
                kukiBirlestir(kukiler, setCookie);
            }

            // Continuing the example, this post sent 12 and leaves 13.
            istekSayaci += 1;
        }

        /// <summary>
        /// Uses the shared address and the common guid separator. Only its opening and closing text
        /// set it apart from postIstegi10.
        /// </summary>
        private void postIstegi9()
        {
            string veri = bl.bdi(1585020537) + istekSayaci.ToString() + bl.bdi(1585014591) + guid + bl.bdi(1585020486);
            byte[] veriBaytlari = Encoding.UTF8.GetBytes(veri);

            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(bl.bdi(1585019109));

            CookieContainer kukiKabi = new CookieContainer();
            foreach (CookieBilgisi item in kukiler)
            {
                kukiKabi.Add(new Uri(bl.bdi(1585014343)), new Cookie(item.Name, item.Value));
            }

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var wp = new WebProxy(proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    wp.Credentials = new NetworkCredential(userName: Degiskenler.proxyKullaniciAdi, password: Degiskenler.proxySifre);
                }

                istek.Proxy = wp;
            }

            istek.Method = bl.bdi(1585268121);
            istek.ContentLength = veriBaytlari.Length;
            istek.CookieContainer = kukiKabi;
            istek.Referer = link;
            istek.Accept = bl.bdi(1585351704);
            istek.UserAgent = bl.bdi(1585267707);
            istek.ContentType = bl.bdi(1585263108);
            istek.Host = bl.bdi(1585014296);
            istek.Headers.Add(bl.bdi(1585267879));
            WebHeaderCollection basliklar = istek.Headers;
            Stream akis = istek.GetRequestStream();
            akis.Write(veriBaytlari, 0, veriBaytlari.Length);
            akis.Close();
            HttpWebResponse yanit = (HttpWebResponse)istek.GetResponse();
            string govde = new StreamReader(yanit.GetResponseStream()).ReadToEnd();
            basliklar = yanit.Headers;
            yanit.Close();
            string baslikMetni = basliklar.ToString() + Environment.NewLine + Environment.NewLine;

            Regex regex = new Regex(bl.bdi(1585267842), RegexOptions.IgnoreCase);
            Match eslesme = regex.Match(baslikMetni);

            if (eslesme.Value != string.Empty)
            {
                string setCookie = eslesme.Value.Substring(12);
                kukiBirlestir(kukiler, setCookie);
            }

            // Continuing the example, this post sent 13 and leaves 14.
            istekSayaci += 1;
        }

        private void postIstegi10()
        {
            // The last post in the sequence. After it runs, istekSayaci is ten more than its value when
            // linkAc finished.
            string veri = bl.bdi(1585020469) + istekSayaci.ToString() + bl.bdi(1585014591) + guid + bl.bdi(1585020419);
            byte[] veriBaytlari = Encoding.UTF8.GetBytes(veri);

            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(bl.bdi(1585019109));

            CookieContainer kukiKabi = new CookieContainer();
            foreach (CookieBilgisi item in kukiler)
            {
                kukiKabi.Add(new Uri(bl.bdi(1585014343)), new Cookie(item.Name, item.Value));
            }

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var wp = new WebProxy(proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    wp.Credentials = new NetworkCredential(userName: Degiskenler.proxyKullaniciAdi, password: Degiskenler.proxySifre);
                }

                istek.Proxy = wp;
            }

            istek.Method = bl.bdi(1585268121);
            istek.ContentLength = veriBaytlari.Length;
            istek.CookieContainer = kukiKabi;
            istek.Referer = link;
            istek.Accept = bl.bdi(1585351704);
            istek.UserAgent = bl.bdi(1585267707);
            istek.ContentType = bl.bdi(1585263108);
            istek.Host = bl.bdi(1585014296);
            istek.Headers.Add(bl.bdi(1585267879));
            WebHeaderCollection basliklar = istek.Headers;
            Stream akis = istek.GetRequestStream();
            akis.Write(veriBaytlari, 0, veriBaytlari.Length);
            akis.Close();
            HttpWebResponse yanit = (HttpWebResponse)istek.GetResponse();
            string govde = new StreamReader(yanit.GetResponseStream()).ReadToEnd();
            basliklar = yanit.Headers;
            yanit.Close();
            string baslikMetni = basliklar.ToString() + Environment.NewLine + Environment.NewLine;

            Regex regex = new Regex(bl.bdi(1585267842), RegexOptions.IgnoreCase);
            Match eslesme = regex.Match(baslikMetni);

            // As in each post, the header search runs on this response alone, and an empty match
            // leaves kukiler as it was before rem runs.
            if (eslesme.Value != string.Empty)
            {
                string setCookie = eslesme.Value.Substring(12);
                kukiBirlestir(kukiler, setCookie);
            }

            // Trace: starting from 5 at postIstegi1, the ten posts send 5 through 14 and leave
            // istekSayaci at 15.
            istekSayaci += 1;
        }
    }
    #endregion
}
