/*
 * Sends one POST request that asks a remote web form for a report, saves the reply as a file in
 * the temp folder and passes that file to excelOku. report2 builds the request body by hand from
 * fields of this partial class: filter values such as keb, kec, kea, kdz, bolgeNo, bolgeAdi,
 * acenteNo, acenteAdi1, baslangicTarihi and bitisTarihi, plus the page state held in __VIEWSTATE,
 * __VIEWSTATEGENERATOR and __EVENTVALIDATION. It also uses the cookies in kukiler and the proxy
 * settings in isProxy, proxy and Degiskenler. The method only reads these fields, so other code
 * must fill them before the call. Control then runs in a fixed order: build the body, set up the
 * request, write the body, read the response, save it to the file, and read the file.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml.Serialization;
using TBLibrary;
using ExcelDataReader;
using System.Data;
using HtmlAgilityPack;
using static TransferLibrary.Providers;

namespace TransferLibrary
{
    public partial class tAtlas
    {
        public string report2()
        {
            // Stores the result of Durum.Log(4) in the shared log field and raises the barDurum
            // counter by one, so each call moves that progress value forward one step before any
            // network work starts.
            log = Durum.Log(4);
            barDurum.Durum++;
            // The body is a series of parts, and each one has the same layout: the
            // bl.bdi(1585363510) delimiter line, a header line, an empty line and then the value
            // line. Where the value is a class field, that field's current text is sent. Where
            // three newlines follow the header, the value is empty. The final piece,
            // bl.bdi(1585398369), has no newline after it. Every line break is
            // Environment.NewLine, so the body's line endings follow the host platform. On Windows
            // that is carriage return plus line feed, and on Linux or macOS it is a line feed
            // alone. __VIEWSTATE, __VIEWSTATEGENERATOR and __EVENTVALIDATION are the hidden fields
            // an ASP.NET Web Forms page uses to restore and validate posted state. Their values
            // must match the page that issued them, or the server may reject the postback.
            string query = bl.bdi(1585363510) + Environment.NewLine + bl.bdi(1585363457) + Environment.NewLine + Environment.NewLine
                   + keb + Environment.NewLine
                   + bl.bdi(1585363510) + Environment.NewLine
                   + bl.bdi(1585363911) + Environment.NewLine + Environment.NewLine + kec + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585363855) + Environment.NewLine + Environment.NewLine + bl.bdi(1585200922) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585363790) + Environment.NewLine + Environment.NewLine + kec + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585363731) + Environment.NewLine + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585364187) + Environment.NewLine + Environment.NewLine + keb + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585364130) + Environment.NewLine + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585364062) + Environment.NewLine + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585363992) + Environment.NewLine + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585364443) + Environment.NewLine + Environment.NewLine + bolgeNo + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585364382) + Environment.NewLine + Environment.NewLine + bolgeAdi + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585364327) + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585364263) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585364254) + Environment.NewLine + Environment.NewLine + bl.bdi(1585197287) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585364693) + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585364634) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585364619) + Environment.NewLine + Environment.NewLine + bl.bdi(1585200922) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585364547) + Environment.NewLine + Environment.NewLine + kea + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585364486) + Environment.NewLine + Environment.NewLine + kdz + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585364943) + Environment.NewLine + Environment.NewLine + bl.bdi(1585200922) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585364879) + Environment.NewLine + Environment.NewLine + bl.bdi(1585197287) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585364810) + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585364634) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585364747) + Environment.NewLine + Environment.NewLine + bl.bdi(1585200922) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585361091) + Environment.NewLine + Environment.NewLine + acenteNo + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585361031) + Environment.NewLine + Environment.NewLine + acenteAdi1 + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585360973) + Environment.NewLine + Environment.NewLine + bl.bdi(1585200922) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585360914) + Environment.NewLine + Environment.NewLine + bl.bdi(1585197287) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585361358) + Environment.NewLine + Environment.NewLine + bl.bdi(1585364634) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585361292) + Environment.NewLine + Environment.NewLine + bl.bdi(1585200922) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585361221) + Environment.NewLine + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585361162) + Environment.NewLine + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585361613) + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585364263) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585361551) + Environment.NewLine + Environment.NewLine + bl.bdi(1585197287) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585361476) + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585364634) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585361415) + Environment.NewLine + Environment.NewLine + bl.bdi(1585200922) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585361849) + Environment.NewLine + Environment.NewLine + baslangicTarihi + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585361791) + Environment.NewLine + Environment.NewLine + bitisTarihi + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585361724) + Environment.NewLine + Environment.NewLine + bl.bdi(1585197287) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585362163) + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585362088) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585362065) + Environment.NewLine + Environment.NewLine + bl.bdi(1585200922) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585361985) + Environment.NewLine + Environment.NewLine + bl.bdi(1585197292) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585361926) + Environment.NewLine + Environment.NewLine + bl.bdi(1585354012) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585362377) + Environment.NewLine + Environment.NewLine + bl.bdi(1585236461) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585362315) + Environment.NewLine + Environment.NewLine + bl.bdi(1585197287) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585362240) + Environment.NewLine + Environment.NewLine + bl.bdi(1585364634) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585362179) + Environment.NewLine + Environment.NewLine + bl.bdi(1585200922) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585362613) + Environment.NewLine + Environment.NewLine + bl.bdi(1585200922) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585362548) + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585362489) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585362482) + Environment.NewLine + Environment.NewLine + bl.bdi(1585200922) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585362926) + Environment.NewLine + Environment.NewLine + bl.bdi(1585197287) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585362849) + Environment.NewLine + Environment.NewLine + bl.bdi(1585364634) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585362786) + Environment.NewLine + Environment.NewLine + bl.bdi(1585200922) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585362710) + Environment.NewLine + Environment.NewLine + bl.bdi(1585197287) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585400015) + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585200935) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585399950) + Environment.NewLine + Environment.NewLine + bl.bdi(1585197287) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585399872) + Environment.NewLine + Environment.NewLine + bl.bdi(1585197287) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585400305) + Environment.NewLine + Environment.NewLine + bl.bdi(1585364634) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585400232) + Environment.NewLine + Environment.NewLine + bl.bdi(1585200922) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585400154) + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585400087) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585400079) + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585400530) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585400513) + Environment.NewLine + Environment.NewLine + bl.bdi(1585200922) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585400447) + Environment.NewLine + Environment.NewLine + bl.bdi(1585236469) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585400373) + Environment.NewLine + Environment.NewLine + bl.bdi(1585364634) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585400821) + Environment.NewLine + Environment.NewLine + bl.bdi(1585200922) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585400748) + Environment.NewLine + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585400693) + Environment.NewLine + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585400634) + Environment.NewLine + Environment.NewLine + bl.bdi(1585236469) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585401071) + Environment.NewLine + Environment.NewLine + bl.bdi(1585364634) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585401002) + Environment.NewLine + Environment.NewLine + bl.bdi(1585200922) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585400920) + Environment.NewLine + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585400860) + Environment.NewLine + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585401304) + Environment.NewLine + Environment.NewLine + bl.bdi(1585236469) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585401236) + Environment.NewLine + Environment.NewLine + bl.bdi(1585364634) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585401178) + Environment.NewLine + Environment.NewLine + bl.bdi(1585200922) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585401107) + Environment.NewLine + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585401566) + Environment.NewLine + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585401501) + Environment.NewLine + Environment.NewLine + bl.bdi(1585236469) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585401435) + Environment.NewLine + Environment.NewLine + bl.bdi(1585364634) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585401371) + Environment.NewLine + Environment.NewLine + bl.bdi(1585200922) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585401810) + Environment.NewLine + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585401755) + Environment.NewLine + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585401688) + Environment.NewLine + Environment.NewLine + bl.bdi(1585197287) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585401617) + Environment.NewLine + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585397976) + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585397915) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585397902) + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585397843) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585397817) + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585398268) + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585398243) + Environment.NewLine + Environment.NewLine
                    + __VIEWSTATE + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585398186) + Environment.NewLine + Environment.NewLine
                    + __VIEWSTATEGENERATOR + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585398116) + Environment.NewLine + Environment.NewLine
                    + __EVENTVALIDATION + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585398053) + Environment.NewLine + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585398512) + Environment.NewLine + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585363510) + Environment.NewLine
                    + bl.bdi(1585398456) + Environment.NewLine + Environment.NewLine
                    + bl.bdi(1585398390) + Environment.NewLine + bl.bdi(1585398369);

            // ContentLength below is set from this byte array, not from query.Length, because
            // UTF-8 can use more bytes than there are characters. For example, a bolgeAdi of "Muş"
            // is 3 characters but 4 bytes, since "ş" encodes as 2 bytes.
            byte[] data = Encoding.UTF8.GetBytes(query);
            // The target address comes from bl.bdi(1585359757), and the same value is sent as the
            // Referer further down.
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(bl.bdi(1585359757));
            // A new container is built on each call, so only the cookies currently in kukiler are
            // sent. Each one is registered under the address from bl.bdi(1585353995) and carries
            // just a name and value. The Cookie constructor throws CookieException for an empty or
            // invalid name, which would stop the method before any request is sent.
            CookieContainer cookieContainer = new CookieContainer();
            foreach (CookieBilgisi _cookie in kukiler)
            {
                cookieContainer.Add(new Uri(bl.bdi(1585353995)),
                            new Cookie(_cookie.Name, _cookie.Value));
            }
            // A proxy is used when isProxy is set, and also when Degiskenler.isProxySifreKullan is
            // on while isProxy is off. In both cases the proxy address comes from the proxy field.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                // Passing true as the second argument makes local addresses bypass this proxy.
                WebProxy xproxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    // Credentials are attached only when password use is switched on, so with
                    // isProxy alone the proxy is contacted without a user name.
                    xproxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                webRequest.Proxy = xproxy;
            }
            // The response stream delivers bytes that are already decompressed, so the file
            // written later holds plain content even when the server answers with gzip or deflate.
            webRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            webRequest.Method = bl.bdi(1585268121);
            // The length must equal the number of bytes written into the request stream.
            // HttpWebRequest throws if more is written, and it also fails when the stream is
            // closed early with fewer bytes.
            webRequest.ContentLength = data.Length;
            webRequest.CookieContainer = cookieContainer;
            webRequest.Referer = bl.bdi(1585359757);
            webRequest.Accept = bl.bdi(1585267934);
            webRequest.UserAgent = bl.bdi(1585258573);
            webRequest.ContentType = bl.bdi(1585398322);
            // Host is set explicitly to the value from bl.bdi(1585354340) instead of being derived
            // from the request address.
            webRequest.Host = bl.bdi(1585354340);
            // This overload of Headers.Add takes a single "name:value" string and throws
            // ArgumentException if the text has no colon.
            webRequest.Headers.Add(bl.bdi(1585310565));
            // Every property and header above must be set before this call. Once the request
            // stream is opened, changing them throws InvalidOperationException.
            var requestStream = webRequest.GetRequestStream();
            requestStream.Write(data, 0, data.Length);
            // Closing the stream completes the body. The response cannot be requested until all
            // ContentLength bytes have been written.
            requestStream.Close();

            // GetResponse throws WebException for error status codes and failed connections.
            // Nothing in this method catches it, so the exception reaches the caller and no file
            // is written or read.
            var response = webRequest.GetResponse();
            var responseStream = response.GetResponseStream();

            // The file goes to the same temp path on every call, so each run replaces the previous
            // file. The response, and with it the stream, is closed even if the copy fails.
            using (response)
            {
                // The target path joins the temp folder and bl.bdi(1585398753) with string
                // concatenation, so Path.Combine receives a single argument and returns it
                // unchanged. Path.GetTempPath always ends with a directory separator, which keeps
                // the file inside the temp folder.
                CopyStreamFile(responseStream, Path.Combine(Path.GetTempPath() + bl.bdi(1585398753)));
            }

            // excelOku reads the same temp path, after the using block has closed the response. It
            // therefore works on whatever CopyStreamFile just wrote from this call's reply.
            excelOku(Path.Combine(Path.GetTempPath() + bl.bdi(1585398753)));
            // Every call that finishes normally returns an empty string. The report data reaches
            // the program only through what excelOku does with the saved file, not through this
            // return value.
            return string.Empty;
        }

    }
}
