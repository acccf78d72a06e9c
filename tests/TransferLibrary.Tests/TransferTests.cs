using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using TBLibrary;
using TransferLibrary;
using TransferLibrary.ServicePolice;
using Xunit;

public class TransferTests
{
    public TransferTests()
    {
        // xUnit builds a new instance per test, so every test runs under tr-TR. The amounts such
        // as "1.250,50" and the upper-casing of "abi" to "ABİ" are asserted with Turkish number
        // and casing rules.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("tr-TR");
    }

    static string Ana(string no, string pol, string tutar, string kart = "")
    {
        // Fixed-width main line: the policy field is 15 wide and holds the policy and endorsement
        // numbers. For example, "41234567 1" is read as PoliceNo "41234567" and ZeyilNo "1".
        return no.PadRight(8) + "05.11.2026  " + kart.PadRight(20) + "  " + pol.PadRight(15) + "   " + "K-101".PadRight(10) + "8523-0001".PadRight(10) + tutar;
    }

    static string Devam(string kart, string ad)
    {
        // Continuation line: 20 spaces, the card in a 20-wide field, 20 more spaces, then the
        // insured name.
        return new string(' ', 20) + kart.PadRight(20) + new string(' ', 20) + ad;
    }

    static tAnadolu Anadolu(string adres, params string[] satirlar)
    {
        string dosya = Path.GetTempFileName();
        // Written in the Turkish code page so that names with Ş, İ, Ğ and Ö reach the parser in
        // that encoding.
        File.WriteAllLines(dosya, satirlar, Encoding.GetEncoding("ISO-8859-9"));
        // SirketSifre comes back as SirketID, which the first test asserts as 7.
        return new tAnadolu { Dosya = dosya, epPolice = adres, perKullanici = "k", perSifre = "s", SirketSifre = 7 };
    }

    static List<List<TahsilatHavuzuSurregate>> Bekle(PoliceService.PoliceService servis, int parti)
    {
        // Polls for up to 200 × 100 ms = 20 s, because the tests do not assume the upload has
        // finished when tahsilattransfer returns. It copies the list under the lock the service
        // takes, so later batches cannot change what the caller checks.
        for (int i = 0; i < 200 && servis.TahsilatPartileri.Count < parti; i++)
            Thread.Sleep(100);
        lock (servis.TahsilatPartileri)
            return servis.TahsilatPartileri.ToList();
    }

    [Fact]
    public void Tahsilattransfer_ReadsTheReportAndUploadsTheRecords()
    {
        var servis = new PoliceService.PoliceService();
        string adres = "http://127.0.0.1:8751/PoliceService";
        ServiceHost host = PoliceService.PoliceService.Baslat(servis, adres);
        try
        {
            var anadolu = Anadolu(adres,
                Ana("10000001", "41234567 1", "1.250,50"), Devam("FILE0000000001", "AYŞE YILMAZ"),
                Ana("10000002", "41234568 0", "980,00"), Devam("FILE0000000002", "MEHMET ALİ ÖZTÜRK"),
                Ana("10000003", "41234569 2", "3.400,75"), Devam("FILE0000000003", "ŞÜKRÜ İHSAN ÇAĞLAR GÜNEŞ"));

            var kayitlar = anadolu.tahsilattransfer();

            Assert.Equal("3 Dosyadan Okunan 3 Tranfer Edilen", anadolu.log);
            Assert.Equal(new[] { "10000001", "10000002", "10000003" }, kayitlar.Select(k => k.IslemNo));
            var ilk = kayitlar[0];
            Assert.Equal(new DateTime(2026, 11, 5), ilk.IslemTarihi);
            Assert.Equal(new[] { "41234567", "1", "K-101", "8523-0001", "FILE0000000001" }, new[] { ilk.PoliceNo, ilk.ZeyilNo, ilk.UrunKodu, ilk.AcenteNo, ilk.KartNo });
            Assert.Equal(1250.50m, ilk.Tutar);
            Assert.Equal(new[] { "AYŞE", "YILMAZ", "AYŞE YILMAZ" }, new[] { ilk.SigortaliAdi, ilk.SigortaliSoyadi, ilk.KartSahibi });
            // A three-word name joins the first two words without a space into the first name. A
            // four-word name stays whole in SigortaliAdi with a null surname.
            Assert.Equal(new[] { "MEHMETALİ", "ÖZTÜRK" }, new[] { kayitlar[1].SigortaliAdi, kayitlar[1].SigortaliSoyadi });
            Assert.Equal("ŞÜKRÜ İHSAN ÇAĞLAR GÜNEŞ", kayitlar[2].SigortaliAdi);
            Assert.Null(kayitlar[2].SigortaliSoyadi);
            Assert.Equal(new object[] { 7, "8523", "ANADOLU SİGORTA", 19 }, new object[] { ilk.SirketID, ilk.SirketKodu, ilk.SirketAdi, ilk.BransNo });

            var alinan = Bekle(servis, 1).SelectMany(p => p).OrderBy(k => k.IslemNo).ToList();
            Assert.Equal(new[] { "10000001", "10000002", "10000003" }, alinan.Select(k => k.IslemNo));
            // SigortaliUnvani keeps the full name with its spaces, however the name was split.
            Assert.Equal(new[] { "AYŞE YILMAZ", "MEHMET ALİ ÖZTÜRK", "ŞÜKRÜ İHSAN ÇAĞLAR GÜNEŞ" }, alinan.Select(k => k.SigortaliUnvani));
            Assert.Equal(3400.75m, alinan[2].Tutar);
        }
        finally
        {
            host.Close();
        }
    }

    [Theory]
    [InlineData("header and total")]
    [InlineData("no endorsement")]
    [InlineData("single-word name")]
    [InlineData("card without FILE")]
    [InlineData("card on two lines")]
    public void Tahsilattransfer_LeavesOutWhatTheRulesSkip(string durum)
    {
        // Each case appends lines that must yield no record, so only the first record may come
        // back: a header and totals, a policy without an endorsement, a one-word name, a card not
        // of the FILE form, or a card line with no main line.
        string[] ek =
            durum == "card on two lines" ? new[] { Devam("FILE0000000001", "") } :
            durum == "header and total" ? new[] { Devam("KART NO", "POLiÇE NO"), Devam("", "GENEL TOPLAM 1.250,50"), Devam("", "TAHSİLAT SAYISI 1") } :
            durum == "no endorsement" ? new[] { Ana("20000002", "41234599", "10,00", "FILE0000000009"), Devam("", "ALİ VELİ") } :
            durum == "single-word name" ? new[] { Ana("20000002", "41234599 0", "10,00"), Devam("FILE0000000009", "DOĞAN") } :
            new[] { Ana("20000002", "41234599 0", "10,00"), Devam("4543000000009999", "ALİ VELİ") };
        // Port 1 makes the upload fail, yet the returned list must still hold the parsed record.
        var anadolu = Anadolu("http://127.0.0.1:1/PoliceService",
            new[] { Ana("10000001", "41234567 1", "1.250,50"), Devam("FILE0000000001", "AYŞE YILMAZ") }.Concat(ek).ToArray());

        var kayit = Assert.Single(anadolu.tahsilattransfer());

        Assert.Equal("10000001 AYŞE YILMAZ", kayit.IslemNo + " " + kayit.SigortaliUnvani);
    }

    [Theory]
    [InlineData(250, new[] { 100, 100, 50 })]
    [InlineData(200, new[] { 100, 100 })]
    public void Tahsilattransfer_UploadsInBatchesOfAHundred(int adet, int[] partiler)
    {
        var servis = new PoliceService.PoliceService();
        string adres = "http://127.0.0.1:8752/PoliceService";
        ServiceHost host = PoliceService.PoliceService.Baslat(servis, adres);
        try
        {
            var satirlar = new List<string>();
            for (int i = 0; i < adet; i++)
            {
                satirlar.Add(Ana((10000000 + i).ToString(), "41234567 1", "10,00"));
                satirlar.Add(Devam("FILE0000000001", "AYŞE YILMAZ"));
            }

            Anadolu(adres, satirlar.ToArray()).tahsilattransfer();

            var alinan = Bekle(servis, partiler.Length);
            // Sorted because batches may arrive in any order. 250 records give 100, 100 and 50;
            // 200 give exactly two batches and no empty third.
            Assert.Equal(partiler, alinan.Select(p => p.Count).OrderByDescending(n => n));
            // With the batch sizes summing to adet, this shows that every record was sent once.
            Assert.Equal(adet, alinan.SelectMany(p => p).Select(k => k.IslemNo).Distinct().Count());
        }
        finally
        {
            host.Close();
        }
    }

    [Fact]
    public void Tahsilattransfer_WhenTheUploadFails_ReportsItInTheLog()
    {
        var anadolu = Anadolu("http://127.0.0.1:1/PoliceService", Ana("10000001", "41234567 1", "10,00"), Devam("FILE0000000001", "AYŞE YILMAZ"));

        anadolu.tahsilattransfer();

        // The failure is logged only after tahsilattransfer returns, so the test waits up to 10 s
        // for it.
        for (int i = 0; i < 100 && !anadolu.log.StartsWith(Durum.Log(5)); i++)
            Thread.Sleep(100);
        Assert.StartsWith(Durum.Log(5), anadolu.log);
    }

    [Fact]
    public void PolicekontrolEt_WhenTheQueryCannotRun_LogsAndAdvancesTheBar()
    {
        // With no settings the query cannot run. The method must log, advance the bar to 1 and
        // return its own havuz.
        var anadolu = new tAnadolu();

        var havuz = anadolu.policekontrolEt();

        Assert.Equal(Durum.Log(5), anadolu.log);
        Assert.Equal(1, anadolu.barDurum.Durum);
        Assert.Same(anadolu.havuz, havuz);
    }

    [Fact]
    public void PoliceGuncelle_WhenAPortalStepFails_ReturnsTheListUntouched()
    {
        var police = new PoliceSurrogate { PoliceNo = "41234567", ZeyilNo = "1", tescilKod = "A", tescilNo = "B" };
        var policeler = new List<PoliceSurrogate> { police };

        var anadolu = new tAnadolu();
        var sonuc = anadolu.PoliceGuncelle(policeler, false);

        Assert.StartsWith(Durum.Log(5), anadolu.log);
        Assert.Same(policeler, sonuc);
        Assert.Same(police, Assert.Single(sonuc));
        Assert.Equal(new[] { "41234567", "1", "A", "B" }, new[] { police.PoliceNo, police.ZeyilNo, police.tescilKod, police.tescilNo });
    }

    [Fact]
    public void Plaka_WithoutTheHiddenStrings_UpperCasesInTheCurrentCulture()
    {
        Assert.Equal("34 ABİ 12", new tSompoJapan().Plaka("34 abi 12"));
    }

    [Fact]
    public void CopyStreamFile_OverALongerFile_LeavesExactlyTheStreamBytes()
    {
        string dosya = Path.GetTempFileName();
        // The target file is longer than the stream, so the copy must truncate it rather than
        // overwrite it in place.
        File.WriteAllBytes(dosya, new byte[100]);

        new tNippon().CopyStreamFile(new MemoryStream(new byte[] { 1, 2, 3 }), dosya);

        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(dosya));
    }
}
