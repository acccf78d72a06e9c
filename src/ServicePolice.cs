// The policy service's client, in the form a service reference generates it, with only the
// members the company classes call.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading.Tasks;

namespace TransferLibrary.ServicePolice
{
    /// <summary>
    /// The Name strings, not the class names, are what go over the wire. They must match the
    /// service's contract names letter for letter, including the "Surregate" spelling, or the two
    /// ends disagree on the payload.
    /// </summary>
    [DataContract(Name = "PoliceSurrogate")]
    public class PoliceSurrogate
    {
        [DataMember] public string PoliceNo { get; set; }
        [DataMember] public string ZeyilNo { get; set; }
        [DataMember] public string tescilKod { get; set; }
        [DataMember] public string tescilNo { get; set; }
    }

    /// <summary>
    /// With no members, each list item is sent as an empty element.
    /// </summary>
    [DataContract(Name = "HasarSurregate")]
    public class HasarSurregate
    {
    }

    /// <summary>
    /// Members without an explicit Order are written in alphabetical order of name. Reordering the
    /// properties here does not change the payload.
    /// </summary>
    [DataContract(Name = "TahsilatHavuzuSurregate")]
    public class TahsilatHavuzuSurregate
    {
        [DataMember] public string IslemNo { get; set; }
        [DataMember] public DateTime IslemTarihi { get; set; }
        [DataMember] public DateTime TanzimTarihi { get; set; }
        [DataMember] public DateTime VadeTarihi { get; set; }
        [DataMember] public string UrunKodu { get; set; }
        [DataMember] public string AcenteNo { get; set; }
        [DataMember] public string PoliceNo { get; set; }
        [DataMember] public string ZeyilNo { get; set; }
        [DataMember] public string YenilemeNo { get; set; }
        [DataMember] public decimal Tutar { get; set; }
        [DataMember] public decimal BrutPrim { get; set; }
        [DataMember] public string KartNo { get; set; }
        [DataMember] public string KartSahibi { get; set; }
        [DataMember] public string KartSK { get; set; }
        [DataMember] public string KartGV { get; set; }
        [DataMember] public bool SanalPos { get; set; }
        [DataMember] public int AcenteID { get; set; }
        [DataMember] public string SirketKodu { get; set; }
        [DataMember] public string SirketAdi { get; set; }
        [DataMember] public int SirketID { get; set; }
        [DataMember] public int IslemTipi { get; set; }
        [DataMember] public int BransNo { get; set; }
        [DataMember] public int PoliceID { get; set; }
        [DataMember] public int PerID { get; set; }
        [DataMember] public int MusID { get; set; }
        [DataMember] public int CariID { get; set; }
        [DataMember] public string SigortaliUnvani { get; set; }
        [DataMember] public string SigortaliAdi { get; set; }
        [DataMember] public string SigortaliSoyadi { get; set; }
        [DataMember] public bool isAktif { get; set; }
    }

    /// <summary>
    /// The contract attribute of the endpoint element in the application config must name this
    /// ConfigurationName, because the client's endpoint is looked up under it.
    /// </summary>
    [ServiceContract(ConfigurationName = "ServicePolice.IPoliceService")]
    public interface IPoliceService
    {
        [OperationContract]
        int HasarEkle(string kullanici, string sifre, List<HasarSurregate> hasarlar);

        [OperationContract]
        int TahsilatHavuzuKaydet(string kullanici, string sifre, List<TahsilatHavuzuSurregate> tahsilatlar, bool esitle);
    }

    /// <summary>
    /// Both completion types share this base because both operations return a single int.
    /// </summary>
    public class SonucCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        public SonucCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public int Result
        {
            get
            {
                // Reading Result after a failed call throws TargetInvocationException wrapping
                // Error. After a cancelled call it throws InvalidOperationException. It does not
                // return a value in either case.
                base.RaiseExceptionIfNecessary();
                // results holds one boxed value, the operation's return value. The unboxing cast
                // succeeds only if it is exactly an int.
                return ((int)(this.results[0]));
            }
        }
    }

    public class HasarEkleCompletedEventArgs : SonucCompletedEventArgs
    {
        public HasarEkleCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState) { }
    }

    public class TahsilatHavuzuKaydetCompletedEventArgs : SonucCompletedEventArgs
    {
        public TahsilatHavuzuKaydetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(results, exception, cancelled, userState) { }
    }

    public class PoliceServiceClient : ClientBase<IPoliceService>, IPoliceService
    {
        public event EventHandler<HasarEkleCompletedEventArgs> HasarEkleCompleted;
        public event EventHandler<TahsilatHavuzuKaydetCompletedEventArgs> TahsilatHavuzuKaydetCompleted;

        /// <summary>
        /// endpointConfigurationName must name an endpoint in the application config. remoteAddress
        /// then replaces that endpoint's address.
        /// </summary>
        public PoliceServiceClient(string endpointConfigurationName, string remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public int HasarEkle(string kullanici, string sifre, List<HasarSurregate> hasarlar)
        {
            return base.Channel.HasarEkle(kullanici, sifre, hasarlar);
        }

        public int TahsilatHavuzuKaydet(string kullanici, string sifre, List<TahsilatHavuzuSurregate> tahsilatlar, bool esitle)
        {
            return base.Channel.TahsilatHavuzuKaydet(kullanici, sifre, tahsilatlar, esitle);
        }

        /// <summary>
        /// This returns at once. The outcome arrives only through HasarEkleCompleted, and it is
        /// dropped if no handler is attached.
        /// </summary>
        public void HasarEkleAsync(string kullanici, string sifre, List<HasarSurregate> hasarlar)
        {
            Cagir(() => HasarEkle(kullanici, sifre, hasarlar),
                e => HasarEkleCompleted?.Invoke(this, new HasarEkleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState)));
        }

        /// <summary>
        /// This returns at once. The outcome arrives only through TahsilatHavuzuKaydetCompleted,
        /// and it is dropped if no handler is attached.
        /// </summary>
        public void TahsilatHavuzuKaydetAsync(string kullanici, string sifre, List<TahsilatHavuzuSurregate> tahsilatlar, bool esitle)
        {
            Cagir(() => TahsilatHavuzuKaydet(kullanici, sifre, tahsilatlar, esitle),
                e => TahsilatHavuzuKaydetCompleted?.Invoke(this, new TahsilatHavuzuKaydetCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState)));
        }

        /// <summary>
        /// Wraps a synchronous call in the begin/end shape that ClientBase.InvokeAsync expects, so
        /// the Completed events are raised through ClientBase's async operation handling.
        /// </summary>
        private void Cagir(Func<int> islem, Action<InvokeAsyncCompletedEventArgs> bitince)
        {
            // The end delegate's GetAwaiter().GetResult() rethrows the call's own exception rather
            // than an AggregateException. That way e.Error holds the service or communication
            // fault itself.
            base.InvokeAsync((inValues, callback, state) =>
                {
                    // The state is passed into the task so that its AsyncState is the value
                    // InvokeAsync handed in, as an IAsyncResult must report.
                    var gorev = Task.Factory.StartNew(s => islem(), state);
                    // The continuation runs whether the task succeeded or faulted. The callback
                    // therefore always fires, and the end delegate then sees any fault.
                    gorev.ContinueWith(g => callback(g));
                    return gorev;
                }, null,
                result => new object[] { ((Task<int>)result).GetAwaiter().GetResult() },
                durum => bitince((InvokeAsyncCompletedEventArgs)durum), null);
        }
    }
}
