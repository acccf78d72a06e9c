using System;
using System.Collections.Generic;
using System.IO;
using TBLibrary;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    /// <summary>
    /// What every company class shares. The calling program sets the session cookies, proxy and
    /// policy-service settings, and reads log and barDurum while a job runs.
    /// </summary>
    public class tSirket
    {
        public string log;
        public BarBilgisi barDurum = new BarBilgisi();
        public List<CookieBilgisi> kukiler = new List<CookieBilgisi>();
        public bool isProxy;
        public string proxy;
        public int IsOkunan;
        public int IsTransfer;
        public string perKullanici;
        public string perSifre;
        public string epPolice;

        /// <summary>
        /// Merges the name=value pairs of a Set-Cookie header's value into liste: a name already
        /// there takes the new value, a new one is added. Attributes such as path or expires are
        /// not cookies and are left out.
        /// </summary>
        protected List<CookieBilgisi> kukiBirlestir(List<CookieBilgisi> liste, string setCookie)
        {
            // Splitting on commas as well lets one header that joins several cookies be read. The
            // date after "expires=" then falls into a piece of its own with no '=', which the
            // check below skips.
            foreach (string parca in setCookie.Split(';', ','))
            {
                int esit = parca.IndexOf('=');
                // esit > 0 gives an empty name for a piece with no '=' (such as Secure or
                // HttpOnly) or one that starts with '=', so both are skipped.
                string ad = esit > 0 ? parca.Substring(0, esit).Trim() : string.Empty;
                // The name is lowered before the lookup, so attributes match in any case. A cookie
                // whose own name is one of these words is dropped too.
                if (ad == string.Empty || Array.IndexOf(cerezOzellikleri, ad.ToLowerInvariant()) > -1)
                    continue;
                // Names match case-sensitively, so "SID" and "sid" stay separate entries. A name
                // given twice in one header keeps its last value.
                CookieBilgisi kuki = liste.Find(x => x.Name == ad);
                if (kuki == null)
                    liste.Add(kuki = new CookieBilgisi { Name = ad });
                // Only the first '=' splits, so a value holding '=' stays whole: "t=ab==" gives
                // Name "t" and Value "ab==".
                kuki.Value = parca.Substring(esit + 1).Trim();
            }
            // The list passed in is changed in place, and that same list is returned.
            return liste;
        }

        /// <summary>
        /// Kept in lower case because names are lowered before they are looked up here.
        /// </summary>
        static readonly string[] cerezOzellikleri = { "path", "domain", "expires", "max-age", "samesite", "version", "comment", "priority" };

        /// <summary>
        /// Reports a finished job's count line, and an error text if there is one, through log.
        /// </summary>
        protected void VeriTamam(string mesaj, string hata)
        {
            // Replaces log rather than adding to it. A null hata adds nothing, since C#
            // concatenation treats null as empty.
            log = mesaj + hata;
        }
    }

    public partial class tAllianz : tSirket
    {
        public List<PoliceSurrogate> policeler = new List<PoliceSurrogate>();
        PoliceSurrogate siradakiPolice;
        List<CookieBilgisi> basvuruKukileri = new List<CookieBilgisi>();
        string hxu, hyc, hye, hyh, hyi, hyj, hyk, hyl, pdfSayfasi, hys;
        string tescilKod, tescilNo, asbisNo;

        // pdfAl puts each policy in siradakiPolice; the portal steps read its numbers under these names.
        string PoliceNo { get { return siradakiPolice.PoliceNo; } }
        /// <summary>
        /// Like PoliceNo, this throws NullReferenceException while siradakiPolice is still null,
        /// before any policy is set.
        /// </summary>
        string ZeyilNo { get { return siradakiPolice.ZeyilNo; } }

        void digitalGiris() { throw new NotSupportedException("digitalGiris bu kaynağın parçası değil."); }
        void tlo() { throw new NotSupportedException("tlo bu kaynağın parçası değil."); }
        void hzv() { throw new NotSupportedException("hzv bu kaynağın parçası değil."); }
        void hzw() { throw new NotSupportedException("hzw bu kaynağın parçası değil."); }
        void hzx() { throw new NotSupportedException("hzx bu kaynağın parçası değil."); }
        void tns() { throw new NotSupportedException("tns bu kaynağın parçası değil."); }
        void toa() { throw new NotSupportedException("toa bu kaynağın parçası değil."); }
        void tob() { throw new NotSupportedException("tob bu kaynağın parçası değil."); }
        void toc() { throw new NotSupportedException("toc bu kaynağın parçası değil."); }
        void tod() { throw new NotSupportedException("tod bu kaynağın parçası değil."); }
        void toe() { throw new NotSupportedException("toe bu kaynağın parçası değil."); }
        void tof() { throw new NotSupportedException("tof bu kaynağın parçası değil."); }
        void tog() { throw new NotSupportedException("tog bu kaynağın parçası değil."); }
        void toh() { throw new NotSupportedException("toh bu kaynağın parçası değil."); }
        void toi() { throw new NotSupportedException("toi bu kaynağın parçası değil."); }
        void toj() { throw new NotSupportedException("toj bu kaynağın parçası değil."); }
        void tok() { throw new NotSupportedException("tok bu kaynağın parçası değil."); }
        void tol() { throw new NotSupportedException("tol bu kaynağın parçası değil."); }
        void tom() { throw new NotSupportedException("tom bu kaynağın parçası değil."); }
        void icf() { throw new NotSupportedException("icf bu kaynağın parçası değil."); }
        void ici() { throw new NotSupportedException("ici bu kaynağın parçası değil."); }
        void icj() { throw new NotSupportedException("icj bu kaynağın parçası değil."); }
        void ick() { throw new NotSupportedException("ick bu kaynağın parçası değil."); }
        void icm() { throw new NotSupportedException("icm bu kaynağın parçası değil."); }
        void icn() { throw new NotSupportedException("icn bu kaynağın parçası değil."); }
        void ico() { throw new NotSupportedException("ico bu kaynağın parçası değil."); }
        void icp() { throw new NotSupportedException("icp bu kaynağın parçası değil."); }
        void icq() { throw new NotSupportedException("icq bu kaynağın parçası değil."); }
        void icr() { throw new NotSupportedException("icr bu kaynağın parçası değil."); }
    }

    public partial class tAnadolu : tSirket
    {
        public string Dosya;
        public int SirketSifre;
        public bool TahsilatEsitle;
        public List<TahsilatHavuzuSurregate> tahsilat = new List<TahsilatHavuzuSurregate>();
        public List<PoliceSurrogate> havuz = new List<PoliceSurrogate>();
        string acenteKodu, formToken, ixr, ixs, urunKodu, sonAdres, policeNo, ixw;
        /// <summary>
        /// These two start empty rather than null, so string methods can be called on them before
        /// they are set.
        /// </summary>
        string tescilKod = string.Empty, tescilNo = string.Empty;

        void acenteSecim1() { throw new NotSupportedException("acenteSecim1 bu kaynağın parçası değil."); }
        void policesorgu() { throw new NotSupportedException("policesorgu bu kaynağın parçası değil."); }
        string Cevirici(string deger) { throw new NotSupportedException("Cevirici bu kaynağın parçası değil."); }
    }

    public partial class tAtlas : tSirket
    {
        public string baslangicTarihi, bitisTarihi;
        string __coolite, __VIEWSTATE, __VIEWSTATEGENERATOR, __EVENTVALIDATION;
        string bolgeNo, bolgeAdi, acenteNo, acenteAdi1, kea, kdz, keb, kec;

        void excelOku(string dosya) { throw new NotSupportedException("excelOku bu kaynağın parçası değil."); }

        public void CopyStreamFile(Stream stream, string destPath)
        {
            // FileMode.Create truncates a file already at destPath and makes one otherwise. Only
            // the file is closed here; the stream stays the caller's.
            using (var fileStream = new FileStream(destPath, FileMode.Create, FileAccess.Write))
            {
                // Copies from the stream's current position to its end, so a stream already read
                // through gives an empty file.
                stream.CopyTo(fileStream);
            }
        }
    }

    public partial class tGroupama : tSirket
    {
        string goruntuleyiciSunucusu, yeniKlasorAdresi, service, detay1, detay2;
        bool devam;

        void xmlOku(string dosya, string xml) { throw new NotSupportedException("xmlOku bu kaynağın parçası değil."); }
    }

    public partial class tGulf : tSirket
    {
        string donusTarihi, oncekiAdres, varisIstasyonu, ssoHedefYolu;
    }

    public partial class tNippon : tSirket
    {
        string sfsYolu, raporYolu;
    }

    public partial class tOrient : tSirket { }

    public partial class tQuick : tSirket { }

    public partial class tSompoJapan : tSirket
    {
        public List<HasarSurregate> hasarListesi = new List<HasarSurregate>();
        int istekSayaci;
        string link, guid;

        void rem() { throw new NotSupportedException("rem bu kaynağın parçası değil."); }
        void ren() { throw new NotSupportedException("ren bu kaynağın parçası değil."); }
        void reo() { throw new NotSupportedException("reo bu kaynağın parçası değil."); }
    }
}
