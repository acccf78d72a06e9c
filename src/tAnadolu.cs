/*
 * Runs a fixed chain of HTTP requests against one web portal to look up policies. For each policy
 * it either collects registration values or downloads the policy's PDF and opens it locally. Every
 * request rebuilds its cookies from kukiler, applies the optional proxy settings and sends the
 * form token held in formToken. Most steps then replace formToken with the token found in the
 * reply, so the steps only work in the order PoliceGuncelle calls them. police1 scrapes acenteKodu
 * and urunKodu, which later bodies splice in with policeNo and the current year. policeYazdir2
 * stores an address in sonAdres, which policeYazdir3 downloads and police1 later sends as its
 * referer.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using HtmlAgilityPack;
using System.Web;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using ExcelDataReader;
using System.Data;
using TBLibrary;
using System.Text;
using System.IO.Compression;

namespace TransferLibrary
{
    public partial class tAnadolu
    {
        /// <summary>
        /// Loads one page at an address built from a fixed prefix plus ixr and keeps the form token
        /// found in it, so the next form post sends a current value. It returns the address it
        /// requested, not the page text.
        /// </summary>
        string tpw()
        {
            // log is shared across all steps and is overwritten at the start of each one, so after
            // a failure it holds the value set by the last step entered.
            log = bl.bdi(1585369338);
            HttpWebRequest httpWebRequest = null;
            HtmlDocument document = null;

            // ixr is appended with no encoding, so it must already be valid inside a URL; an
            // invalid result makes WebRequest.Create throw UriFormatException.
            var url = bl.bdi(1585365582) + ixr;

            httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            // A new container is filled from kukiler for every request. Cookies the server sets in
            // its reply land in this local container and are dropped when the method returns,
            // because nothing here copies them back to kukiler.
            CookieContainer cookie = new CookieContainer();
            foreach (var item in kukiler)
            {
                // Every cookie is registered under one fixed address, so each is sent only to
                // requests whose host and path match that address.
                cookie.Add(new Uri(bl.bdi(1585365625)), new Cookie(item.Name, item.Value));
            } 
            
            // The proxy is used when either flag is set, but credentials are attached only under
            // the password flag, so isProxy alone gives an unauthenticated proxy.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                // The true argument makes requests to local addresses bypass the proxy.
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = myProxy;
            }

            httpWebRequest.Method = bl.bdi(1585267348);

            httpWebRequest.CookieContainer = cookie;
            httpWebRequest.Referer = bl.bdi(1585366255);
            httpWebRequest.Accept = bl.bdi(1585262794);
            httpWebRequest.UserAgent = bl.bdi(1585262750);
            httpWebRequest.ContentType = bl.bdi(1585268114);
            // Setting Host explicitly overrides the Host header that would otherwise come from the
            // request URI.
            httpWebRequest.Host = bl.bdi(1585366012);

            // GetResponse throws WebException on error status codes and network failures. Nothing
            // here catches it, so it reaches the caller.
            var response = httpWebRequest.GetResponse();
            Stream streamResponse = response.GetResponseStream();
            
            // Read with StreamReader's default UTF-8 decoding, unlike police1, which names an
            // encoding.
            var icerik = new StreamReader(streamResponse).ReadToEnd();
            response.Close();

            document = new HtmlDocument();
            document.LoadHtml(icerik);

            // If the token node is missing, formToken keeps its previous value and the next post
            // sends that older token.
            var tokenNode = document.DocumentNode.SelectSingleNode(bl.bdi(1585266549));

            if (tokenNode != null)
            {
                // If the node exists but lacks the attribute, the empty default replaces formToken
                // instead of keeping the old one.
                formToken = tokenNode.GetAttributeValue(bl.bdi(1585197483), string.Empty);
            }

            return url;
        }

        /// <summary>
        /// Posts a token-only form to a fixed address with the caller's referer. The reply is read
        /// to the end and then ignored, and formToken is not refreshed from it, so the following
        /// step still sends the token held before this call. It always returns an empty string.
        /// </summary>
        public string menuSwap3(string refer)
        {
            log = bl.bdi(1585369322);
            HttpWebRequest httpWebRequest = null;
            // The body is a fixed prefix, the URL-encoded token and a fixed suffix, encoded as
            // UTF-8. Encoding the token keeps characters such as + or = from being read as form
            // syntax.
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(bl.bdi(1585369306) + HttpUtility.UrlEncode(formToken) + bl.bdi(1585369237));
            httpWebRequest = (HttpWebRequest)WebRequest.Create(bl.bdi(1585366255));
            CookieContainer cookie = new CookieContainer();
            foreach (var item in kukiler)
            {
                cookie.Add(new Uri(bl.bdi(1585365625)), new Cookie(item.Name, item.Value));
            } 

            // Redirects are not followed, so a 3xx reply is returned as the response itself and
            // its body is what gets read.
            httpWebRequest.AllowAutoRedirect = false;


            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = myProxy;
            }
            // GetRequestStream is called below, and HttpWebRequest refuses to open a request
            // stream for GET or HEAD, so this method value must allow a body.
            httpWebRequest.Method = bl.bdi(1585268121);

            // ContentLength must equal the number of bytes written below. Writing more throws, and
            // closing the stream after writing fewer throws as well.
            httpWebRequest.ContentLength = buffer.Length;

            httpWebRequest.CookieContainer = cookie;
            httpWebRequest.Referer = refer;
            httpWebRequest.Accept = bl.bdi(1585255930);

            httpWebRequest.UserAgent = bl.bdi(1585262750);
            httpWebRequest.ContentType = bl.bdi(1585263108);
            httpWebRequest.Host = bl.bdi(1585366012);

            // The body is written and the stream closed before GetResponse, because the request is
            // complete only once the declared length has been sent.
            Stream stream = httpWebRequest.GetRequestStream();
            stream.Write(buffer, 0, buffer.Length);
            stream.Close();

            var response = httpWebRequest.GetResponse();
            Stream streamResponse = response.GetResponseStream();
            
            var icerik = new StreamReader(streamResponse).ReadToEnd();
            response.Close();
            
            return string.Empty;
        }

        /// <summary>
        /// Runs the per-policy request chain for each entry and returns the same list, with
        /// tescilKod and tescilNo filled in where found. One try wraps the whole loop, so the first
        /// failing request ends processing. The error goes to VeriTamam, entries already handled
        /// keep their updates and later entries stay untouched.
        /// </summary>
        public List<ServicePolice.PoliceSurrogate> PoliceGuncelle(List<ServicePolice.PoliceSurrogate> policeler, bool isPdf)
        {
            try
            {
                // The agency step and the progress tick run once before the loop, not per policy,
                // so every policy in the list is looked up under the same selection.
                acenteSecim1();
                barDurum.Durum++;

                foreach (var police in policeler)
                {
                        // policeNo is shared state. police3 through police6 and policeYazdir put
                        // it in their bodies, and policeYazdir3 uses it in the temp file name, so
                        // it must be set before those calls.
                        policeNo = police.PoliceNo;
                        // police1 to police5 run in this order for every policy. Each sends the
                        // token left by the one before, and police1 also sets acenteKodu and
                        // urunKodu, which the later bodies need.
                        police1();
                        police2();
                        police3();
                        police4();
                        police5();
                        // With isPdf set, the print chain replaces the data chain, so no tescil
                        // values are collected and no return steps run for that policy.
                        if (isPdf)
                        {
                            policeYazdir();
                            policeYazdir1();
                            policeYazdir2();
                            policeYazdir3();
                        }
                        else
                        {
                            police6();
                            police7();
                            police8();
                            police9();
                            police10();
                            police11();
                            police12();
                            // Values are copied only when tescilNo is not the empty string;
                            // tescilKod is copied alongside it without its own check.
                            if (tescilNo != string.Empty)
                            {
                                police.tescilKod = tescilKod;
                                police.tescilNo = tescilNo;
                            }
                            // The return steps run only when the list has more than one entry, and
                            // they also run after the last policy. For example, with two policies
                            // they run twice; with one policy they never run.
                            if (policeler.Count > 1)
                            {
                                policeGeri();
                                policeGeri1();
                                policeGeri2();
                                policeGeri3();
                                policeGeri4();
                                policeGeri5();
                                policeGeri6();
                                policeGeri7();
                            }
                            
                        }
                    
                }
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so callers get the list back normally; a return
                // does not mean every policy was processed.
                VeriTamam(Durum.Log(5), ex.Message);
            }
            return policeler;
        }
        
        /// <summary>
        /// Requests the policy page without a body and scrapes three attribute values from nodes
        /// found by XPath: the form token, acenteKodu and urunKodu. Each value is left unchanged if
        /// its node is missing. The referer is whatever sonAdres holds at that point; policeYazdir2
        /// sets it. Always returns an empty string.
        /// </summary>
        public string police1()
        {
            log = bl.bdi(1585369179);
            HttpWebRequest httpWebRequest = null;
            httpWebRequest = (HttpWebRequest)WebRequest.Create(bl.bdi(1585369161));
            HtmlDocument document = null;

            CookieContainer cookie = new CookieContainer();
            foreach (var item in kukiler)
            {
                cookie.Add(new Uri(bl.bdi(1585365625)), new Cookie(item.Name, item.Value));
            } 
            
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = myProxy;
            }

            // With decompression enabled, HttpWebRequest adds an Accept-Encoding header and
            // unpacks compressed replies, so the reader below gets plain text.
            httpWebRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            httpWebRequest.Method = bl.bdi(1585267348);

            httpWebRequest.CookieContainer = cookie;
            httpWebRequest.Referer = sonAdres;
            httpWebRequest.Accept = bl.bdi(1585267934);
            httpWebRequest.UserAgent = bl.bdi(1585262750);
            httpWebRequest.Host = bl.bdi(1585366012);
            // The single-string Headers.Add overload expects a whole "name:value" line. It throws
            // ArgumentException if the string has no colon or names a restricted header such as
            // Host or Referer.
            httpWebRequest.Headers.Add(bl.bdi(1585267599));
            httpWebRequest.Headers.Add(bl.bdi(1585310565));
            var response = httpWebRequest.GetResponse();
            Stream streamResponse = response.GetResponseStream();
            // The reply is decoded with a named encoding instead of the UTF-8 default; non-ASCII
            // text decodes correctly only if this matches the page's charset.
            StreamReader streamRead = new StreamReader(streamResponse, System.Text.Encoding.GetEncoding(bl.bdi(1585267570)));
            
            // HTML entities are turned into characters before parsing, so the attribute values
            // read below arrive already decoded.
            var icerik = HttpUtility.HtmlDecode(streamRead.ReadToEnd());
            response.Close();

            document = new HtmlDocument();
            document.LoadHtml(icerik);

            var tokenNode = document.DocumentNode.SelectSingleNode(bl.bdi(1585266549));

            if (tokenNode != null)
            {
                formToken = tokenNode.GetAttributeValue(bl.bdi(1585197483), string.Empty);
            }

            var acenteNode = document.DocumentNode.SelectSingleNode(bl.bdi(1585369565));

            if (acenteNode != null)
            {
                // acenteKodu is stored as read and is later spliced into form bodies without URL
                // encoding.
                acenteKodu = acenteNode.GetAttributeValue(bl.bdi(1585197483), string.Empty);
            }

            var urunNode = document.DocumentNode.SelectSingleNode(bl.bdi(1585369510));

            if (urunNode != null)
            {
                // Cevirici converts the value first, and the result is URL-encoded once here, so
                // later bodies insert urunKodu without encoding it again.
                urunKodu = System.Web.HttpUtility.UrlEncode(Cevirici(urunNode.GetAttributeValue(bl.bdi(1585197483), string.Empty)));
            }

            return string.Empty;
        }

        /// <summary>
        /// Posts a token-only form to the policy page and replaces formToken with the token from
        /// the reply, so police3 sends the token from this reply. Returns the raw reply text, which
        /// PoliceGuncelle ignores.
        /// </summary>
        public string police2()
        {
            log = bl.bdi(1585369451);
            HttpWebRequest httpWebRequest = null;
            // Unlike police3 and the steps after it, this body holds only the token between fixed
            // text, so it does not depend on acenteKodu or urunKodu.
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(bl.bdi(1585365932) + HttpUtility.UrlEncode(formToken) + bl.bdi(1585365825));
            
            httpWebRequest = (HttpWebRequest)WebRequest.Create(bl.bdi(1585369161));

            CookieContainer cookie = new CookieContainer();
            foreach (var item in kukiler)
            {
                cookie.Add(new Uri(bl.bdi(1585365625)), new Cookie(item.Name, item.Value));
            } 

            httpWebRequest.AllowAutoRedirect = false;

            
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = myProxy;
            }
            httpWebRequest.Method = bl.bdi(1585268121);

            httpWebRequest.ContentLength = buffer.Length;

            httpWebRequest.CookieContainer = cookie;
            // The referer is the same fixed page address the request posts to.
            httpWebRequest.Referer = bl.bdi(1585369161);
            httpWebRequest.Accept = bl.bdi(1585255930);
            httpWebRequest.UserAgent = bl.bdi(1585262750);
            httpWebRequest.ContentType = bl.bdi(1585263108);
            httpWebRequest.Host = bl.bdi(1585366012);

            // Of the two extra headers police1 sends, the posts add only the first.
            httpWebRequest.Headers.Add(bl.bdi(1585267599));
            
            Stream stream = httpWebRequest.GetRequestStream();
            stream.Write(buffer, 0, buffer.Length);
            stream.Close();

            var response = httpWebRequest.GetResponse();
            Stream streamResponse = response.GetResponseStream();
            StreamReader streamRead = new StreamReader(streamResponse);
            var icerik = streamRead.ReadToEnd();
            response.Close();

            var document = new HtmlDocument();
            document.LoadHtml(icerik);

            var tokenNode = document.DocumentNode.SelectSingleNode(bl.bdi(1585266549));
            if (tokenNode != null)
            {
                formToken = tokenNode.GetAttributeValue(bl.bdi(1585197483), string.Empty);
            }
            
            return icerik;
        }

        /// <summary>
        /// Posts the search form for the current policy. The body is fixed text interleaved with
        /// policeNo, the local clock's year, acenteKodu, urunKodu and the URL-encoded token, then a
        /// fixed tail. Returns the reply text.
        /// </summary>
        public string police3()
        {
            log = bl.bdi(1585369433);
            HttpWebRequest httpWebRequest = null;
            // Only formToken is encoded here: policeNo and acenteKodu go in as they are, and
            // urunKodu was already encoded by police1. The year is read at call time, so a run
            // that crosses a year boundary sends different years for different policies.
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(bl.bdi(1585369423) + policeNo + bl.bdi(1585369780) + DateTime.Now.Year.ToString() + bl.bdi(1585369664) + acenteKodu + bl.bdi(1585370001) + urunKodu + bl.bdi(1585369949) + HttpUtility.UrlEncode(formToken) + bl.bdi(1585370323));
            
            httpWebRequest = (HttpWebRequest)WebRequest.Create(bl.bdi(1585369161));

            CookieContainer cookie = new CookieContainer();
            foreach (var item in kukiler)
            {
                cookie.Add(new Uri(bl.bdi(1585365625)), new Cookie(item.Name, item.Value));
            } 

            httpWebRequest.AllowAutoRedirect = false;


            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = myProxy;
            }
            httpWebRequest.Method = bl.bdi(1585268121);

            httpWebRequest.ContentLength = buffer.Length;

            httpWebRequest.CookieContainer = cookie;
            httpWebRequest.Referer = bl.bdi(1585369161);
            httpWebRequest.Accept = bl.bdi(1585255930);
            httpWebRequest.UserAgent = bl.bdi(1585262750);
            httpWebRequest.ContentType = bl.bdi(1585263108);
            httpWebRequest.Host = bl.bdi(1585366012);

            httpWebRequest.Headers.Add(bl.bdi(1585267599));
            
            Stream stream = httpWebRequest.GetRequestStream();
            stream.Write(buffer, 0, buffer.Length);
            stream.Close();

            var response = httpWebRequest.GetResponse();
            Stream streamResponse = response.GetResponseStream();
            StreamReader streamRead = new StreamReader(streamResponse);
            var icerik = streamRead.ReadToEnd();
            response.Close();

            var document = new HtmlDocument();
            document.LoadHtml(icerik);

            // police4 sends whatever token this step leaves, so the two steps must run back to
            // back in this order.
            var tokenNode = document.DocumentNode.SelectSingleNode(bl.bdi(1585266549));
            if (tokenNode != null)
            {
                formToken = tokenNode.GetAttributeValue(bl.bdi(1585197483), string.Empty);
            }
            
            return icerik;
        }

        /// <summary>
        /// Sends the same policy, year, agency and product fields as police3 to the same address.
        /// It differs only in the fixed text before policeNo and in the tail; police6 and
        /// policeYazdir share its leading text.
        /// </summary>
        public string police4()
        {
            log = bl.bdi(1585370193);
            HttpWebRequest httpWebRequest = null;
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(bl.bdi(1585370183) + policeNo + bl.bdi(1585369780) + DateTime.Now.Year.ToString() + bl.bdi(1585369664) + acenteKodu + bl.bdi(1585370001) + urunKodu + bl.bdi(1585369949) + HttpUtility.UrlEncode(formToken) + bl.bdi(1585370530));

            httpWebRequest = (HttpWebRequest)WebRequest.Create(bl.bdi(1585369161));

            CookieContainer cookie = new CookieContainer();
            foreach (var item in kukiler)
            {
                cookie.Add(new Uri(bl.bdi(1585365625)), new Cookie(item.Name, item.Value));
            } 

            httpWebRequest.AllowAutoRedirect = false;


            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = myProxy;
            }
            httpWebRequest.Method = bl.bdi(1585268121);

            httpWebRequest.ContentLength = buffer.Length;

            httpWebRequest.CookieContainer = cookie;
            httpWebRequest.Referer = bl.bdi(1585369161);
            httpWebRequest.Accept = bl.bdi(1585255930);
            httpWebRequest.UserAgent = bl.bdi(1585262750);
            httpWebRequest.ContentType = bl.bdi(1585263108);
            httpWebRequest.Host = bl.bdi(1585366012);

            httpWebRequest.Headers.Add(bl.bdi(1585267599));
            
            Stream stream = httpWebRequest.GetRequestStream();
            stream.Write(buffer, 0, buffer.Length);
            stream.Close();

            var response = httpWebRequest.GetResponse();
            Stream streamResponse = response.GetResponseStream();
            StreamReader streamRead = new StreamReader(streamResponse);
            var icerik = streamRead.ReadToEnd();
            response.Close();

            var document = new HtmlDocument();
            document.LoadHtml(icerik);

            var tokenNode = document.DocumentNode.SelectSingleNode(bl.bdi(1585266549));
            if (tokenNode != null)
            {
                formToken = tokenNode.GetAttributeValue(bl.bdi(1585197483), string.Empty);
            }
            
            return icerik;
        }

        /// <summary>
        /// Same body shape as police3 and police4, but with its own leading text, its own segment
        /// before the token and its own tail. It is the last step shared by both chains, and the
        /// token it stores is the one police6 or policeYazdir sends.
        /// </summary>
        public string police5()
        {
            log = bl.bdi(1585370389);
            HttpWebRequest httpWebRequest = null;
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(bl.bdi(1585370379) + policeNo + bl.bdi(1585369780) + DateTime.Now.Year.ToString() + bl.bdi(1585369664) + acenteKodu + bl.bdi(1585370001) + urunKodu + bl.bdi(1585370716) + HttpUtility.UrlEncode(formToken) + bl.bdi(1585370984));

            httpWebRequest = (HttpWebRequest)WebRequest.Create(bl.bdi(1585369161));

            CookieContainer cookie = new CookieContainer();
            foreach (var item in kukiler)
            {
                cookie.Add(new Uri(bl.bdi(1585365625)), new Cookie(item.Name, item.Value));
            } 

            httpWebRequest.AllowAutoRedirect = false;


            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = myProxy;
            }
            httpWebRequest.Method = bl.bdi(1585268121);

            httpWebRequest.ContentLength = buffer.Length;

            httpWebRequest.CookieContainer = cookie;
            httpWebRequest.Referer = bl.bdi(1585369161);
            httpWebRequest.Accept = bl.bdi(1585255930);
            httpWebRequest.UserAgent = bl.bdi(1585262750);
            httpWebRequest.ContentType = bl.bdi(1585263108);
            httpWebRequest.Host = bl.bdi(1585366012);

            httpWebRequest.Headers.Add(bl.bdi(1585267599));
            
            Stream stream = httpWebRequest.GetRequestStream();
            stream.Write(buffer, 0, buffer.Length);
            stream.Close();

            var response = httpWebRequest.GetResponse();
            Stream streamResponse = response.GetResponseStream();
            StreamReader streamRead = new StreamReader(streamResponse);
            var icerik = streamRead.ReadToEnd();
            response.Close();

            var document = new HtmlDocument();
            document.LoadHtml(icerik);

            var tokenNode = document.DocumentNode.SelectSingleNode(bl.bdi(1585266549));
            if (tokenNode != null)
            {
                formToken = tokenNode.GetAttributeValue(bl.bdi(1585197483), string.Empty);
            }
            
            return icerik;
        }

        /// <summary>
        /// First step of the data chain. It shares police4's leading text and field order but uses
        /// its own segment before the token and its own tail.
        /// </summary>
        public string police6()
        {
            log = bl.bdi(1585375464);
            HttpWebRequest httpWebRequest = null;
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(bl.bdi(1585370183) + policeNo + bl.bdi(1585369780) + DateTime.Now.Year.ToString() + bl.bdi(1585369664) + acenteKodu + bl.bdi(1585370001) + urunKodu + bl.bdi(1585375454) + HttpUtility.UrlEncode(formToken) + bl.bdi(1585375711));

            httpWebRequest = (HttpWebRequest)WebRequest.Create(bl.bdi(1585369161));

            CookieContainer cookie = new CookieContainer();
            foreach (var item in kukiler)
            {
                cookie.Add(new Uri(bl.bdi(1585365625)), new Cookie(item.Name, item.Value));
            } 

            httpWebRequest.AllowAutoRedirect = false;


            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = myProxy;
            }
            httpWebRequest.Method = bl.bdi(1585268121);

            httpWebRequest.ContentLength = buffer.Length;

            httpWebRequest.CookieContainer = cookie;
            httpWebRequest.Referer = bl.bdi(1585369161);
            httpWebRequest.Accept = bl.bdi(1585255930);
            httpWebRequest.UserAgent = bl.bdi(1585262750);
            httpWebRequest.ContentType = bl.bdi(1585263108);
            httpWebRequest.Host = bl.bdi(1585366012);

            httpWebRequest.Headers.Add(bl.bdi(1585267599));
            
            Stream stream = httpWebRequest.GetRequestStream();
            stream.Write(buffer, 0, buffer.Length);
            stream.Close();

            var response = httpWebRequest.GetResponse();
            Stream streamResponse = response.GetResponseStream();
            StreamReader streamRead = new StreamReader(streamResponse);
            var icerik = streamRead.ReadToEnd();
            response.Close();

            var document = new HtmlDocument();
            document.LoadHtml(icerik);

            var tokenNode = document.DocumentNode.SelectSingleNode(bl.bdi(1585266549));
            if (tokenNode != null)
            {
                formToken = tokenNode.GetAttributeValue(bl.bdi(1585197483), string.Empty);
            }

            return icerik;
        }

        /// <summary>
        /// First step of the print chain, with the same body shape as police6 but a different
        /// segment before the token and tail. Its log value equals police6's, so log alone does not
        /// tell which of the two ran.
        /// </summary>
        public string policeYazdir()
        {
            log = bl.bdi(1585375464);
            HttpWebRequest httpWebRequest = null;
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(bl.bdi(1585370183) + policeNo + bl.bdi(1585369780) + DateTime.Now.Year.ToString() + bl.bdi(1585369664) + acenteKodu + bl.bdi(1585370001) + urunKodu + bl.bdi(1585375574) + HttpUtility.UrlEncode(formToken) + bl.bdi(1585375830));

            httpWebRequest = (HttpWebRequest)WebRequest.Create(bl.bdi(1585369161));

            CookieContainer cookie = new CookieContainer();
            foreach (var item in kukiler)
            {
                cookie.Add(new Uri(bl.bdi(1585365625)), new Cookie(item.Name, item.Value));
            } 

            httpWebRequest.AllowAutoRedirect = false;


            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = myProxy;
            }
            httpWebRequest.Method = bl.bdi(1585268121);

            httpWebRequest.ContentLength = buffer.Length;

            httpWebRequest.CookieContainer = cookie;
            httpWebRequest.Referer = bl.bdi(1585369161);
            httpWebRequest.Accept = bl.bdi(1585255930);
            httpWebRequest.UserAgent = bl.bdi(1585262750);
            httpWebRequest.ContentType = bl.bdi(1585263108);
            httpWebRequest.Host = bl.bdi(1585366012);

            httpWebRequest.Headers.Add(bl.bdi(1585267599));
            
            Stream stream = httpWebRequest.GetRequestStream();
            stream.Write(buffer, 0, buffer.Length);
            stream.Close();

            var response = httpWebRequest.GetResponse();
            Stream streamResponse = response.GetResponseStream();
            StreamReader streamRead = new StreamReader(streamResponse);
            var icerik = streamRead.ReadToEnd();
            response.Close();

            var document = new HtmlDocument();
            document.LoadHtml(icerik);

            var tokenNode = document.DocumentNode.SelectSingleNode(bl.bdi(1585266549));
            if (tokenNode != null)
            {
                formToken = tokenNode.GetAttributeValue(bl.bdi(1585197483), string.Empty);
            }

            return icerik;
        }

        /// <summary>
        /// Posts a token-only form with its own prefix and tail and refreshes formToken. It sets
        /// the same log value as policeYazdir2.
        /// </summary>
        public string policeYazdir1()
        {
            log = bl.bdi(1585376230);
            HttpWebRequest httpWebRequest = null;
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(bl.bdi(1585376212) + HttpUtility.UrlEncode(formToken) + bl.bdi(1585376017));

            httpWebRequest = (HttpWebRequest)WebRequest.Create(bl.bdi(1585369161));

            CookieContainer cookie = new CookieContainer();
            foreach (var item in kukiler)
            {
                cookie.Add(new Uri(bl.bdi(1585365625)), new Cookie(item.Name, item.Value));
            } 

            httpWebRequest.AllowAutoRedirect = false;


            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = myProxy;
            }
            httpWebRequest.Method = bl.bdi(1585268121);

            httpWebRequest.ContentLength = buffer.Length;

            httpWebRequest.CookieContainer = cookie;
            httpWebRequest.Referer = bl.bdi(1585369161);
            httpWebRequest.Accept = bl.bdi(1585255930);
            httpWebRequest.UserAgent = bl.bdi(1585262750);
            httpWebRequest.ContentType = bl.bdi(1585263108);
            httpWebRequest.Host = bl.bdi(1585366012);

            httpWebRequest.Headers.Add(bl.bdi(1585267599));
            
            Stream stream = httpWebRequest.GetRequestStream();
            stream.Write(buffer, 0, buffer.Length);
            stream.Close();

            var response = httpWebRequest.GetResponse();
            Stream streamResponse = response.GetResponseStream();
            StreamReader streamRead = new StreamReader(streamResponse);
            var icerik = streamRead.ReadToEnd();
            response.Close();

            var document = new HtmlDocument();
            document.LoadHtml(icerik);

            var tokenNode = document.DocumentNode.SelectSingleNode(bl.bdi(1585266549));
            if (tokenNode != null)
            {
                formToken = tokenNode.GetAttributeValue(bl.bdi(1585197483), string.Empty);
            }
            
            return icerik;
        }

        /// <summary>
        /// Posts a token-only form, refreshes the token, then cuts an address out of the reply text
        /// and stores it in sonAdres for policeYazdir3 to download.
        /// </summary>
        public string policeYazdir2()
        {
            log = bl.bdi(1585376230);
            HttpWebRequest httpWebRequest = null;
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(bl.bdi(1585376378) + HttpUtility.UrlEncode(formToken) + bl.bdi(1585376671));

            httpWebRequest = (HttpWebRequest)WebRequest.Create(bl.bdi(1585369161));

            CookieContainer cookie = new CookieContainer();
            foreach (var item in kukiler)
            {
                cookie.Add(new Uri(bl.bdi(1585365625)), new Cookie(item.Name, item.Value));
            } 

            httpWebRequest.AllowAutoRedirect = false;


            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = myProxy;
            }
            httpWebRequest.Method = bl.bdi(1585268121);

            httpWebRequest.ContentLength = buffer.Length;

            httpWebRequest.CookieContainer = cookie;
            httpWebRequest.Referer = bl.bdi(1585369161);
            httpWebRequest.Accept = bl.bdi(1585255930);
            httpWebRequest.UserAgent = bl.bdi(1585262750);
            httpWebRequest.ContentType = bl.bdi(1585263108);
            httpWebRequest.Host = bl.bdi(1585366012);

            httpWebRequest.Headers.Add(bl.bdi(1585267599));
            
            Stream stream = httpWebRequest.GetRequestStream();
            stream.Write(buffer, 0, buffer.Length);
            stream.Close();

            var response = httpWebRequest.GetResponse();
            Stream streamResponse = response.GetResponseStream();
            StreamReader streamRead = new StreamReader(streamResponse);
            var icerik = streamRead.ReadToEnd();
            response.Close();

            var document = new HtmlDocument();
            document.LoadHtml(icerik);

            var tokenNode = document.DocumentNode.SelectSingleNode(bl.bdi(1585266549));
            if (tokenNode != null)
            {
                formToken = tokenNode.GetAttributeValue(bl.bdi(1585197483), string.Empty);
            }
            
            // The start is 15 characters past where the first marker begins, and the end is the
            // next occurrence of the second marker after that. For example, first marker at 100
            // and second at 180 give the 65 characters from 115 to 179. If the first marker is
            // absent, IndexOf gives -1 and the start becomes 14. If the second is absent, the
            // length is negative and Substring throws ArgumentOutOfRangeException, which
            // PoliceGuncelle catches.
            var epolicyIndex = icerik.IndexOf(bl.bdi(1585376550)) + 15;
            var epolicyIndex2 = icerik.IndexOf(bl.bdi(1585376524), epolicyIndex);
            sonAdres = icerik.Substring(epolicyIndex, epolicyIndex2 - epolicyIndex);

            return icerik;
        }

        /// <summary>
        /// Downloads the file at sonAdres and writes it to a temporary .pdf. It then opens that
        /// file through the system, waits for the opening process to exit and deletes the file.
        /// Unlike the other steps, it sends no referer or content type. Always returns an empty
        /// string.
        /// </summary>
        public string policeYazdir3()
        {
            log = bl.bdi(1585369179);
            HttpWebRequest httpWebRequest = null;
            string tempFilePath, fileName;
            
            // sonAdres must be an absolute address, because both WebRequest.Create and new Uri
            // below parse it and throw UriFormatException otherwise.
            var pdfUrl = sonAdres;
            httpWebRequest = (HttpWebRequest)WebRequest.Create(pdfUrl);
            CookieContainer cookie = new CookieContainer();
            foreach (var item in kukiler)
            {
                cookie.Add(new Uri(bl.bdi(1585365625)), new Cookie(item.Name, item.Value));
            }

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = myProxy;
            }
            httpWebRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            httpWebRequest.Method = bl.bdi(1585267348);

            httpWebRequest.CookieContainer = cookie;
            httpWebRequest.Accept = bl.bdi(1585267934);

            httpWebRequest.UserAgent = bl.bdi(1585262750);
            httpWebRequest.Host = bl.bdi(1585366012);

            httpWebRequest.Headers.Add(bl.bdi(1585267599));
            httpWebRequest.Headers.Add(bl.bdi(1585310565));

            var response = httpWebRequest.GetResponse();
            var headers = response.Headers;
            var contentDispositionHeader = string.Empty;
            var filePath = new Uri(pdfUrl);
            // fileName is the part of the path after the last occurrence of the first separator,
            // cut at the first occurrence of the second one. If the first separator is absent,
            // LastIndexOf gives -1, the +1 makes it 0, and the whole path is kept.
            var fileIndex = filePath.AbsolutePath.LastIndexOf(bl.bdi(1585240512)) + 1;
            fileName = filePath.AbsolutePath.Substring(fileIndex);
            var queryIndexForFilename = fileName.IndexOf(bl.bdi(1585197085));
            if (queryIndexForFilename != -1)
            {
                fileName = fileName.Substring(0, queryIndexForFilename);
            }

            // WebHeaderCollection.ToString gives each header as a "Name: value" line, so one regex
            // can search all the headers at once.
            string checkHeader = headers.ToString() + Environment.NewLine + Environment.NewLine;
            System.Text.RegularExpressions.Regex _newReg = new System.Text.RegularExpressions.Regex(bl.bdi(1585332893), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Match match = _newReg.Match(checkHeader);
            
            if (match != null && match.Success)
            {
                // The first 13 characters of the match are dropped and two fixed strings are
                // removed. The result is trimmed, and Path.GetFileName keeps only the final name
                // component. Without a match, contentDispositionHeader stays empty.
                contentDispositionHeader = match.Value.Substring(13).Replace(bl.bdi(1585332871), string.Empty);

                contentDispositionHeader = Path.GetFileName(contentDispositionHeader.Replace(bl.bdi(1585264526), string.Empty).Trim());
            }

            // Path.Combine gets one already-joined string, so it adds no separator: the name is
            // the temp folder, then policeNo, the separator string and the header name.
            // ChangeExtension then sets .pdf; for example, policeNo "123" and header name "doc.x"
            // end in "123", the separator and "doc.pdf". With an empty header name, ".pdf" is
            // appended after the separator. FileMode.Create overwrites an earlier file with the
            // same name.
            tempFilePath = Path.ChangeExtension(Path.Combine(Path.GetTempPath() + policeNo + bl.bdi(1585197085) + contentDispositionHeader), ".pdf");
            Stream streamResponse = response.GetResponseStream();
            // The body must be copied before response.Close, which ends the response stream.
            CopyStreamFile(streamResponse, tempFilePath);
            response.Close();
            // Process.Start with a file path opens it through its file association. It returns
            // null when the file is handed to an already running process; the ?. then skips
            // WaitForExit, and the delete below runs at once.
            System.Diagnostics.Process.Start(tempFilePath)?.WaitForExit();

            // File.Delete throws IOException if another process still holds the file open.
            File.Delete(tempFilePath);
            
            return string.Empty;
        }

        /// <summary>
        /// Copies the stream from its current position to its end into destPath, creating the file
        /// or truncating an existing one. The using block closes the file even if copying throws,
        /// while the source stream is left for the caller to close.
        /// </summary>
        public void CopyStreamFile(Stream stream, string destPath)
        {
            using (var fileStream = new FileStream(destPath, FileMode.Create, FileAccess.Write))
            {
                stream.CopyTo(fileStream);
            }
        }

    }
}
