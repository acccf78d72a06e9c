using System;

namespace TBLibrary
{
    /// <summary>
    /// The calling program's progress bar: the company classes advance Durum after each step.
    /// </summary>
    public class BarBilgisi
    {
        public int Durum;
    }

    public static class Durum
    {
        /// <summary>
        /// Builds a status line in the "kod,metin\r\n" form the calling program reads from log.
        /// </summary>
        public static string Log(int kod)
        {
            string metin = string.Empty;
            switch (kod)
            {
                case 4:
                    metin = "Veriler Aktarılıyor";
                    break;
                case 5:
                    metin = "İşlem Yapılamadı";
                    break;
            }
            return kod.ToString() + "," + metin + "\r\n";
        }
    }
}

namespace TransferLibrary
{
    // tGroupama.cs reads these two without "using TBLibrary", so they stand in this namespace.
    public static class Degiskenler
    {
        public static bool isProxySifreKullan;
        public static string proxyKullaniciAdi;
        public static string proxySifre;
    }

    public class CookieBilgisi
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
