// Stand-in for the agency's policy service, the product's own server, which is not part of this
// source. It hosts the library's IPoliceService contract over BasicHttpBinding, keeps every
// record it receives, prints a line per record and returns how many it stored. Any user and
// password are accepted: sign-in is not rebuilt.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using TransferLibrary.ServicePolice;

namespace PoliceService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class PoliceService : IPoliceService
    {
        public const string VarsayilanAdres = "http://127.0.0.1:8733/PoliceService";

        public readonly List<List<TahsilatHavuzuSurregate>> TahsilatPartileri = new List<List<TahsilatHavuzuSurregate>>();
        public readonly List<HasarSurregate> Hasarlar = new List<HasarSurregate>();

        public int TahsilatHavuzuKaydet(string kullanici, string sifre, List<TahsilatHavuzuSurregate> tahsilatlar, bool esitle)
        {
            lock (TahsilatPartileri)
            {
                TahsilatPartileri.Add(tahsilatlar);
                foreach (var t in tahsilatlar)
                {
                    Console.WriteLine("tahsilat: {0} {1} {2} {3} {4} {5}", t.IslemNo, t.PoliceNo, t.ZeyilNo, t.Tutar, t.SigortaliUnvani, t.KartNo);
                }
            }
            return tahsilatlar.Count;
        }

        public int HasarEkle(string kullanici, string sifre, List<HasarSurregate> hasarlar)
        {
            lock (Hasarlar)
            {
                foreach (var h in hasarlar)
                {
                    Hasarlar.Add(h);
                    Console.WriteLine("hasar: {0}", Hasarlar.Count);
                }
            }
            return hasarlar.Count;
        }

        public static ServiceHost Baslat(PoliceService servis, string adres)
        {
            var host = new ServiceHost(servis, new Uri(adres));
            host.AddServiceEndpoint(typeof(IPoliceService), new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, string.Empty);
            host.Open();
            return host;
        }

        static void Main(string[] args)
        {
            string adres = args.Length > 0 ? args[0] : VarsayilanAdres;
            Baslat(new PoliceService(), adres);
            Console.WriteLine("PoliceService stand-in dinliyor: " + adres);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
