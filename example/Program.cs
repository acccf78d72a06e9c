using System;
using System.Globalization;
using System.Threading;
using TransferLibrary;

namespace Example
{
    /// <summary>
    /// Does the desktop program's part: runs the Anadolu collections transfer on a card-payment
    /// report and uploads the records to the policy service at the given address.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // tahsilattransfer reads dates and amounts in the current culture, that of the Turkish
            // desktop the code was written for.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("tr-TR");

            var anadolu = new tAnadolu();
            anadolu.Dosya = args[0];
            anadolu.epPolice = args.Length > 1 ? args[1] : "http://127.0.0.1:8733/PoliceService";
            anadolu.perKullanici = "acente";
            anadolu.perSifre = "sifre";
            anadolu.SirketSifre = 1;

            foreach (var t in anadolu.tahsilattransfer())
            {
                Console.WriteLine("okunan: {0} {1:d} {2} {3} {4} {5} {6} {7} | {8} | {9}", t.IslemNo, t.IslemTarihi, t.PoliceNo, t.ZeyilNo,
                    t.UrunKodu, t.AcenteNo, t.Tutar, t.KartNo, t.SigortaliAdi, t.SigortaliSoyadi);
            }
            Console.WriteLine(anadolu.log);

            // The uploads are asynchronous and nothing waits for them, so the upload batches are
            // given a few seconds to be answered.
            Thread.Sleep(5000);
        }
    }
}
