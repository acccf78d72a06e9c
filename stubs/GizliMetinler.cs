// Stand-in: the product hides its own strings (portal addresses, form fields, headers)
// behind bl.bdi(...) and Ek.çs(...). Those strings are not part of this source and are not
// decoded here. Each accessor throws an exception that names the entry asked for, and each
// constant holds only its own name.
using System;

namespace TransferLibrary
{
    public static class bl
    {
        public static string bdi(int kod)
        {
            throw new NotSupportedException("Gizli metin bl.bdi(" + kod + ") bu kaynağın parçası değil.");
        }
    }

    public static class Ek
    {
        public static string çs(string ad)
        {
            throw new NotSupportedException("Gizli metin Ek.çs(" + ad + ") bu kaynağın parçası değil.");
        }
    }

    public static class Bilgi
    {
        public const string Cam_28 = "Cam_28";
        public const string Cam_4 = "Cam_4";
        public const string Demircelik_RaporlarExtra_2 = "Demircelik_RaporlarExtra_2";
        public const string Demircelik_RaporlarExtra_4 = "Demircelik_RaporlarExtra_4";
        public const string Demircelik_RaporlarExtra_6 = "Demircelik_RaporlarExtra_6";
        public const string Komurculuk_Hurda_1 = "Komurculuk_Hurda_1";
        public const string Komurculuk_Personel_1 = "Komurculuk_Personel_1";
        public const string Komurculuk_Personel_10 = "Komurculuk_Personel_10";
        public const string Komurculuk_Personel_11 = "Komurculuk_Personel_11";
        public const string Komurculuk_Personel_12 = "Komurculuk_Personel_12";
        public const string Komurculuk_Personel_13 = "Komurculuk_Personel_13";
        public const string Komurculuk_Personel_2 = "Komurculuk_Personel_2";
        public const string Komurculuk_Personel_3 = "Komurculuk_Personel_3";
        public const string Komurculuk_Personel_4 = "Komurculuk_Personel_4";
        public const string Komurculuk_Personel_5 = "Komurculuk_Personel_5";
        public const string Komurculuk_Personel_6 = "Komurculuk_Personel_6";
        public const string Komurculuk_Personel_7 = "Komurculuk_Personel_7";
        public const string Komurculuk_Personel_8 = "Komurculuk_Personel_8";
        public const string Komurculuk_Personel_9 = "Komurculuk_Personel_9";
        public const string Komurculuk_Taleple_1 = "Komurculuk_Taleple_1";
        public const string Komurculuk_Taleple_9 = "Komurculuk_Taleple_9";
        public const string Kuruyemis_Cesitleri_19 = "Kuruyemis_Cesitleri_19";
        public const string Mermer_Maliyet_3 = "Mermer_Maliyet_3";
        public const string Metaller_Altin_11 = "Metaller_Altin_11";
        public const string Metaller_Altin_19 = "Metaller_Altin_19";
        public const string TahilVeBaklagiller_63 = "TahilVeBaklagiller_63";
    }

    public static class Providers
    {
        public const string DemirCelik_Urunler_12 = "DemirCelik_Urunler_12";
        public const string DemirCelik_Urunler_16 = "DemirCelik_Urunler_16";
        public const string DemirCelik_Urunler_19 = "DemirCelik_Urunler_19";
        public const string Elektrik_11 = "Elektrik_11";
        public const string Elektrik_19 = "Elektrik_19";
        public const string Elektrik_3 = "Elektrik_3";
        public const string Elektrik_7 = "Elektrik_7";
        public const string HUB_45 = "HUB_45";
        public const string HUB_55 = "HUB_55";
        public const string Komurculuk_Ekstra_5 = "Komurculuk_Ekstra_5";
        public const string Komurculuk_Hurda_2 = "Komurculuk_Hurda_2";
        public const string Komurculuk_Maliyet_12 = "Komurculuk_Maliyet_12";
        public const string Komurculuk_Maliyet_5 = "Komurculuk_Maliyet_5";
        public const string Komurculuk_Serbest_44 = "Komurculuk_Serbest_44";
        public const string Kuruyemis_Ekstra = "Kuruyemis_Ekstra";
        public const string Kuruyemis_Ekstra_3 = "Kuruyemis_Ekstra_3";
        public const string Kuruyemis_Kalite = "Kuruyemis_Kalite";
        public const string Kuruyemis_Lezzetli_3 = "Kuruyemis_Lezzetli_3";
        public const string Kuruyemis_Lezzetli_5 = "Kuruyemis_Lezzetli_5";
        public const string Kuruyemis_Mahalli = "Kuruyemis_Mahalli";
        public const string Kuruyemis_Paketleme = "Kuruyemis_Paketleme";
        public const string Kuruyemis_Receteler_11 = "Kuruyemis_Receteler_11";
        public const string Kuruyemis_Receteler_17 = "Kuruyemis_Receteler_17";
        public const string Kuruyemis_Receteler_19 = "Kuruyemis_Receteler_19";
        public const string Kuruyemis_Receteler_26 = "Kuruyemis_Receteler_26";
        public const string Kuruyemis_Receteler_29 = "Kuruyemis_Receteler_29";
        public const string Kuruyemis_Receteler_6 = "Kuruyemis_Receteler_6";
        public const string Kuyumculuk_Ekstra_13 = "Kuyumculuk_Ekstra_13";
        public const string Kuyumculuk_gostergeler = "Kuyumculuk_gostergeler";
        public const string Mermer_Maliyet_17 = "Mermer_Maliyet_17";
        public const string Mermer_Maliyet_20 = "Mermer_Maliyet_20";
        public const string Mermer_Maliyet_41 = "Mermer_Maliyet_41";
        public const string Mermer_Maliyet_50 = "Mermer_Maliyet_50";
    }
}
