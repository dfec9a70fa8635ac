using System.Collections.Generic;

namespace Common
{
    // class serializer
    public static partial class ClassSerializer
    {
        #region BillingData
        /// <summary>
        /// Each region holds eight delegate slots for one type: dictionary, JSON and byte
        /// conversion in both directions, plus encode and decode. None has an initializer in this
        /// file, so each stays null until something assigns it. Field names go against their types
        /// here: this "_fromdictionary" field holds a ToDictionaryFunc. Match fields by their
        /// declared type, not by the name prefix.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.BillingData> _fromdictionarybillingd;

        /// <summary>
        /// The "_tdictionary" prefix holds the DictionaryToFunc, the reverse direction of the field
        /// above.
        /// </summary>
        private static DictionaryToFunc<DataClass.BillingData> _tdictionarybillingda;

        /// <summary>
        /// The "_fromjson" fields are typed ToJsonFunc and the "_tojson" fields JsonToFunc. Keep
        /// this pairing in mind when wiring or reading these slots.
        /// </summary>
        private static ToJsonFunc<DataClass.BillingData> _fromjsonbillingdat;

        private static JsonToFunc<DataClass.BillingData> _tojsonbillingdat;

        /// <summary>
        /// The "_frombyte" fields are typed ToByteFunc and the "_tobyte" fields ByteToFunc, the
        /// same reversal as the JSON pair.
        /// </summary>
        private static ToByteFunc<DataClass.BillingData> _frombytebillingda;

        private static ByteToFunc<DataClass.BillingData> _tobytebillingdat;

        private static EncodeFunc<DataClass.BillingData> _encodebillingdat;

        private static DecodeFunc<DataClass.BillingData> _decodebillingdat;

        #endregion BillingData

        #region BuildConfigData
        /// <summary>
        /// Truncated names are unique only by position in the file. When adding a type, check that
        /// the new field names do not collide with existing ones.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.BuildConfigData> _fromdictionarybuildc;

        private static DictionaryToFunc<DataClass.BuildConfigData> _tdictionarybuildca;

        private static ToJsonFunc<DataClass.BuildConfigData> _fromjsonbuildconfi;

        private static JsonToFunc<DataClass.BuildConfigData> _tojsonbuildconfig;

        private static ToByteFunc<DataClass.BuildConfigData> _frombytebuildcon;

        private static ByteToFunc<DataClass.BuildConfigData> _tobytebuildconfi;

        private static EncodeFunc<DataClass.BuildConfigData> _encodebuildconfig;

        private static DecodeFunc<DataClass.BuildConfigData> _decodebuildconfi;

        #endregion BuildConfigData

        #region ColorData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.ColorData> _fromdictionarycolorda;

        private static DictionaryToFunc<DataClass.ColorData> _tdictionarycolordat;

        private static ToJsonFunc<DataClass.ColorData> _fromjsoncolordata;

        private static JsonToFunc<DataClass.ColorData> _tojsoncolordata;

        private static ToByteFunc<DataClass.ColorData> _frombytecolordat;

        private static ByteToFunc<DataClass.ColorData> _tobytecolordata;

        private static EncodeFunc<DataClass.ColorData> _encodecolordata;

        private static DecodeFunc<DataClass.ColorData> _decodecolordata;

        #endregion ColorData

        #region CommonConfigData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.CommonConfigData> _fromdictionarycommonco;

        private static DictionaryToFunc<DataClass.CommonConfigData> _tdictionarycommoncon;

        private static ToJsonFunc<DataClass.CommonConfigData> _fromjsoncommoncon;

        private static JsonToFunc<DataClass.CommonConfigData> _tojsoncommonconfi;

        private static ToByteFunc<DataClass.CommonConfigData> _frombytecommonco;

        private static ByteToFunc<DataClass.CommonConfigData> _tobytecommoncon;

        private static EncodeFunc<DataClass.CommonConfigData> _encodecommoncon;

        private static DecodeFunc<DataClass.CommonConfigData> _decodecommoncon;

        #endregion CommonConfigData

        #region SceneData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.SceneData> _fromdictionaryscenedat;

        private static DictionaryToFunc<DataClass.SceneData> _tdictionaryscenedata;

        private static ToJsonFunc<DataClass.SceneData> _fromjsonscenedata;

        private static JsonToFunc<DataClass.SceneData> _tojsonscenedata;

        private static ToByteFunc<DataClass.SceneData> _frombytescenedata;

        private static ByteToFunc<DataClass.SceneData> _tobytescenedata;

        private static EncodeFunc<DataClass.SceneData> _encodescenedata;

        private static DecodeFunc<DataClass.SceneData> _decodescenedata;

        #endregion SceneData

        #region ShopData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.ShopData> _fromdictionaryshopdata;

        private static DictionaryToFunc<DataClass.ShopData> _tdictionaryshopdata;

        private static ToJsonFunc<DataClass.ShopData> _fromjsonshopdata;

        private static JsonToFunc<DataClass.ShopData> _tojsonshopdata;

        private static ToByteFunc<DataClass.ShopData> _frombyteshopdata;

        private static ByteToFunc<DataClass.ShopData> _tobyteshopdata;

        private static EncodeFunc<DataClass.ShopData> _encodeshopdata;

        private static DecodeFunc<DataClass.ShopData> _decodeshopdata;

        #endregion ShopData

        #region PriceData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.PriceData> _fromdictionarypricedat;

        private static DictionaryToFunc<DataClass.PriceData> _tdictionarypricedata;

        private static ToJsonFunc<DataClass.PriceData> _fromjsonpricedata;

        private static JsonToFunc<DataClass.PriceData> _tojsonpricedata;

        private static ToByteFunc<DataClass.PriceData> _frombytepricedata;

        private static ByteToFunc<DataClass.PriceData> _tobytepricedata;

        private static EncodeFunc<DataClass.PriceData> _encodepricedata;

        private static DecodeFunc<DataClass.PriceData> _decodepricedata;

        #endregion PriceData

        #region PriceDatas
        /// <summary>
        /// The trailing 1 keeps this name apart from the PriceData field "_fromdictionarypricedat".
        /// The two differ only by that digit, so they are easy to confuse.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.PriceDatas> _fromdictionarypricedat1;

        private static DictionaryToFunc<DataClass.PriceDatas> _tdictionarypricedatas;

        private static ToJsonFunc<DataClass.PriceDatas> _fromjsonpricedatas;

        private static JsonToFunc<DataClass.PriceDatas> _tojsonpricedatas;

        private static ToByteFunc<DataClass.PriceDatas> _frombytepricedatas;

        private static ByteToFunc<DataClass.PriceDatas> _tobytepricedatas;

        private static EncodeFunc<DataClass.PriceDatas> _encodepricedatas;

        private static DecodeFunc<DataClass.PriceDatas> _decodepricedatas;

        #endregion PriceDatas

        #region SoundData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.SoundData> _fromdictionarysounddat;

        private static DictionaryToFunc<DataClass.SoundData> _tdictionarysounddata;

        private static ToJsonFunc<DataClass.SoundData> _fromjsonsounddata;

        private static JsonToFunc<DataClass.SoundData> _tojsonsounddata;

        private static ToByteFunc<DataClass.SoundData> _frombytesounddata;

        private static ByteToFunc<DataClass.SoundData> _tobytesounddata;

        private static EncodeFunc<DataClass.SoundData> _encodesounddata;

        private static DecodeFunc<DataClass.SoundData> _decodesounddata;

        #endregion SoundData

        #region TextData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TextData> _fromdictionarytextdat;

        private static DictionaryToFunc<DataClass.TextData> _tdictionarytextdata;

        private static ToJsonFunc<DataClass.TextData> _fromjsontextdata;

        private static JsonToFunc<DataClass.TextData> _tojsontextdata;

        private static ToByteFunc<DataClass.TextData> _frombytetextdata;

        private static ByteToFunc<DataClass.TextData> _tobytetextdata;

        private static EncodeFunc<DataClass.TextData> _encodetextdata;

        private static DecodeFunc<DataClass.TextData> _decodetextdata;

        #endregion TextData

        #region CrashReportRequest
        private static ToDictionaryFunc<Dictionary<string, object>, CrashReportRequest> _fromdictionarycrashr;

        private static DictionaryToFunc<CrashReportRequest> _tdictionarycrashre;

        private static ToJsonFunc<CrashReportRequest> _fromjsoncrashrepor;

        private static JsonToFunc<CrashReportRequest> _tojsoncrashreport;

        private static ToByteFunc<CrashReportRequest> _frombytecrashrep;

        private static ByteToFunc<CrashReportRequest> _tobytecrashrepor;

        private static EncodeFunc<CrashReportRequest> _encodecrashreport;

        private static DecodeFunc<CrashReportRequest> _decodecrashrepor;

        #endregion CrashReportRequest

        #region CrashReportResponse
        /// <summary>
        /// CrashReportResponse reuses the CrashReportRequest names with a trailing 1. Each of its
        /// eight fields differs from its request counterpart by that suffix alone.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, CrashReportResponse> _fromdictionarycrashr1;

        private static DictionaryToFunc<CrashReportResponse> _tdictionarycrashre1;

        private static ToJsonFunc<CrashReportResponse> _fromjsoncrashrepor1;

        private static JsonToFunc<CrashReportResponse> _tojsoncrashreport1;

        private static ToByteFunc<CrashReportResponse> _frombytecrashrep1;

        private static ByteToFunc<CrashReportResponse> _tobytecrashrepor1;

        private static EncodeFunc<CrashReportResponse> _encodecrashreport1;

        private static DecodeFunc<CrashReportResponse> _decodecrashrepor1;

        #endregion CrashReportResponse

        #region PaymentRequest
        private static ToDictionaryFunc<Dictionary<string, object>, PaymentRequest> _fromdictionarypaymentr;

        private static DictionaryToFunc<PaymentRequest> _tdictionarypaymentre;

        private static ToJsonFunc<PaymentRequest> _fromjsonpaymentreques;

        private static JsonToFunc<PaymentRequest> _tojsonpaymentrequest;

        private static ToByteFunc<PaymentRequest> _frombytepaymentreq;

        private static ByteToFunc<PaymentRequest> _tobytepaymentreques;

        private static EncodeFunc<PaymentRequest> _encodepaymentrequest;

        private static DecodeFunc<PaymentRequest> _decodepaymentreques;

        #endregion PaymentRequest

        #region PaymentResponse
        private static ToDictionaryFunc<Dictionary<string, object>, PaymentResponse> _fromdictionarypaymentr1;

        private static DictionaryToFunc<PaymentResponse> _tdictionarypaymentre1;

        private static ToJsonFunc<PaymentResponse> _fromjsonpaymentrespon;

        private static JsonToFunc<PaymentResponse> _tojsonpaymentresponse;

        private static ToByteFunc<PaymentResponse> _frombytepaymentres;

        private static ByteToFunc<PaymentResponse> _tobytepaymentrespon;

        private static EncodeFunc<PaymentResponse> _encodepaymentresponse;

        private static DecodeFunc<PaymentResponse> _decodepaymentrespon;

        #endregion PaymentResponse

        #region PaymentCompleteRequest
        private static ToDictionaryFunc<Dictionary<string, object>, PaymentCompleteRequest> _fromdictionarypaymentc;

        private static DictionaryToFunc<PaymentCompleteRequest> _tdictionarypaymentco;

        private static ToJsonFunc<PaymentCompleteRequest> _fromjsonpaymentcompl;

        private static JsonToFunc<PaymentCompleteRequest> _tojsonpaymentcomplet;

        private static ToByteFunc<PaymentCompleteRequest> _frombytepaymentcom;

        private static ByteToFunc<PaymentCompleteRequest> _tobytepaymentcompl;

        private static EncodeFunc<PaymentCompleteRequest> _encodepaymentcomplete;

        private static DecodeFunc<PaymentCompleteRequest> _decodepaymentcompl;

        #endregion PaymentCompleteRequest

        #region PaymentCompleteResponse
        private static ToDictionaryFunc<Dictionary<string, object>, PaymentCompleteResponse> _fromdictionarypaymentc1;

        private static DictionaryToFunc<PaymentCompleteResponse> _tdictionarypaymentco1;

        private static ToJsonFunc<PaymentCompleteResponse> _fromjsonpaymentcomp;

        private static JsonToFunc<PaymentCompleteResponse> _tojsonpaymentcompl;

        private static ToByteFunc<PaymentCompleteResponse> _frombytepaymentco;

        private static ByteToFunc<PaymentCompleteResponse> _tobytepaymentcomp;

        private static EncodeFunc<PaymentCompleteResponse> _encodepaymentcompl;

        private static DecodeFunc<PaymentCompleteResponse> _decodepaymentcomp;

        #endregion PaymentCompleteResponse

        #region PaymentAlreadyHasRequest
        /// <summary>
        /// In this group the numeric suffixes do not line up across the eight fields. Some end in 1
        /// or 2 and some have none, so look up each field by its type, never by its suffix.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, PaymentAlreadyHasRequest> _fromdictionarypaymenta;

        private static DictionaryToFunc<PaymentAlreadyHasRequest> _tdictionarypaymenta1;

        private static ToJsonFunc<PaymentAlreadyHasRequest> _fromjsonpaymentalr;

        private static JsonToFunc<PaymentAlreadyHasRequest> _tojsonpaymentalrea;

        private static ToByteFunc<PaymentAlreadyHasRequest> _frombytepaymentalre;

        private static ByteToFunc<PaymentAlreadyHasRequest> _tobytepaymentalrea;

        private static EncodeFunc<PaymentAlreadyHasRequest> _encodepaymentalreadyh;

        private static DecodeFunc<PaymentAlreadyHasRequest> _decodepaymentalrea;

        #endregion PaymentAlreadyHasRequest

        #region PaymentAlreadyHasResponse
        private static ToDictionaryFunc<Dictionary<string, object>, PaymentAlreadyHasResponse> _fromdictionarypaymenta1;

        private static DictionaryToFunc<PaymentAlreadyHasResponse> _tdictionarypaymenta2;

        private static ToJsonFunc<PaymentAlreadyHasResponse> _fromjsonpaymentalr1;

        private static JsonToFunc<PaymentAlreadyHasResponse> _tojsonpaymentalre;

        private static ToByteFunc<PaymentAlreadyHasResponse> _frombytepaymental;

        private static ByteToFunc<PaymentAlreadyHasResponse> _tobytepaymentalr;

        private static EncodeFunc<PaymentAlreadyHasResponse> _encodepaymentalready;

        /// <summary>
        /// This is the only field in the PaymentAlreadyHasResponse group with a suffix, because
        /// "_decodepaymentalr" without it would be a different length from the request's
        /// "_decodepaymentalrea". Rely on the declared type.
        /// </summary>
        private static DecodeFunc<PaymentAlreadyHasResponse> _decodepaymentalr1;

        #endregion PaymentAlreadyHasResponse

        #region ServerPolicyRequest
        private static ToDictionaryFunc<Dictionary<string, object>, ServerPolicyRequest> _fromdictionaryserverp;

        private static DictionaryToFunc<ServerPolicyRequest> _tdictionaryserverpo;

        private static ToJsonFunc<ServerPolicyRequest> _fromjsonserverpolicyre;

        private static JsonToFunc<ServerPolicyRequest> _tojsonserverpolicyrequ;

        private static ToByteFunc<ServerPolicyRequest> _frombyteserverpolic;

        private static ByteToFunc<ServerPolicyRequest> _tobyteserverpolicyre;

        private static EncodeFunc<ServerPolicyRequest> _encodeserverpolicyreque;

        private static DecodeFunc<ServerPolicyRequest> _decodeserverpolicyre;

        #endregion ServerPolicyRequest

        #region ServerPolicyResponse
        private static ToDictionaryFunc<Dictionary<string, object>, ServerPolicyResponse> _fromdictionaryserverp1;

        private static DictionaryToFunc<ServerPolicyResponse> _tdictionaryserverpo1;

        private static ToJsonFunc<ServerPolicyResponse> _fromjsonserverpolicyre1;

        private static JsonToFunc<ServerPolicyResponse> _tojsonserverpolicyresp;

        private static ToByteFunc<ServerPolicyResponse> _frombyteserverpolic1;

        private static ByteToFunc<ServerPolicyResponse> _tobyteserverpolicyre1;

        private static EncodeFunc<ServerPolicyResponse> _encodeserverpolicyrespo;

        private static DecodeFunc<ServerPolicyResponse> _decodeserverpolicyre1;

        #endregion ServerPolicyResponse

        #region AssetBundleVersionData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.AssetBundleVersionData> _fromdictionarya;

        private static DictionaryToFunc<DataClass.AssetBundleVersionData> _tdictionarya1;

        private static ToJsonFunc<DataClass.AssetBundleVersionData> _fromjsonassetbun;

        private static JsonToFunc<DataClass.AssetBundleVersionData> _tojsonassetbund;

        private static ToByteFunc<DataClass.AssetBundleVersionData> _frombyteassetbu;

        private static ByteToFunc<DataClass.AssetBundleVersionData> _tobyteassetbund;

        private static EncodeFunc<DataClass.AssetBundleVersionData> _encodeassetbundle;

        private static DecodeFunc<DataClass.AssetBundleVersionData> _decodeassetbund;

        #endregion AssetBundleVersionData

        #region Hash128Data
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.Hash128Data> _fromdictionaryhas;

        private static DictionaryToFunc<DataClass.Hash128Data> _tdictionaryhash1;

        private static ToJsonFunc<DataClass.Hash128Data> _fromjsonhash128dat;

        private static JsonToFunc<DataClass.Hash128Data> _tojsonhash128data;

        private static ToByteFunc<DataClass.Hash128Data> _frombytehash128;

        private static ByteToFunc<DataClass.Hash128Data> _tobytehash128data;

        private static EncodeFunc<DataClass.Hash128Data> _encodehash128data;

        private static DecodeFunc<DataClass.Hash128Data> _decodehash128dat;

        #endregion Hash128Data

        #region Point3
        /// <summary>
        /// Point3 and Point below are separate types. Their fields share stems and are told apart
        /// only by length and suffix, for example "_fromdictionarypoint" here against
        /// "_fromdictionarypoint1" for Point.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, Point3> _fromdictionarypoint;

        private static DictionaryToFunc<Point3> _tdictionarypoints;

        private static ToJsonFunc<Point3> _fromjsonpoint3;

        /// <summary>
        /// "_tojsonpoint" belongs to Point3, while "_tojsonpoint1" belongs to Point. The suffix
        /// does not follow declaration order within the same stem.
        /// </summary>
        private static JsonToFunc<Point3> _tojsonpoint;

        private static ToByteFunc<Point3> _frombytepoint3;

        private static ByteToFunc<Point3> _tobytepoint3;

        private static EncodeFunc<Point3> _encodepoint3;

        private static DecodeFunc<Point3> _decodepoint3;

        #endregion Point3

        #region ServerPolicy
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.ServerPolicy> _fromdictionaryserve;

        private static DictionaryToFunc<DataClass.ServerPolicy> _tdictionaryserveri;

        private static ToJsonFunc<DataClass.ServerPolicy> _fromjsonserverp;

        private static JsonToFunc<DataClass.ServerPolicy> _tojsonserverp;

        private static ToByteFunc<DataClass.ServerPolicy> _frombyteserverpo;

        private static ByteToFunc<DataClass.ServerPolicy> _tobyteserverpoli;

        private static EncodeFunc<DataClass.ServerPolicy> _encodeserverpolicy;

        private static DecodeFunc<DataClass.ServerPolicy> _decodeserverpoli;

        #endregion ServerPolicy

        #region LoginRequest
        /// <summary>
        /// Common.LoginService.LoginRequest is fully qualified because RB.LoginRequest is declared
        /// further down. Both regions carry the title LoginRequest, but their field types differ,
        /// so the delegates are not interchangeable.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, Common.LoginService.LoginRequest> _fromdictionarylo;

        private static DictionaryToFunc<Common.LoginService.LoginRequest> _tdictionarylog;

        private static ToJsonFunc<Common.LoginService.LoginRequest> _fromjsonloginrequ;

        private static JsonToFunc<Common.LoginService.LoginRequest> _tojsonloginreque;

        private static ToByteFunc<Common.LoginService.LoginRequest> _frombyteloginreq;

        private static ByteToFunc<Common.LoginService.LoginRequest> _tobyteloginreque;

        /// <summary>
        /// "_encodeloginrequest" serves the Common.LoginService type. The RB type uses
        /// "_encodeloginrequest1".
        /// </summary>
        private static EncodeFunc<Common.LoginService.LoginRequest> _encodeloginrequest;

        private static DecodeFunc<Common.LoginService.LoginRequest> _decodeloginreque;

        #endregion LoginRequest

        #region LoginResponse
        private static ToDictionaryFunc<Dictionary<string, object>, Common.LoginService.LoginResponse> _fromdictionarylo1;

        private static DictionaryToFunc<Common.LoginService.LoginResponse> _tdictionarylog1;

        private static ToJsonFunc<Common.LoginService.LoginResponse> _fromjsonloginres;

        private static JsonToFunc<Common.LoginService.LoginResponse> _tojsonloginresp;

        private static ToByteFunc<Common.LoginService.LoginResponse> _frombyteloginres;

        private static ByteToFunc<Common.LoginService.LoginResponse> _tobyteloginresp;

        private static EncodeFunc<Common.LoginService.LoginResponse> _encodeloginresponse;

        private static DecodeFunc<Common.LoginService.LoginResponse> _decodeloginresp;

        #endregion LoginResponse

        #region RegisterRequest
        /// <summary>
        /// Common.RegisterService.RegisterRequest and RB.RegisterRequest both have a region titled
        /// RegisterRequest. The namespace on the field type is the only thing that separates them.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, Common.RegisterService.RegisterRequest> _fromdictionaryre;

        private static DictionaryToFunc<Common.RegisterService.RegisterRequest> _tdictionaryreg;

        private static ToJsonFunc<Common.RegisterService.RegisterRequest> _fromjsonregisterreq;

        private static JsonToFunc<Common.RegisterService.RegisterRequest> _tojsonregisterrequ;

        private static ToByteFunc<Common.RegisterService.RegisterRequest> _frombyteregisterre;

        private static ByteToFunc<Common.RegisterService.RegisterRequest> _tobyteregisterreq;

        private static EncodeFunc<Common.RegisterService.RegisterRequest> _encoderegisterrequest;

        private static DecodeFunc<Common.RegisterService.RegisterRequest> _decoderegisterrequ;

        #endregion RegisterRequest

        #region RegisterResponse
        private static ToDictionaryFunc<Dictionary<string, object>, Common.RegisterService.RegisterResponse> _fromdictionaryre1;

        private static DictionaryToFunc<Common.RegisterService.RegisterResponse> _tdictionaryreg1;

        private static ToJsonFunc<Common.RegisterService.RegisterResponse> _fromjsonregisterres;

        private static JsonToFunc<Common.RegisterService.RegisterResponse> _tojsonregisterresp;

        private static ToByteFunc<Common.RegisterService.RegisterResponse> _frombyteregisterr;

        private static ByteToFunc<Common.RegisterService.RegisterResponse> _tobyteregisterre;

        private static EncodeFunc<Common.RegisterService.RegisterResponse> _encoderegisterresponse;

        private static DecodeFunc<Common.RegisterService.RegisterResponse> _decoderegisterresp;

        #endregion RegisterResponse

        #region Point
        private static ToDictionaryFunc<Dictionary<string, object>, Point> _fromdictionarypoint1;

        private static DictionaryToFunc<Point> _tdictionarypoint;

        private static ToJsonFunc<Point> _fromjsonpoint;

        private static JsonToFunc<Point> _tojsonpoint1;

        private static ToByteFunc<Point> _frombytepoint;

        private static ByteToFunc<Point> _tobytepoint;

        private static EncodeFunc<Point> _encodepoint;

        private static DecodeFunc<Point> _decodepoint;

        #endregion Point

        #region Packet
        private static ToDictionaryFunc<Dictionary<string, object>, Packet> _fromdictionarypacket;

        private static DictionaryToFunc<Packet> _tdictionarypacket;

        private static ToJsonFunc<Packet> _fromjsonpacket;

        private static JsonToFunc<Packet> _tojsonpacket;

        private static ToByteFunc<Packet> _frombytepacket;

        private static ByteToFunc<Packet> _tobytepacket;

        private static EncodeFunc<Packet> _encodepacket;

        private static DecodeFunc<Packet> _decodepacket;

        #endregion Packet

        #region WpFightEventBase
        /// <summary>
        /// WpFightEventBase has its own slot set, apart from WpFightEventData. Any conversion for a
        /// value typed as the base goes through these fields, not through those of a derived
        /// message type.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, WpFightEventBase> _fromdictionarywpfir;

        private static DictionaryToFunc<WpFightEventBase> _tdictionarywpfig;

        private static ToJsonFunc<WpFightEventBase> _fromjsonwpfighteve;

        private static JsonToFunc<WpFightEventBase> _tojsonwpfighteven;

        private static ToByteFunc<WpFightEventBase> _frombytewpfightev;

        private static ByteToFunc<WpFightEventBase> _tobytewpfighteve;

        private static EncodeFunc<WpFightEventBase> _encodewpfightevent;

        private static DecodeFunc<WpFightEventBase> _decodewpfighteve;

        #endregion WpFightEventBase

        #region WpLogin
        private static ToDictionaryFunc<Dictionary<string, object>, WpLogin> _fromdictionarywplo;

        private static DictionaryToFunc<WpLogin> _tdictionarywplog;

        private static ToJsonFunc<WpLogin> _fromjsonwplogin;

        private static JsonToFunc<WpLogin> _tojsonwplogin;

        /// <summary>
        /// The byte and codec fields for WpLogin share the stem "wploginc", unlike the "wplogin"
        /// stem of its dictionary and JSON fields.
        /// </summary>
        private static ToByteFunc<WpLogin> _frombytewploginc;

        private static ByteToFunc<WpLogin> _tobytewploginc;

        private static EncodeFunc<WpLogin> _encodewploginc;

        private static DecodeFunc<WpLogin> _decodewploginc;

        #endregion WpLogin

        #region WpCharMove
        private static ToDictionaryFunc<Dictionary<string, object>, WpCharMove> _fromdictionarywpch;

        private static DictionaryToFunc<WpCharMove> _tdictionarywpcha;

        private static ToJsonFunc<WpCharMove> _fromjsonwpcharmo;

        private static JsonToFunc<WpCharMove> _tojsonwpcharmov;

        private static ToByteFunc<WpCharMove> _frombytewpcharmo;

        private static ByteToFunc<WpCharMove> _tobytewpcharmov;

        private static EncodeFunc<WpCharMove> _encodewpcharmov;

        private static DecodeFunc<WpCharMove> _decodewpcharmov;

        #endregion WpCharMove

        #region WpFightReady
        private static ToDictionaryFunc<Dictionary<string, object>, WpFightReady> _fromdictionarywpfi;

        private static DictionaryToFunc<WpFightReady> _tdictionarywpfig1;

        private static ToJsonFunc<WpFightReady> _fromjsonwpfightr;

        private static JsonToFunc<WpFightReady> _tojsonwpfightre;

        private static ToByteFunc<WpFightReady> _frombytewpfightre;

        private static ByteToFunc<WpFightReady> _tobytewpfightre;

        private static EncodeFunc<WpFightReady> _encodewpfightready;

        private static DecodeFunc<WpFightReady> _decodewpfightre;

        #endregion WpFightReady

        #region WpFightEventData
        private static ToDictionaryFunc<Dictionary<string, object>, WpFightEventData> _fromdictionarywpfi1;

        private static DictionaryToFunc<WpFightEventData> _tdictionarywpfig2;

        private static ToJsonFunc<WpFightEventData> _fromjsonwpfighteve1;

        private static JsonToFunc<WpFightEventData> _tojsonwpfighteven1;

        private static ToByteFunc<WpFightEventData> _frombytewpfightev1;

        private static ByteToFunc<WpFightEventData> _tobytewpfightev;

        private static EncodeFunc<WpFightEventData> _encodewpfighteventda;

        private static DecodeFunc<WpFightEventData> _decodewpfighteven;

        #endregion WpFightEventData

        #region WpPing
        private static ToDictionaryFunc<Dictionary<string, object>, WpPing> _fromdictionarywppi;

        private static DictionaryToFunc<WpPing> _tdictionarywppin;

        private static ToJsonFunc<WpPing> _fromjsonwpping;

        private static JsonToFunc<WpPing> _tojsonwpping;

        private static ToByteFunc<WpPing> _frombytewpping;

        private static ByteToFunc<WpPing> _tobytewpping;

        private static EncodeFunc<WpPing> _encodewpping;

        private static DecodeFunc<WpPing> _decodewpping;

        #endregion WpPing

        #region WpPong
        private static ToDictionaryFunc<Dictionary<string, object>, WpPong> _fromdictionarywppo;

        private static DictionaryToFunc<WpPong> _tdictionarywppon;

        private static ToJsonFunc<WpPong> _fromjsonwppong;

        private static JsonToFunc<WpPong> _tojsonwppong;

        private static ToByteFunc<WpPong> _frombytewppong;

        private static ByteToFunc<WpPong> _tobytewppong;

        private static EncodeFunc<WpPong> _encodewppong;

        private static DecodeFunc<WpPong> _decodewppong;

        #endregion WpPong

        #region WpFightStart
        private static ToDictionaryFunc<Dictionary<string, object>, WpFightStart> _fromdictionarywpfi2;

        private static DictionaryToFunc<WpFightStart> _tdictionarywpfig3;

        private static ToJsonFunc<WpFightStart> _fromjsonwpfightsta;

        private static JsonToFunc<WpFightStart> _tojsonwpfightstar;

        private static ToByteFunc<WpFightStart> _frombytewpfightst;

        private static ByteToFunc<WpFightStart> _tobytewpfightsta;

        private static EncodeFunc<WpFightStart> _encodewpfightstart;

        private static DecodeFunc<WpFightStart> _decodewpfightsta;

        #endregion WpFightStart

        #region WpEventLog
        private static ToDictionaryFunc<Dictionary<string, object>, WpEventLog> _fromdictionarywpev;

        private static DictionaryToFunc<WpEventLog> _tdictionarywpevent;

        private static ToJsonFunc<WpEventLog> _fromjsonwpeventlo;

        private static JsonToFunc<WpEventLog> _tojsonwpeventlog;

        private static ToByteFunc<WpEventLog> _frombytewpeventl;

        private static ByteToFunc<WpEventLog> _tobytewpeventlo;

        private static EncodeFunc<WpEventLog> _encodewpeventlog;

        private static DecodeFunc<WpEventLog> _decodewpeventlo;

        #endregion WpEventLog

        #region UserMapData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.UserMapData> _fromdictionaryusermap;

        private static DictionaryToFunc<DataClass.UserMapData> _tdictionaryusermapd;

        private static ToJsonFunc<DataClass.UserMapData> _fromjsonusermapdat;

        private static JsonToFunc<DataClass.UserMapData> _tojsonusermapdata;

        private static ToByteFunc<DataClass.UserMapData> _frombyteusermapda;

        private static ByteToFunc<DataClass.UserMapData> _tobyteusermapdata;

        private static EncodeFunc<DataClass.UserMapData> _encodeusermapdata;

        private static DecodeFunc<DataClass.UserMapData> _decodeusermapdata;

        #endregion UserMapData

        #region UserGachaBoxData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.UserGachaBoxData> _fromdictionaryusergac;

        private static DictionaryToFunc<DataClass.UserGachaBoxData> _tdictionaryusergach;

        private static ToJsonFunc<DataClass.UserGachaBoxData> _fromjsonusergachaboxd;

        private static JsonToFunc<DataClass.UserGachaBoxData> _tojsonusergachaboxdat;

        private static ToByteFunc<DataClass.UserGachaBoxData> _frombyteusergachaboxd;

        private static ByteToFunc<DataClass.UserGachaBoxData> _tobyteusergachaboxda;

        private static EncodeFunc<DataClass.UserGachaBoxData> _encodeusergachaboxdata;

        private static DecodeFunc<DataClass.UserGachaBoxData> _decodeusergachaboxdat;

        #endregion UserGachaBoxData

        #region UserItemData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.UserItemData> _fromdictionaryuseri;

        private static DictionaryToFunc<DataClass.UserItemData> _tdictionaryuseritem;

        private static ToJsonFunc<DataClass.UserItemData> _fromjsonuseritemda;

        private static JsonToFunc<DataClass.UserItemData> _tojsonuseritemdata;

        private static ToByteFunc<DataClass.UserItemData> _frombyteuseritemd;

        private static ByteToFunc<DataClass.UserItemData> _tobyteuseritemdat;

        private static EncodeFunc<DataClass.UserItemData> _encodeuseritemdata;

        private static DecodeFunc<DataClass.UserItemData> _decodeuseritemdata;

        #endregion UserItemData

        #region ClientConfigData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.ClientConfigData> _fromdictionaryclien;

        private static DictionaryToFunc<DataClass.ClientConfigData> _tdictionaryclient;

        private static ToJsonFunc<DataClass.ClientConfigData> _fromjsonclientconf;

        private static JsonToFunc<DataClass.ClientConfigData> _tojsonclientconfi;

        private static ToByteFunc<DataClass.ClientConfigData> _frombyteclientcon;

        private static ByteToFunc<DataClass.ClientConfigData> _tobyteclientconfi;

        private static EncodeFunc<DataClass.ClientConfigData> _encodeclientconfig;

        private static DecodeFunc<DataClass.ClientConfigData> _decodeclientconfi;

        #endregion ClientConfigData

        #region ComponentData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.ComponentData> _fromdictionarycompone;

        private static DictionaryToFunc<DataClass.ComponentData> _tdictionarycompon;

        private static ToJsonFunc<DataClass.ComponentData> _fromjsoncomponentd;

        private static JsonToFunc<DataClass.ComponentData> _tojsoncomponentda;

        private static ToByteFunc<DataClass.ComponentData> _frombytecomponentda;

        private static ByteToFunc<DataClass.ComponentData> _tobytecomponentdat;

        private static EncodeFunc<DataClass.ComponentData> _encodecomponentdata;

        private static DecodeFunc<DataClass.ComponentData> _decodecomponentdat;

        #endregion ComponentData

        #region EffectData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.EffectData> _fromdictionaryeffectd;

        private static DictionaryToFunc<DataClass.EffectData> _tdictionaryeffectda;

        private static ToJsonFunc<DataClass.EffectData> _fromjsoneffectdata;

        private static JsonToFunc<DataClass.EffectData> _tojsoneffectdata;

        private static ToByteFunc<DataClass.EffectData> _frombyteeffectdata;

        private static ByteToFunc<DataClass.EffectData> _tobyteeffectdata;

        private static EncodeFunc<DataClass.EffectData> _encodeeffectdata;

        private static DecodeFunc<DataClass.EffectData> _decodeeffectdata;

        #endregion EffectData

        #region GachaBoxData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.GachaBoxData> _fromdictionarygacha;

        private static DictionaryToFunc<DataClass.GachaBoxData> _tdictionarygacha1;

        private static ToJsonFunc<DataClass.GachaBoxData> _fromjsongachaboxda;

        private static JsonToFunc<DataClass.GachaBoxData> _tojsongachaboxdat;

        private static ToByteFunc<DataClass.GachaBoxData> _frombytegachabox;

        private static ByteToFunc<DataClass.GachaBoxData> _tobytegachaboxda;

        private static EncodeFunc<DataClass.GachaBoxData> _encodegachaboxdata;

        private static DecodeFunc<DataClass.GachaBoxData> _decodegachaboxdat;

        #endregion GachaBoxData

        #region ItemData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.ItemData> _fromdictionaryitemdat;

        private static DictionaryToFunc<DataClass.ItemData> _tdictionaryitemdata;

        private static ToJsonFunc<DataClass.ItemData> _fromjsonitemdata;

        private static JsonToFunc<DataClass.ItemData> _tojsonitemdata;

        private static ToByteFunc<DataClass.ItemData> _frombyteitemdata;

        private static ByteToFunc<DataClass.ItemData> _tobyteitemdata;

        private static EncodeFunc<DataClass.ItemData> _encodeitemdata;

        private static DecodeFunc<DataClass.ItemData> _decodeitemdata;

        #endregion ItemData

        #region MapData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.MapData> _fromdictionarymapdat;

        private static DictionaryToFunc<DataClass.MapData> _tdictionarymapdata;

        private static ToJsonFunc<DataClass.MapData> _fromjsonmapdata;

        private static JsonToFunc<DataClass.MapData> _tojsonmapdata;

        private static ToByteFunc<DataClass.MapData> _frombytemapdata;

        private static ByteToFunc<DataClass.MapData> _tobytemapdata;

        private static EncodeFunc<DataClass.MapData> _encodemapdata;

        private static DecodeFunc<DataClass.MapData> _decodemapdata;

        #endregion MapData

        #region MapObjectData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.MapObjectData> _fromdictionarymapobj;

        private static DictionaryToFunc<DataClass.MapObjectData> _tdictionarymapobjec;

        private static ToJsonFunc<DataClass.MapObjectData> _fromjsonmapobjectd;

        private static JsonToFunc<DataClass.MapObjectData> _tojsonmapobjectda;

        private static ToByteFunc<DataClass.MapObjectData> _frombytemapobjectd;

        private static ByteToFunc<DataClass.MapObjectData> _tobytemapobjectda;

        private static EncodeFunc<DataClass.MapObjectData> _encodemapobjectdata;

        private static DecodeFunc<DataClass.MapObjectData> _decodemapobjectdat;

        #endregion MapObjectData

        #region WayPoint
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.WayPoint> _fromdictionarywaypo;

        private static DictionaryToFunc<DataClass.WayPoint> _tdictionarywaypoin;

        private static ToJsonFunc<DataClass.WayPoint> _fromjsonwaypointd;

        private static JsonToFunc<DataClass.WayPoint> _tojsonwaypointd;

        private static ToByteFunc<DataClass.WayPoint> _frombytewaypoi;

        private static ByteToFunc<DataClass.WayPoint> _tobytewaypoin;

        private static EncodeFunc<DataClass.WayPoint> _encodewaypointda;

        private static DecodeFunc<DataClass.WayPoint> _decodewaypointd;

        #endregion WayPoint

        #region RoamRoad
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.RoamRoad> _fromdictionaryroamr;

        private static DictionaryToFunc<DataClass.RoamRoad> _tdictionaryroamro;

        private static ToJsonFunc<DataClass.RoamRoad> _fromjsonroamroad;

        private static JsonToFunc<DataClass.RoamRoad> _tojsonroamroad;

        private static ToByteFunc<DataClass.RoamRoad> _frombyteroamroad;

        private static ByteToFunc<DataClass.RoamRoad> _tobyteroamroad;

        private static EncodeFunc<DataClass.RoamRoad> _encoderoamroad;

        private static DecodeFunc<DataClass.RoamRoad> _decoderoamroad;

        #endregion RoamRoad

        #region ObjectData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.ObjectData> _fromdictionaryobje;

        private static DictionaryToFunc<DataClass.ObjectData> _tdictionaryobjec;

        private static ToJsonFunc<DataClass.ObjectData> _fromjsonobjectdat;

        private static JsonToFunc<DataClass.ObjectData> _tojsonobjectdat;

        private static ToByteFunc<DataClass.ObjectData> _frombyteobjectda;

        private static ByteToFunc<DataClass.ObjectData> _tobyteobjectdat;

        private static EncodeFunc<DataClass.ObjectData> _encodeobjectdata;

        private static DecodeFunc<DataClass.ObjectData> _decodeobjectdat;

        #endregion ObjectData

        #region ProbabilityData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.ProbabilityData> _fromdictionarypro;

        private static DictionaryToFunc<DataClass.ProbabilityData> _tdictionarypro1;

        private static ToJsonFunc<DataClass.ProbabilityData> _fromjsonprobabili;

        private static JsonToFunc<DataClass.ProbabilityData> _tojsonprobabilit;

        private static ToByteFunc<DataClass.ProbabilityData> _frombyteprobabil;

        private static ByteToFunc<DataClass.ProbabilityData> _tobyteprobabili;

        private static EncodeFunc<DataClass.ProbabilityData> _encodeprobabilit;

        private static DecodeFunc<DataClass.ProbabilityData> _decodeprobabili;

        #endregion ProbabilityData

        #region RewardData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.RewardData> _fromdictionaryreward;

        private static DictionaryToFunc<DataClass.RewardData> _tdictionaryrewardd;

        private static ToJsonFunc<DataClass.RewardData> _fromjsonrewarddata;

        private static JsonToFunc<DataClass.RewardData> _tojsonrewarddata;

        private static ToByteFunc<DataClass.RewardData> _frombyterewarddat;

        private static ByteToFunc<DataClass.RewardData> _tobyterewarddata;

        private static EncodeFunc<DataClass.RewardData> _encoderewarddata;

        private static DecodeFunc<DataClass.RewardData> _decoderewarddata;

        #endregion RewardData

        #region RewardResult
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.RewardResult> _fromdictionaryrewar;

        private static DictionaryToFunc<DataClass.RewardResult> _tdictionaryrewardr;

        private static ToJsonFunc<DataClass.RewardResult> _fromjsonrewardresul;

        private static JsonToFunc<DataClass.RewardResult> _tojsonrewardresult;

        private static ToByteFunc<DataClass.RewardResult> _frombyterewardres;

        private static ByteToFunc<DataClass.RewardResult> _tobyterewardresul;

        private static EncodeFunc<DataClass.RewardResult> _encoderewardresult;

        private static DecodeFunc<DataClass.RewardResult> _decoderewardresul;

        #endregion RewardResult

        #region RewardSetData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.RewardSetData> _fromdictionaryrewar1;

        private static DictionaryToFunc<DataClass.RewardSetData> _tdictionaryreward;

        private static ToJsonFunc<DataClass.RewardSetData> _fromjsonrewardsetd;

        private static JsonToFunc<DataClass.RewardSetData> _tojsonrewardsetd;

        private static ToByteFunc<DataClass.RewardSetData> _frombyterewardsetd;

        private static ByteToFunc<DataClass.RewardSetData> _tobyterewardsetda;

        private static EncodeFunc<DataClass.RewardSetData> _encoderewardsetdata;

        private static DecodeFunc<DataClass.RewardSetData> _decoderewardsetdat;

        #endregion RewardSetData

        #region SkinData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.SkinData> _fromdictionaryskindat;

        private static DictionaryToFunc<DataClass.SkinData> _tdictionaryskindata;

        private static ToJsonFunc<DataClass.SkinData> _fromjsonskindata;

        private static JsonToFunc<DataClass.SkinData> _tojsonskindata;

        private static ToByteFunc<DataClass.SkinData> _frombyteskindata;

        private static ByteToFunc<DataClass.SkinData> _tobyteskindata;

        private static EncodeFunc<DataClass.SkinData> _encodeskindata;

        private static DecodeFunc<DataClass.SkinData> _decodeskindata;

        #endregion SkinData

        #region ChangeSkinEventData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.ChangeSkinEventData> _fromdictionarychan;

        private static DictionaryToFunc<DataClass.ChangeSkinEventData> _tdictionarychang;

        private static ToJsonFunc<DataClass.ChangeSkinEventData> _fromjsonchangeski;

        private static JsonToFunc<DataClass.ChangeSkinEventData> _tojsonchangeskin;

        private static ToByteFunc<DataClass.ChangeSkinEventData> _frombytechangesk;

        private static ByteToFunc<DataClass.ChangeSkinEventData> _tobytechangeski;

        private static EncodeFunc<DataClass.ChangeSkinEventData> _encodechangeskined;

        private static DecodeFunc<DataClass.ChangeSkinEventData> _decodechangeskine;

        #endregion ChangeSkinEventData

        #region TriggerEventChangeSkin
        /// <summary>
        /// The TriggerEvent* types each get a separate set of slots from their *EventData
        /// counterparts. Wiring one does not cover the other.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TriggerEventChangeSkin> _fromdictionarytrig;

        private static DictionaryToFunc<DataClass.TriggerEventChangeSkin> _tdictionarytrigg;

        private static ToJsonFunc<DataClass.TriggerEventChangeSkin> _fromjsontriggerevent;

        private static JsonToFunc<DataClass.TriggerEventChangeSkin> _tojsontriggereve;

        private static ToByteFunc<DataClass.TriggerEventChangeSkin> _frombytetriggere;

        private static ByteToFunc<DataClass.TriggerEventChangeSkin> _tobytetriggereve;

        private static EncodeFunc<DataClass.TriggerEventChangeSkin> _encodetriggerevent;

        private static DecodeFunc<DataClass.TriggerEventChangeSkin> _decodetriggereve;

        #endregion TriggerEventChangeSkin

        #region TriggerEventData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TriggerEventData> _fromdictionarytrig1;

        private static DictionaryToFunc<DataClass.TriggerEventData> _tdictionarytrigg1;

        private static ToJsonFunc<DataClass.TriggerEventData> _fromjsontriggereventd;

        private static JsonToFunc<DataClass.TriggerEventData> _tojsontriggereventda;

        private static ToByteFunc<DataClass.TriggerEventData> _frombytetriggereven;

        private static ByteToFunc<DataClass.TriggerEventData> _tobytetriggereventda;

        private static EncodeFunc<DataClass.TriggerEventData> _encodetriggereventdata;

        private static DecodeFunc<DataClass.TriggerEventData> _decodetriggereventdat;

        #endregion TriggerEventData

        #region DisappearEventData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.DisappearEventData> _fromdictionarydisa;

        private static DictionaryToFunc<DataClass.DisappearEventData> _tdictionarydisap;

        private static ToJsonFunc<DataClass.DisappearEventData> _fromjsondisappearevent;

        private static JsonToFunc<DataClass.DisappearEventData> _tojsondisappereve;

        private static ToByteFunc<DataClass.DisappearEventData> _frombytedisappe;

        private static ByteToFunc<DataClass.DisappearEventData> _tobytedisappereven;

        private static EncodeFunc<DataClass.DisappearEventData> _encodedisappeareventda;

        private static DecodeFunc<DataClass.DisappearEventData> _decodedisappereve;

        #endregion DisappearEventData

        #region TriggerEventDisappear
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TriggerEventDisappear> _fromdictionarytrig2;

        private static DictionaryToFunc<DataClass.TriggerEventDisappear> _tdictionarytrigg2;

        private static ToJsonFunc<DataClass.TriggerEventDisappear> _fromjsontriggereven;

        private static JsonToFunc<DataClass.TriggerEventDisappear> _tojsontriggerevent2;

        private static ToByteFunc<DataClass.TriggerEventDisappear> _frombytetriggereve;

        private static ByteToFunc<DataClass.TriggerEventDisappear> _tobytetriggerevent2;

        private static EncodeFunc<DataClass.TriggerEventDisappear> _encodetriggereventdisapp;

        private static DecodeFunc<DataClass.TriggerEventDisappear> _decodetriggerevent2;

        #endregion TriggerEventDisappear

        #region EffectEventData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.EffectEventData> _fromdictionaryeffe;

        private static DictionaryToFunc<DataClass.EffectEventData> _tdictionaryeffec;

        private static ToJsonFunc<DataClass.EffectEventData> _fromjsoneffecteven;

        private static JsonToFunc<DataClass.EffectEventData> _tojsoneffecteventd;

        private static ToByteFunc<DataClass.EffectEventData> _frombyteeffectev;

        private static ByteToFunc<DataClass.EffectEventData> _tobyteeffectevent;

        private static EncodeFunc<DataClass.EffectEventData> _encodeeffecteventda;

        private static DecodeFunc<DataClass.EffectEventData> _decodeeffecteventd;

        #endregion EffectEventData

        #region TriggerEventEffect
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TriggerEventEffect> _fromdictionarytrig3;

        private static DictionaryToFunc<DataClass.TriggerEventEffect> _tdictionarytrigg3;

        private static ToJsonFunc<DataClass.TriggerEventEffect> _fromjsontrigger1;

        private static JsonToFunc<DataClass.TriggerEventEffect> _tojsontriggerev1;

        private static ToByteFunc<DataClass.TriggerEventEffect> _frombytetriggerev;

        private static ByteToFunc<DataClass.TriggerEventEffect> _tobytetriggerev1;

        private static EncodeFunc<DataClass.TriggerEventEffect> _encodetriggereventef;

        private static DecodeFunc<DataClass.TriggerEventEffect> _decodetriggerev1;

        #endregion TriggerEventEffect

        #region EmotionEventData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.EmotionEventData> _fromdictionaryemot;

        private static DictionaryToFunc<DataClass.EmotionEventData> _tdictionaryemoti;

        private static ToJsonFunc<DataClass.EmotionEventData> _fromjsonemotioneve;

        private static JsonToFunc<DataClass.EmotionEventData> _tojsonemotioneven;

        private static ToByteFunc<DataClass.EmotionEventData> _frombyteemotione;

        private static ByteToFunc<DataClass.EmotionEventData> _tobyteemotioneve;

        private static EncodeFunc<DataClass.EmotionEventData> _encodeemotionevent;

        private static DecodeFunc<DataClass.EmotionEventData> _decodeemotioneve;

        #endregion EmotionEventData

        #region TriggerEventEmotion
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TriggerEventEmotion> _fromdictionarytrig4;

        private static DictionaryToFunc<DataClass.TriggerEventEmotion> _tdictionarytrigg4;

        private static ToJsonFunc<DataClass.TriggerEventEmotion> _fromjsontriggerev2;

        private static JsonToFunc<DataClass.TriggerEventEmotion> _tojsontriggerev2;

        private static ToByteFunc<DataClass.TriggerEventEmotion> _frombytetriggerev1;

        private static ByteToFunc<DataClass.TriggerEventEmotion> _tobytetriggerev2;

        private static EncodeFunc<DataClass.TriggerEventEmotion> _encodetriggereventem;

        private static DecodeFunc<DataClass.TriggerEventEmotion> _decodetriggerev2;

        #endregion TriggerEventEmotion

        #region TriggerEventMoveState
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TriggerEventMoveState> _fromdictionarytrig5;

        private static DictionaryToFunc<DataClass.TriggerEventMoveState> _tdictionarytrigg5;

        private static ToJsonFunc<DataClass.TriggerEventMoveState> _fromjsontriggerev3;

        private static JsonToFunc<DataClass.TriggerEventMoveState> _tojsontriggerev3;

        private static ToByteFunc<DataClass.TriggerEventMoveState> _frombytetriggerev2;

        private static ByteToFunc<DataClass.TriggerEventMoveState> _tobytetriggerev3;

        private static EncodeFunc<DataClass.TriggerEventMoveState> _encodetriggereventmo;

        private static DecodeFunc<DataClass.TriggerEventMoveState> _decodetriggerev3;

        #endregion TriggerEventMoveState

        #region RandomSpawnEventData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.RandomSpawnEventData> _fromdictionaryrand;

        private static DictionaryToFunc<DataClass.RandomSpawnEventData> _tdictionaryrands;

        private static ToJsonFunc<DataClass.RandomSpawnEventData> _fromjsonrandomspa;

        private static JsonToFunc<DataClass.RandomSpawnEventData> _tojsonrandomspawn;

        private static ToByteFunc<DataClass.RandomSpawnEventData> _frombyterandoms;

        private static ByteToFunc<DataClass.RandomSpawnEventData> _tobyterandomspa;

        private static EncodeFunc<DataClass.RandomSpawnEventData> _encoderandomspawneve;

        private static DecodeFunc<DataClass.RandomSpawnEventData> _decoderandomspawne;

        #endregion RandomSpawnEventData

        #region TriggerEventRandomSpawn
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TriggerEventRandomSpawn> _fromdictionarytrig6;

        private static DictionaryToFunc<DataClass.TriggerEventRandomSpawn> _tdictionarytrigg6;

        private static ToJsonFunc<DataClass.TriggerEventRandomSpawn> _fromjsontriggerev4;

        private static JsonToFunc<DataClass.TriggerEventRandomSpawn> _tojsontriggerev4;

        private static ToByteFunc<DataClass.TriggerEventRandomSpawn> _frombytetriggerev3;

        private static ByteToFunc<DataClass.TriggerEventRandomSpawn> _tobytetriggerev4;

        private static EncodeFunc<DataClass.TriggerEventRandomSpawn> _encodetriggereventra;

        private static DecodeFunc<DataClass.TriggerEventRandomSpawn> _decodetriggerev4;

        #endregion TriggerEventRandomSpawn

        #region RotateEventData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.RotateEventData> _fromdictionaryrota;

        private static DictionaryToFunc<DataClass.RotateEventData> _tdictionaryrotat;

        private static ToJsonFunc<DataClass.RotateEventData> _fromjsonrotateeven;

        private static JsonToFunc<DataClass.RotateEventData> _tojsonrotateevent;

        private static ToByteFunc<DataClass.RotateEventData> _frombyterotatee;

        private static ByteToFunc<DataClass.RotateEventData> _tobyterotateeve;

        private static EncodeFunc<DataClass.RotateEventData> _encoderotateevented;

        private static DecodeFunc<DataClass.RotateEventData> _decoderotateeven;

        #endregion RotateEventData

        #region TriggerEventRotate
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TriggerEventRotate> _fromdictionarytrig7;

        private static DictionaryToFunc<DataClass.TriggerEventRotate> _tdictionarytrigg7;

        private static ToJsonFunc<DataClass.TriggerEventRotate> _fromjsontriggerev5;

        private static JsonToFunc<DataClass.TriggerEventRotate> _tojsontriggerev5;

        private static ToByteFunc<DataClass.TriggerEventRotate> _frombytetriggerev4;

        private static ByteToFunc<DataClass.TriggerEventRotate> _tobytetriggerev5;

        private static EncodeFunc<DataClass.TriggerEventRotate> _encodetriggereventro;

        private static DecodeFunc<DataClass.TriggerEventRotate> _decodetriggerev5;

        #endregion TriggerEventRotate

        #region TriggerEventShowName
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TriggerEventShowName> _fromdictionarytrig8;

        private static DictionaryToFunc<DataClass.TriggerEventShowName> _tdictionarytrigg8;

        private static ToJsonFunc<DataClass.TriggerEventShowName> _fromjsontriggerev6;

        private static JsonToFunc<DataClass.TriggerEventShowName> _tojsontriggerev6;

        private static ToByteFunc<DataClass.TriggerEventShowName> _frombytetriggerev5;

        private static ByteToFunc<DataClass.TriggerEventShowName> _tobytetriggerev6;

        private static EncodeFunc<DataClass.TriggerEventShowName> _encodetriggereventsh;

        private static DecodeFunc<DataClass.TriggerEventShowName> _decodetriggerev6;

        #endregion TriggerEventShowName

        #region TalkData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TalkData> _fromdictionarytalkdat;

        private static DictionaryToFunc<DataClass.TalkData> _tdictionarytalkdata;

        private static ToJsonFunc<DataClass.TalkData> _fromjsontalkdata;

        private static JsonToFunc<DataClass.TalkData> _tojsontalkdata;

        private static ToByteFunc<DataClass.TalkData> _frombytetalkdata;

        private static ByteToFunc<DataClass.TalkData> _tobytetalkdata;

        private static EncodeFunc<DataClass.TalkData> _encodetalkdata;

        private static DecodeFunc<DataClass.TalkData> _decodetalkdata;

        #endregion TalkData

        #region TriggerEventTalk
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TriggerEventTalk> _fromdictionarytrig9;

        /// <summary>
        /// The TriggerEventTalk names break the pattern of the other trigger regions, with
        /// "trigge0" and "triggeredevent". Search by type when locating these fields.
        /// </summary>
        private static DictionaryToFunc<DataClass.TriggerEventTalk> _tdictionarytrigge0;

        private static ToJsonFunc<DataClass.TriggerEventTalk> _fromjsontriggerev7;

        private static JsonToFunc<DataClass.TriggerEventTalk> _tojsontriggerev7;

        private static ToByteFunc<DataClass.TriggerEventTalk> _frombytetriggerev6;

        private static ByteToFunc<DataClass.TriggerEventTalk> _tobytetriggerev7;

        private static EncodeFunc<DataClass.TriggerEventTalk> _encodetriggeredevent1;

        private static DecodeFunc<DataClass.TriggerEventTalk> _decodetriggeredevent;

        #endregion TriggerEventTalk

        #region TeleportEventData
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TeleportEventData> _fromdictionarytele;

        private static DictionaryToFunc<DataClass.TeleportEventData> _tdictionarytelep;

        private static ToJsonFunc<DataClass.TeleportEventData> _fromjsonteleporte;

        private static JsonToFunc<DataClass.TeleportEventData> _tojsonteleportev;

        private static ToByteFunc<DataClass.TeleportEventData> _frombyteteleport;

        private static ByteToFunc<DataClass.TeleportEventData> _tobyteteleporte;

        private static EncodeFunc<DataClass.TeleportEventData> _encodeteleporteventd;

        private static DecodeFunc<DataClass.TeleportEventData> _decodeteleporteve;

        #endregion TeleportEventData

        #region TriggerEventTeleport
        /// <summary>
        /// The trigger dictionary counters run on a separate count per prefix.
        /// "_fromdictionarytrig10" pairs with "_tdictionarytrigg9", so the same suffix does not
        /// mean the same type.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TriggerEventTeleport> _fromdictionarytrig10;

        private static DictionaryToFunc<DataClass.TriggerEventTeleport> _tdictionarytrigg9;

        private static ToJsonFunc<DataClass.TriggerEventTeleport> _fromjsontriggeree;

        private static JsonToFunc<DataClass.TriggerEventTeleport> _tojsontriggeree;

        private static ToByteFunc<DataClass.TriggerEventTeleport> _frombytetriggeree;

        private static ByteToFunc<DataClass.TriggerEventTeleport> _tobytetriggeree;

        private static EncodeFunc<DataClass.TriggerEventTeleport> _encodetriggereventte;

        private static DecodeFunc<DataClass.TriggerEventTeleport> _decodetriggeree;

        #endregion TriggerEventTeleport

        #region MapProperty
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.MapProperty> _fromdictionarymappr;

        private static DictionaryToFunc<DataClass.MapProperty> _tdictionarymapprop;

        private static ToJsonFunc<DataClass.MapProperty> _fromjsonmapproper;

        private static JsonToFunc<DataClass.MapProperty> _tojsonmapproper;

        private static ToByteFunc<DataClass.MapProperty> _frombytemappro;

        private static ByteToFunc<DataClass.MapProperty> _tobytemapprop;

        private static EncodeFunc<DataClass.MapProperty> _encodemapproperty;

        private static DecodeFunc<DataClass.MapProperty> _decodemapprope;

        #endregion MapProperty

        #region TriggerZoneOption
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TriggerZoneOption> _fromdictionarytrig11;

        private static DictionaryToFunc<DataClass.TriggerZoneOption> _tdictionarytrigge1;

        private static ToJsonFunc<DataClass.TriggerZoneOption> _fromjsontriggerzo;

        private static JsonToFunc<DataClass.TriggerZoneOption> _tojsontriggerzon;

        private static ToByteFunc<DataClass.TriggerZoneOption> _frombytetriggerz;

        private static ByteToFunc<DataClass.TriggerZoneOption> _tobytetriggerzo;

        private static EncodeFunc<DataClass.TriggerZoneOption> _encodetriggerzoneopti;

        private static DecodeFunc<DataClass.TriggerZoneOption> _decodetriggerzon;

        #endregion TriggerZoneOption

        #region AdvertiseRequest
        /// <summary>
        /// The RB types follow. Several share simple names with types earlier in the file, such as
        /// LoginRequest, so only the RB prefix on the field type tells them apart.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.AdvertiseRequest> _fromdictionaryadvert;

        private static DictionaryToFunc<RB.AdvertiseRequest> _tdictionaryadver;

        private static ToJsonFunc<RB.AdvertiseRequest> _fromjsonadvertisereques;

        private static JsonToFunc<RB.AdvertiseRequest> _tojsonadvertiserequest;

        private static ToByteFunc<RB.AdvertiseRequest> _frombyteadvertiserequ;

        private static ByteToFunc<RB.AdvertiseRequest> _tobyteadvertisereques;

        private static EncodeFunc<RB.AdvertiseRequest> _encodeadvertiserequest;

        private static DecodeFunc<RB.AdvertiseRequest> _decodeadvertisereques;

        #endregion AdvertiseRequest

        #region AdvertiseResponse
        private static ToDictionaryFunc<Dictionary<string, object>, RB.AdvertiseResponse> _fromdictionaryadver1;

        private static DictionaryToFunc<RB.AdvertiseResponse> _tdictionaryadve1;

        private static ToJsonFunc<RB.AdvertiseResponse> _fromjsonadvertisespo;

        private static JsonToFunc<RB.AdvertiseResponse> _tojsonadvertisespon;

        private static ToByteFunc<RB.AdvertiseResponse> _frombyteadvertisese;

        private static ByteToFunc<RB.AdvertiseResponse> _tobyteadvertisespon;

        private static EncodeFunc<RB.AdvertiseResponse> _encodeadvertiserespons;

        private static DecodeFunc<RB.AdvertiseResponse> _decodeadvertisespon;

        #endregion AdvertiseResponse

        #region AdvertiseCompleteRequest
        private static ToDictionaryFunc<Dictionary<string, object>, RB.AdvertiseCompleteRequest> _fromdictionaryadve2;

        private static DictionaryToFunc<RB.AdvertiseCompleteRequest> _tdictionaryadve2;

        private static ToJsonFunc<RB.AdvertiseCompleteRequest> _fromjsonadvertisecomp;

        private static JsonToFunc<RB.AdvertiseCompleteRequest> _tojsonadvertisecompl;

        private static ToByteFunc<RB.AdvertiseCompleteRequest> _frombyteadvertiseco;

        private static ByteToFunc<RB.AdvertiseCompleteRequest> _tobyteadvertisecomp;

        private static EncodeFunc<RB.AdvertiseCompleteRequest> _encodeadvertisecomplete;

        private static DecodeFunc<RB.AdvertiseCompleteRequest> _decodeadvertisecompl;

        #endregion AdvertiseCompleteRequest

        #region AdvertiseCompleteResponse
        private static ToDictionaryFunc<Dictionary<string, object>, RB.AdvertiseCompleteResponse> _fromdictionaryadve3;

        private static DictionaryToFunc<RB.AdvertiseCompleteResponse> _tdictionaryadve3;

        private static ToJsonFunc<RB.AdvertiseCompleteResponse> _fromjsonadvertisecom;

        private static JsonToFunc<RB.AdvertiseCompleteResponse> _tojsonadvertisecomp;

        private static ToByteFunc<RB.AdvertiseCompleteResponse> _frombyteadvertisec;

        private static ByteToFunc<RB.AdvertiseCompleteResponse> _tobyteadvertiseco;

        private static EncodeFunc<RB.AdvertiseCompleteResponse> _encodeadvertisecomple;

        private static DecodeFunc<RB.AdvertiseCompleteResponse> _decodeadvertiseco;

        #endregion AdvertiseCompleteResponse

        #region BuyRequest
        /// <summary>
        /// Short stems like "_fromdictionaryb" and "_tdictionaryb1" carry almost no hint of the
        /// type. The generic argument is the only reliable link to RB.BuyRequest.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.BuyRequest> _fromdictionaryb;

        private static DictionaryToFunc<RB.BuyRequest> _tdictionaryb1;

        private static ToJsonFunc<RB.BuyRequest> _fromjsonbuyrequest;

        private static JsonToFunc<RB.BuyRequest> _tojsonbuyrequest;

        private static ToByteFunc<RB.BuyRequest> _frombytebuyreques;

        private static ByteToFunc<RB.BuyRequest> _tobytebuyrequest;

        private static EncodeFunc<RB.BuyRequest> _encodebuyrequest;

        private static DecodeFunc<RB.BuyRequest> _decodebuyrequest;

        #endregion BuyRequest

        #region BuyResponse
        private static ToDictionaryFunc<Dictionary<string, object>, RB.BuyResponse> _fromdictionaryb1;

        private static DictionaryToFunc<RB.BuyResponse> _tdictionaryb2;

        private static ToJsonFunc<RB.BuyResponse> _fromjsonbuyresponse;

        private static JsonToFunc<RB.BuyResponse> _tojsonbuyresponse;

        private static ToByteFunc<RB.BuyResponse> _frombytebuyrespon;

        private static ByteToFunc<RB.BuyResponse> _tobytebuyresponse;

        private static EncodeFunc<RB.BuyResponse> _encodebuyresponse;

        private static DecodeFunc<RB.BuyResponse> _decodebuyresponse;

        #endregion BuyResponse

        #region DataLinkCodeRequest
        private static ToDictionaryFunc<Dictionary<string, object>, RB.DataLinkCodeRequest> _fromdictionaryd;

        private static DictionaryToFunc<RB.DataLinkCodeRequest> _tdictionaryd2;

        private static ToJsonFunc<RB.DataLinkCodeRequest> _fromjsondatalinkcod;

        private static JsonToFunc<RB.DataLinkCodeRequest> _tojsondatalinkcode;

        private static ToByteFunc<RB.DataLinkCodeRequest> _frombytedatalinkco;

        private static ByteToFunc<RB.DataLinkCodeRequest> _tobytedatalinkcode;

        private static EncodeFunc<RB.DataLinkCodeRequest> _encodedatalinkcodere;

        private static DecodeFunc<RB.DataLinkCodeRequest> _decodedatalinkcode;

        #endregion DataLinkCodeRequest

        #region DataLinkCodeResponse
        private static ToDictionaryFunc<Dictionary<string, object>, RB.DataLinkCodeResponse> _fromdictionaryd1;

        private static DictionaryToFunc<RB.DataLinkCodeResponse> _tdictionaryd3;

        private static ToJsonFunc<RB.DataLinkCodeResponse> _fromjsondatalinkcod1;

        private static JsonToFunc<RB.DataLinkCodeResponse> _tojsondatalinkcode1;

        private static ToByteFunc<RB.DataLinkCodeResponse> _frombytedatalinkco1;

        private static ByteToFunc<RB.DataLinkCodeResponse> _tobytedatalinkcode1;

        private static EncodeFunc<RB.DataLinkCodeResponse> _encodedatalinkcorespo;

        private static DecodeFunc<RB.DataLinkCodeResponse> _decodedatalinkcode1;

        #endregion DataLinkCodeResponse

        #region DataLinkCodeCompleteRequest
        private static ToDictionaryFunc<Dictionary<string, object>, RB.DataLinkCodeCompleteRequest> _fromdictionaryd4;

        private static DictionaryToFunc<RB.DataLinkCodeCompleteRequest> _tdictionaryd4;

        private static ToJsonFunc<RB.DataLinkCodeCompleteRequest> _fromjsondatalinkc;

        private static JsonToFunc<RB.DataLinkCodeCompleteRequest> _tojsondatalinkco;

        private static ToByteFunc<RB.DataLinkCodeCompleteRequest> _frombytedatalink;

        private static ByteToFunc<RB.DataLinkCodeCompleteRequest> _tobytedatalinkc;

        private static EncodeFunc<RB.DataLinkCodeCompleteRequest> _encodedatalinkcodecompl;

        private static DecodeFunc<RB.DataLinkCodeCompleteRequest> _decodedatalinkco;

        #endregion DataLinkCodeCompleteRequest

        #region DataLinkCodeCompleteResponse
        private static ToDictionaryFunc<Dictionary<string, object>, RB.DataLinkCodeCompleteResponse> _fromdictionaryd5;

        private static DictionaryToFunc<RB.DataLinkCodeCompleteResponse> _tdictionaryd5;

        private static ToJsonFunc<RB.DataLinkCodeCompleteResponse> _fromjsondatalinkc1;

        private static JsonToFunc<RB.DataLinkCodeCompleteResponse> _tojsondatalinkco1;

        private static ToByteFunc<RB.DataLinkCodeCompleteResponse> _frombytedatalink1;

        private static ByteToFunc<RB.DataLinkCodeCompleteResponse> _tobytedatalinkc1;

        private static EncodeFunc<RB.DataLinkCodeCompleteResponse> _encodedatalinkcodecomp;

        private static DecodeFunc<RB.DataLinkCodeCompleteResponse> _decodedatalinkco1;

        #endregion DataLinkCodeCompleteResponse

        #region GachaRequest
        private static ToDictionaryFunc<Dictionary<string, object>, RB.GachaRequest> _fromdictionaryg;

        private static DictionaryToFunc<RB.GachaRequest> _tdictionaryg;

        private static ToJsonFunc<RB.GachaRequest> _fromjsongacharequest;

        private static JsonToFunc<RB.GachaRequest> _tojsongacharequest;

        private static ToByteFunc<RB.GachaRequest> _frombytegacharequ;

        private static ByteToFunc<RB.GachaRequest> _tobytegacharequest;

        private static EncodeFunc<RB.GachaRequest> _encodegacharequest;

        private static DecodeFunc<RB.GachaRequest> _decodegacharequest;

        #endregion GachaRequest

        #region GachaResponse
        private static ToDictionaryFunc<Dictionary<string, object>, RB.GachaResponse> _fromdictionaryg1;

        private static DictionaryToFunc<RB.GachaResponse> _tdictionaryg1;

        private static ToJsonFunc<RB.GachaResponse> _fromjsongacharespons;

        private static JsonToFunc<RB.GachaResponse> _tojsongacharesponse;

        private static ToByteFunc<RB.GachaResponse> _frombytegacharespo;

        private static ByteToFunc<RB.GachaResponse> _tobytegacharesponse;

        private static EncodeFunc<RB.GachaResponse> _encodegacharesponse;

        private static DecodeFunc<RB.GachaResponse> _decodegacharesponse;

        #endregion GachaResponse

        #region GameFinishRequest
        private static ToDictionaryFunc<Dictionary<string, object>, RB.GameFinishRequest> _fromdictionaryg2;

        private static DictionaryToFunc<RB.GameFinishRequest> _tdictionaryg2;

        private static ToJsonFunc<RB.GameFinishRequest> _fromjsongamefinishr;

        private static JsonToFunc<RB.GameFinishRequest> _tojsongamefinishre;

        private static ToByteFunc<RB.GameFinishRequest> _frombytegamefinis;

        private static ByteToFunc<RB.GameFinishRequest> _tobytegamefinishr;

        private static EncodeFunc<RB.GameFinishRequest> _encodegamefinishreques;

        private static DecodeFunc<RB.GameFinishRequest> _decodegamefinishr;

        #endregion GameFinishRequest

        #region GameFinishResponse
        private static ToDictionaryFunc<Dictionary<string, object>, RB.GameFinishResponse> _fromdictionaryg3;

        private static DictionaryToFunc<RB.GameFinishResponse> _tdictionaryg3;

        private static ToJsonFunc<RB.GameFinishResponse> _fromjsongamefinish;

        private static JsonToFunc<RB.GameFinishResponse> _tojsongamefinishr;

        private static ToByteFunc<RB.GameFinishResponse> _frombytegamefini;

        private static ByteToFunc<RB.GameFinishResponse> _tobytegamefinish;

        private static EncodeFunc<RB.GameFinishResponse> _encodegamefinishrespo;

        private static DecodeFunc<RB.GameFinishResponse> _decodegamefinish;

        #endregion GameFinishResponse

        #region GameStartRequest
        private static ToDictionaryFunc<Dictionary<string, object>, RB.GameStartRequest> _fromdictionaryg4;

        private static DictionaryToFunc<RB.GameStartRequest> _tdictionaryg4;

        private static ToJsonFunc<RB.GameStartRequest> _fromjsongamestartre;

        private static JsonToFunc<RB.GameStartRequest> _tojsongamestartreq;

        private static ToByteFunc<RB.GameStartRequest> _frombytegamestartr;

        private static ByteToFunc<RB.GameStartRequest> _tobytegamestartre;

        private static EncodeFunc<RB.GameStartRequest> _encodegamestartreque;

        private static DecodeFunc<RB.GameStartRequest> _decodegamestartreq;

        #endregion GameStartRequest

        #region GameStartResponse
        private static ToDictionaryFunc<Dictionary<string, object>, RB.GameStartResponse> _fromdictionaryg5;

        private static DictionaryToFunc<RB.GameStartResponse> _tdictionaryg5;

        private static ToJsonFunc<RB.GameStartResponse> _fromjsongamestartr;

        private static JsonToFunc<RB.GameStartResponse> _tojsongamestartre;

        private static ToByteFunc<RB.GameStartResponse> _frombytegamestart;

        private static ByteToFunc<RB.GameStartResponse> _tobytegamestartr;

        private static EncodeFunc<RB.GameStartResponse> _encodegamestartrespon;

        private static DecodeFunc<RB.GameStartResponse> _decodegamestartres;

        #endregion GameStartResponse

        #region LoginRequest
        /// <summary>
        /// This region duplicates the title of the Common.LoginService.LoginRequest region above.
        /// These fields are typed to RB.LoginRequest.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.LoginRequest> _fromdictionaryl;

        private static DictionaryToFunc<RB.LoginRequest> _tdictionaryl;

        private static ToJsonFunc<RB.LoginRequest> _fromjsonloginrequest;

        private static JsonToFunc<RB.LoginRequest> _tojsonloginrequest;

        private static ToByteFunc<RB.LoginRequest> _frombyteloginreques;

        private static ByteToFunc<RB.LoginRequest> _tobyteloginrequest;

        private static EncodeFunc<RB.LoginRequest> _encodeloginrequest1;

        private static DecodeFunc<RB.LoginRequest> _decodeloginrequest;

        #endregion LoginRequest

        #region RegisterRequest
        /// <summary>
        /// This is the second RegisterRequest region. Its fields target RB.RegisterRequest, and it
        /// sits between LoginRequest and LoginResponse rather than next to them.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.RegisterRequest> _fromdictionaryr;

        private static DictionaryToFunc<RB.RegisterRequest> _tdictionaryr;

        private static ToJsonFunc<RB.RegisterRequest> _fromjsonregisterrequ;

        private static JsonToFunc<RB.RegisterRequest> _tojsonregisterreque;

        private static ToByteFunc<RB.RegisterRequest> _frombyteregisterrequ;

        private static ByteToFunc<RB.RegisterRequest> _tobyteregisterreque;

        private static EncodeFunc<RB.RegisterRequest> _encoderegisterreque1;

        private static DecodeFunc<RB.RegisterRequest> _decoderegisterreque;

        #endregion RegisterRequest

        #region LoginResponse
        /// <summary>
        /// These fields are for RB.LoginResponse. Fields for Common.LoginService.LoginResponse are
        /// kept in the earlier region of the same name.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.LoginResponse> _fromdictionaryl1;

        private static DictionaryToFunc<RB.LoginResponse> _tdictionaryl1;

        private static ToJsonFunc<RB.LoginResponse> _fromjsonloginresp;

        private static JsonToFunc<RB.LoginResponse> _tojsonloginresp1;

        private static ToByteFunc<RB.LoginResponse> _frombyteloginresp;

        private static ByteToFunc<RB.LoginResponse> _tobyteloginresp1;

        private static EncodeFunc<RB.LoginResponse> _encodeloginrespons;

        private static DecodeFunc<RB.LoginResponse> _decodeloginresp1;

        #endregion LoginResponse

        #region MapUnlockRequest
        private static ToDictionaryFunc<Dictionary<string, object>, RB.MapUnlockRequest> _fromdictionarym;

        private static DictionaryToFunc<RB.MapUnlockRequest> _tdictionarym;

        private static ToJsonFunc<RB.MapUnlockRequest> _fromjsonmapunlockreq;

        private static JsonToFunc<RB.MapUnlockRequest> _tojsonmapunlockrequ;

        private static ToByteFunc<RB.MapUnlockRequest> _frombytemapunlockre;

        private static ByteToFunc<RB.MapUnlockRequest> _tobytemapunlockreq;

        private static EncodeFunc<RB.MapUnlockRequest> _encodemapunlockrequest;

        private static DecodeFunc<RB.MapUnlockRequest> _decodemapunlockreq;

        #endregion MapUnlockRequest

        #region MapUnlockResponse
        private static ToDictionaryFunc<Dictionary<string, object>, RB.MapUnlockResponse> _fromdictionarym1;

        private static DictionaryToFunc<RB.MapUnlockResponse> _tdictionarym1;

        private static ToJsonFunc<RB.MapUnlockResponse> _fromjsonmapunlockres;

        private static JsonToFunc<RB.MapUnlockResponse> _tojsonmapunlockresp;

        private static ToByteFunc<RB.MapUnlockResponse> _frombytemapunlockre1;

        private static ByteToFunc<RB.MapUnlockResponse> _tobytemapunlockresp;

        private static EncodeFunc<RB.MapUnlockResponse> _encodemapunlockrespons;

        private static DecodeFunc<RB.MapUnlockResponse> _decodemapunlockresp;

        #endregion MapUnlockResponse

        #region RankRequest
        private static ToDictionaryFunc<Dictionary<string, object>, RB.RankRequest> _fromdictionaryr1;

        private static DictionaryToFunc<RB.RankRequest> _tdictionaryr1;

        private static ToJsonFunc<RB.RankRequest> _fromjsonrankrequest;

        private static JsonToFunc<RB.RankRequest> _tojsonrankrequest;

        private static ToByteFunc<RB.RankRequest> _frombyterankrequest;

        private static ByteToFunc<RB.RankRequest> _tobyterankrequest;

        private static EncodeFunc<RB.RankRequest> _encoderankrequest;

        private static DecodeFunc<RB.RankRequest> _decoderankrequest;

        #endregion RankRequest

        #region RankResponse
        private static ToDictionaryFunc<Dictionary<string, object>, RB.RankResponse> _fromdictionaryr2;

        private static DictionaryToFunc<RB.RankResponse> _tdictionaryr2;

        private static ToJsonFunc<RB.RankResponse> _fromjsonrankresponse;

        private static JsonToFunc<RB.RankResponse> _tojsonrankresponse;

        private static ToByteFunc<RB.RankResponse> _frombyterankresponse;

        private static ByteToFunc<RB.RankResponse> _tobyterankresponse;

        private static EncodeFunc<RB.RankResponse> _encoderankresponse;

        private static DecodeFunc<RB.RankResponse> _decoderankresponse;

        #endregion RankResponse

        #region MyRankRequest
        private static ToDictionaryFunc<Dictionary<string, object>, RB.MyRankRequest> _fromdictionarym2;

        private static DictionaryToFunc<RB.MyRankRequest> _tdictionarym2;

        private static ToJsonFunc<RB.MyRankRequest> _fromjsonmyrankreques;

        private static JsonToFunc<RB.MyRankRequest> _tojsonmyrankrequest;

        private static ToByteFunc<RB.MyRankRequest> _frombytemyrankreque;

        private static ByteToFunc<RB.MyRankRequest> _tobytemyrankreques;

        private static EncodeFunc<RB.MyRankRequest> _encodemyrankrequest;

        private static DecodeFunc<RB.MyRankRequest> _decodemyrankreques;

        #endregion MyRankRequest

        #region RankData
        /// <summary>
        /// RB.RankData has its own slots. Fields for RankResponse and MyRankRequest do not share
        /// these delegates.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.RankData> _fromdictionaryr3;

        private static DictionaryToFunc<RB.RankData> _tdictionaryr3;

        private static ToJsonFunc<RB.RankData> _fromjsonrankdata;

        private static JsonToFunc<RB.RankData> _tojsonrankdata;

        private static ToByteFunc<RB.RankData> _frombyterankdata;

        private static ByteToFunc<RB.RankData> _tobyterankdata;

        private static EncodeFunc<RB.RankData> _encoderankdata;

        private static DecodeFunc<RB.RankData> _decoderankdata;

        #endregion RankData

    }
}
