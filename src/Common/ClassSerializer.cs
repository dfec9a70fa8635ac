/*
 * Holds the converter table of the static class ClassSerializer as private static delegate fields,
 * one group per type. The types come from DataClass, from RB, from Common.LoginService and
 * Common.RegisterService, and a set of unqualified types such as Packet and the Wp-prefixed ones.
 * The fields carry no behavior of their own: whichever member assigns a delegate decides how that
 * type is converted, and whichever member invokes it gets that behavior. Since class and fields
 * are static, each field exists once per process and every reader sees the latest assignment. The
 * using directive supplies Dictionary<string, object> for every ToDictionaryFunc field.
 */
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
        /// file, so each stays null until something assigns it.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.BillingData> _toDictionaryBillingData;

        /// <summary>
        /// DictionaryToFunc names only the target type, whereas the ToDictionary slot above also
        /// names Dictionary&lt;string, object&gt;. Nothing in the two declarations makes the
        /// compiler check that converting a BillingData one way and back yields an equal object;
        /// that depends wholly on the two delegates assigned.
        /// </summary>
        private static DictionaryToFunc<DataClass.BillingData> _fromDictionaryBillingData;

        /// <summary>
        /// JSON, dictionary and byte forms each have their own slot, so assigning
        /// _toDictionaryBillingData leaves this field null. Every slot a caller invokes has to be
        /// assigned on its own.
        /// </summary>
        private static ToJsonFunc<DataClass.BillingData> _toJsonBillingData;

        /// <summary>
        /// Inverse of _toJsonBillingData for the same type. The pair is linked only by the shared
        /// type argument, so the JSON one writes and the JSON the other accepts are whatever their
        /// assigned delegates decide.
        /// </summary>
        private static JsonToFunc<DataClass.BillingData> _fromJsonBillingData;

        /// <summary>
        /// Byte conversion here is kept apart from the encode and decode slots below, even though
        /// both pairs handle DataClass.BillingData. Which pair a caller reads decides which
        /// delegate runs, and the declarations do not say the two pairs produce the same bytes.
        /// </summary>
        private static ToByteFunc<DataClass.BillingData> _toByteBillingData;

        /// <summary>
        /// A delegate stored here is what every later reader in the process gets. A caller that
        /// copied the old delegate into a local before a reassignment keeps calling the old one
        /// until it reads the field again.
        /// </summary>
        private static ByteToFunc<DataClass.BillingData> _fromByteBillingData;

        /// <summary>
        /// If this slot is filled with += instead of =, the delegates are combined and invocation
        /// runs each of them in order. For a delegate type with a return value, only the last one's
        /// result comes back.
        /// </summary>
        private static EncodeFunc<DataClass.BillingData> _encodeBillingData;

        /// <summary>
        /// Calling this field while it is still null throws NullReferenceException, because
        /// invoking a null delegate dereferences null. A caller that may run before assignment can
        /// test the field first or call it through ?.Invoke.
        /// </summary>
        private static DecodeFunc<DataClass.BillingData> _decodeBillingData;

        #endregion BillingData

        #region BuildConfigData
        /// <summary>
        /// DataClass.BuildConfigData gets the same layout as the group above. The field suffix is
        /// the type's simple name, a rule every group follows except the two Common.LoginService
        /// groups and the Common.RegisterService request group, which prepend the service name.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.BuildConfigData> _toDictionaryBuildConfigData;

        /// <summary>
        /// Turning a dictionary back into BuildConfigData runs only the delegate in this field. The
        /// ToDictionary slot above is never consulted, so assigning that one does not make this
        /// direction work.
        /// </summary>
        private static DictionaryToFunc<DataClass.BuildConfigData> _fromDictionaryBuildConfigData;

        /// <summary>
        /// Holds the JSON writer for BuildConfigData independently of its byte and dictionary
        /// writers; replacing it changes the JSON form alone.
        /// </summary>
        private static ToJsonFunc<DataClass.BuildConfigData> _toJsonBuildConfigData;

        private static JsonToFunc<DataClass.BuildConfigData> _fromJsonBuildConfigData;

        private static ToByteFunc<DataClass.BuildConfigData> _toByteBuildConfigData;

        private static ByteToFunc<DataClass.BuildConfigData> _fromByteBuildConfigData;

        private static EncodeFunc<DataClass.BuildConfigData> _encodeBuildConfigData;

        private static DecodeFunc<DataClass.BuildConfigData> _decodeBuildConfigData;

        #endregion BuildConfigData

        #region ColorData
        /// <summary>
        /// Each ColorData slot is its own field, so converters for this type can be assigned,
        /// replaced or cleared to null without affecting any other group.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.ColorData> _toDictionaryColorData;

        private static DictionaryToFunc<DataClass.ColorData> _fromDictionaryColorData;

        private static ToJsonFunc<DataClass.ColorData> _toJsonColorData;

        private static JsonToFunc<DataClass.ColorData> _fromJsonColorData;

        private static ToByteFunc<DataClass.ColorData> _toByteColorData;

        private static ByteToFunc<DataClass.ColorData> _fromByteColorData;

        private static EncodeFunc<DataClass.ColorData> _encodeColorData;

        private static DecodeFunc<DataClass.ColorData> _decodeColorData;

        #endregion ColorData

        #region CommonConfigData
        /// <summary>
        /// No field in this class has an initializer, so declaration order has no runtime effect.
        /// Moving the CommonConfigData group or any other region changes layout only.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.CommonConfigData> _toDictionaryCommonConfigData;

        private static DictionaryToFunc<DataClass.CommonConfigData> _fromDictionaryCommonConfigData;

        private static ToJsonFunc<DataClass.CommonConfigData> _toJsonCommonConfigData;

        private static JsonToFunc<DataClass.CommonConfigData> _fromJsonCommonConfigData;

        private static ToByteFunc<DataClass.CommonConfigData> _toByteCommonConfigData;

        private static ByteToFunc<DataClass.CommonConfigData> _fromByteCommonConfigData;

        private static EncodeFunc<DataClass.CommonConfigData> _encodeCommonConfigData;

        private static DecodeFunc<DataClass.CommonConfigData> _decodeCommonConfigData;

        #endregion CommonConfigData

        #region SceneData
        /// <summary>
        /// Every ToDictionary slot works with Dictionary&lt;string, object&gt;, whose values are
        /// typed object. A value-type member of SceneData, such as an int, is boxed when stored and
        /// must be unboxed to exactly int; unboxing it as long throws InvalidCastException.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.SceneData> _toDictionarySceneData;

        private static DictionaryToFunc<DataClass.SceneData> _fromDictionarySceneData;

        private static ToJsonFunc<DataClass.SceneData> _toJsonSceneData;

        private static JsonToFunc<DataClass.SceneData> _fromJsonSceneData;

        private static ToByteFunc<DataClass.SceneData> _toByteSceneData;

        private static ByteToFunc<DataClass.SceneData> _fromByteSceneData;

        private static EncodeFunc<DataClass.SceneData> _encodeSceneData;

        private static DecodeFunc<DataClass.SceneData> _decodeSceneData;

        #endregion SceneData

        #region ShopData
        /// <summary>
        /// A Dictionary&lt;string, object&gt; built with the default comparer has case-sensitive
        /// keys. A ShopData dictionary holding "Id" does not answer a lookup for "id": the indexer
        /// throws KeyNotFoundException and TryGetValue returns false.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.ShopData> _toDictionaryShopData;

        private static DictionaryToFunc<DataClass.ShopData> _fromDictionaryShopData;

        private static ToJsonFunc<DataClass.ShopData> _toJsonShopData;

        private static JsonToFunc<DataClass.ShopData> _fromJsonShopData;

        private static ToByteFunc<DataClass.ShopData> _toByteShopData;

        private static ByteToFunc<DataClass.ShopData> _fromByteShopData;

        private static EncodeFunc<DataClass.ShopData> _encodeShopData;

        private static DecodeFunc<DataClass.ShopData> _decodeShopData;

        #endregion ShopData

        #region PriceData
        /// <summary>
        /// PriceData and the next group's PriceDatas differ by one letter but are separate type
        /// arguments. A caller choosing a field by name must take the one whose type matches the
        /// value it holds, since the two groups are filled independently.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.PriceData> _toDictionaryPriceData;

        private static DictionaryToFunc<DataClass.PriceData> _fromDictionaryPriceData;

        private static ToJsonFunc<DataClass.PriceData> _toJsonPriceData;

        private static JsonToFunc<DataClass.PriceData> _fromJsonPriceData;

        private static ToByteFunc<DataClass.PriceData> _toBytePriceData;

        private static ByteToFunc<DataClass.PriceData> _fromBytePriceData;

        private static EncodeFunc<DataClass.PriceData> _encodePriceData;

        private static DecodeFunc<DataClass.PriceData> _decodePriceData;

        #endregion PriceData

        #region PriceDatas
        /// <summary>
        /// DataClass.PriceDatas has its own slots, so a converter assigned for PriceData does
        /// nothing for it; both groups need their own assignments.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.PriceDatas> _toDictionaryPriceDatas;

        private static DictionaryToFunc<DataClass.PriceDatas> _fromDictionaryPriceDatas;

        private static ToJsonFunc<DataClass.PriceDatas> _toJsonPriceDatas;

        private static JsonToFunc<DataClass.PriceDatas> _fromJsonPriceDatas;

        private static ToByteFunc<DataClass.PriceDatas> _toBytePriceDatas;

        private static ByteToFunc<DataClass.PriceDatas> _fromBytePriceDatas;

        private static EncodeFunc<DataClass.PriceDatas> _encodePriceDatas;

        private static DecodeFunc<DataClass.PriceDatas> _decodePriceDatas;

        #endregion PriceDatas

        #region SoundData
        /// <summary>
        /// No [ThreadStatic] attribute appears on these fields, so every thread reads and writes
        /// the same SoundData slots.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.SoundData> _toDictionarySoundData;

        private static DictionaryToFunc<DataClass.SoundData> _fromDictionarySoundData;

        private static ToJsonFunc<DataClass.SoundData> _toJsonSoundData;

        private static JsonToFunc<DataClass.SoundData> _fromJsonSoundData;

        private static ToByteFunc<DataClass.SoundData> _toByteSoundData;

        private static ByteToFunc<DataClass.SoundData> _fromByteSoundData;

        private static EncodeFunc<DataClass.SoundData> _encodeSoundData;

        private static DecodeFunc<DataClass.SoundData> _decodeSoundData;

        #endregion SoundData

        #region TextData
        /// <summary>
        /// The fields are not readonly, so any member of ClassSerializer may assign the TextData
        /// slots at any time, not only while the type is being initialized.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TextData> _toDictionaryTextData;

        private static DictionaryToFunc<DataClass.TextData> _fromDictionaryTextData;

        private static ToJsonFunc<DataClass.TextData> _toJsonTextData;

        private static JsonToFunc<DataClass.TextData> _fromJsonTextData;

        private static ToByteFunc<DataClass.TextData> _toByteTextData;

        private static ByteToFunc<DataClass.TextData> _fromByteTextData;

        private static EncodeFunc<DataClass.TextData> _encodeTextData;

        private static DecodeFunc<DataClass.TextData> _decodeTextData;

        #endregion TextData

        #region CrashReportRequest
        /// <summary>
        /// CrashReportRequest is written unqualified, as are the Point, Packet and Wp types further
        /// down. With System.Collections.Generic as the only using directive, the name resolves by
        /// ordinary lookup from inside namespace Common.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, CrashReportRequest> _toDictionaryCrashReportRequest;

        private static DictionaryToFunc<CrashReportRequest> _fromDictionaryCrashReportRequest;

        private static ToJsonFunc<CrashReportRequest> _toJsonCrashReportRequest;

        private static JsonToFunc<CrashReportRequest> _fromJsonCrashReportRequest;

        private static ToByteFunc<CrashReportRequest> _toByteCrashReportRequest;

        private static ByteToFunc<CrashReportRequest> _fromByteCrashReportRequest;

        private static EncodeFunc<CrashReportRequest> _encodeCrashReportRequest;

        private static DecodeFunc<CrashReportRequest> _decodeCrashReportRequest;

        #endregion CrashReportRequest

        #region CrashReportResponse
        /// <summary>
        /// Request and response types keep separate groups. Filling the CrashReportRequest slots
        /// leaves every CrashReportResponse slot null until it is assigned too.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, CrashReportResponse> _toDictionaryCrashReportResponse;

        private static DictionaryToFunc<CrashReportResponse> _fromDictionaryCrashReportResponse;

        private static ToJsonFunc<CrashReportResponse> _toJsonCrashReportResponse;

        private static JsonToFunc<CrashReportResponse> _fromJsonCrashReportResponse;

        private static ToByteFunc<CrashReportResponse> _toByteCrashReportResponse;

        private static ByteToFunc<CrashReportResponse> _fromByteCrashReportResponse;

        private static EncodeFunc<CrashReportResponse> _encodeCrashReportResponse;

        private static DecodeFunc<CrashReportResponse> _decodeCrashReportResponse;

        #endregion CrashReportResponse

        #region PaymentRequest
        /// <summary>
        /// A delegate bound to an instance method, or a lambda that captures variables, keeps its
        /// target reachable for as long as a static field like this one refers to it. Assigning
        /// null releases that reference.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, PaymentRequest> _toDictionaryPaymentRequest;

        private static DictionaryToFunc<PaymentRequest> _fromDictionaryPaymentRequest;

        private static ToJsonFunc<PaymentRequest> _toJsonPaymentRequest;

        private static JsonToFunc<PaymentRequest> _fromJsonPaymentRequest;

        private static ToByteFunc<PaymentRequest> _toBytePaymentRequest;

        private static ByteToFunc<PaymentRequest> _fromBytePaymentRequest;

        private static EncodeFunc<PaymentRequest> _encodePaymentRequest;

        private static DecodeFunc<PaymentRequest> _decodePaymentRequest;

        #endregion PaymentRequest

        #region PaymentResponse
        /// <summary>
        /// PaymentResponse follows the same eight-slot pattern. Reading a slot that was never
        /// assigned yields null, not a default converter, since nothing in this class supplies one.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, PaymentResponse> _toDictionaryPaymentResponse;

        private static DictionaryToFunc<PaymentResponse> _fromDictionaryPaymentResponse;

        private static ToJsonFunc<PaymentResponse> _toJsonPaymentResponse;

        private static JsonToFunc<PaymentResponse> _fromJsonPaymentResponse;

        private static ToByteFunc<PaymentResponse> _toBytePaymentResponse;

        private static ByteToFunc<PaymentResponse> _fromBytePaymentResponse;

        private static EncodeFunc<PaymentResponse> _encodePaymentResponse;

        private static DecodeFunc<PaymentResponse> _decodePaymentResponse;

        #endregion PaymentResponse

        #region PaymentCompleteRequest
        /// <summary>
        /// PaymentCompleteRequest has its own type argument. A delegate written for PaymentRequest
        /// fits these fields only if the delegate types allow that conversion; the type argument
        /// alone does not relate the two request types.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, PaymentCompleteRequest> _toDictionaryPaymentCompleteRequest;

        private static DictionaryToFunc<PaymentCompleteRequest> _fromDictionaryPaymentCompleteRequest;

        private static ToJsonFunc<PaymentCompleteRequest> _toJsonPaymentCompleteRequest;

        private static JsonToFunc<PaymentCompleteRequest> _fromJsonPaymentCompleteRequest;

        private static ToByteFunc<PaymentCompleteRequest> _toBytePaymentCompleteRequest;

        private static ByteToFunc<PaymentCompleteRequest> _fromBytePaymentCompleteRequest;

        private static EncodeFunc<PaymentCompleteRequest> _encodePaymentCompleteRequest;

        private static DecodeFunc<PaymentCompleteRequest> _decodePaymentCompleteRequest;

        #endregion PaymentCompleteRequest

        #region PaymentCompleteResponse
        /// <summary>
        /// Each PaymentCompleteResponse slot is private, so only members of ClassSerializer can
        /// read or assign it. Code outside the class reaches the converters only through whatever
        /// ClassSerializer members expose them.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, PaymentCompleteResponse> _toDictionaryPaymentCompleteResponse;

        private static DictionaryToFunc<PaymentCompleteResponse> _fromDictionaryPaymentCompleteResponse;

        private static ToJsonFunc<PaymentCompleteResponse> _toJsonPaymentCompleteResponse;

        private static JsonToFunc<PaymentCompleteResponse> _fromJsonPaymentCompleteResponse;

        private static ToByteFunc<PaymentCompleteResponse> _toBytePaymentCompleteResponse;

        private static ByteToFunc<PaymentCompleteResponse> _fromBytePaymentCompleteResponse;

        private static EncodeFunc<PaymentCompleteResponse> _encodePaymentCompleteResponse;

        private static DecodeFunc<PaymentCompleteResponse> _decodePaymentCompleteResponse;

        #endregion PaymentCompleteResponse

        #region PaymentAlreadyHasRequest
        /// <summary>
        /// PaymentAlreadyHasRequest repeats the unqualified naming of the payment types above, so
        /// it also resolves through namespace Common rather than through a using directive.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, PaymentAlreadyHasRequest> _toDictionaryPaymentAlreadyHasRequest;

        private static DictionaryToFunc<PaymentAlreadyHasRequest> _fromDictionaryPaymentAlreadyHasRequest;

        private static ToJsonFunc<PaymentAlreadyHasRequest> _toJsonPaymentAlreadyHasRequest;

        private static JsonToFunc<PaymentAlreadyHasRequest> _fromJsonPaymentAlreadyHasRequest;

        private static ToByteFunc<PaymentAlreadyHasRequest> _toBytePaymentAlreadyHasRequest;

        private static ByteToFunc<PaymentAlreadyHasRequest> _fromBytePaymentAlreadyHasRequest;

        private static EncodeFunc<PaymentAlreadyHasRequest> _encodePaymentAlreadyHasRequest;

        private static DecodeFunc<PaymentAlreadyHasRequest> _decodePaymentAlreadyHasRequest;

        #endregion PaymentAlreadyHasRequest

        #region PaymentAlreadyHasResponse
        /// <summary>
        /// Two delegates compare equal when they wrap the same method on the same target.
        /// Reassigning a PaymentAlreadyHasResponse slot with an equal delegate therefore leaves its
        /// behavior unchanged.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, PaymentAlreadyHasResponse> _toDictionaryPaymentAlreadyHasResponse;

        private static DictionaryToFunc<PaymentAlreadyHasResponse> _fromDictionaryPaymentAlreadyHasResponse;

        private static ToJsonFunc<PaymentAlreadyHasResponse> _toJsonPaymentAlreadyHasResponse;

        private static JsonToFunc<PaymentAlreadyHasResponse> _fromJsonPaymentAlreadyHasResponse;

        private static ToByteFunc<PaymentAlreadyHasResponse> _toBytePaymentAlreadyHasResponse;

        private static ByteToFunc<PaymentAlreadyHasResponse> _fromBytePaymentAlreadyHasResponse;

        private static EncodeFunc<PaymentAlreadyHasResponse> _encodePaymentAlreadyHasResponse;

        private static DecodeFunc<PaymentAlreadyHasResponse> _decodePaymentAlreadyHasResponse;

        #endregion PaymentAlreadyHasResponse

        #region ServerPolicyRequest
        /// <summary>
        /// ServerPolicyRequest, ServerPolicyResponse and DataClass.ServerPolicy further down are
        /// three distinct types with three separate groups. The first two are unqualified, and only
        /// the last is reached through DataClass.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, ServerPolicyRequest> _toDictionaryServerPolicyRequest;

        private static DictionaryToFunc<ServerPolicyRequest> _fromDictionaryServerPolicyRequest;

        private static ToJsonFunc<ServerPolicyRequest> _toJsonServerPolicyRequest;

        private static JsonToFunc<ServerPolicyRequest> _fromJsonServerPolicyRequest;

        private static ToByteFunc<ServerPolicyRequest> _toByteServerPolicyRequest;

        private static ByteToFunc<ServerPolicyRequest> _fromByteServerPolicyRequest;

        private static EncodeFunc<ServerPolicyRequest> _encodeServerPolicyRequest;

        private static DecodeFunc<ServerPolicyRequest> _decodeServerPolicyRequest;

        #endregion ServerPolicyRequest

        #region ServerPolicyResponse
        /// <summary>
        /// Setting a ServerPolicyResponse slot to null, or leaving it unassigned, makes any direct
        /// invocation of it throw NullReferenceException.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, ServerPolicyResponse> _toDictionaryServerPolicyResponse;

        private static DictionaryToFunc<ServerPolicyResponse> _fromDictionaryServerPolicyResponse;

        private static ToJsonFunc<ServerPolicyResponse> _toJsonServerPolicyResponse;

        private static JsonToFunc<ServerPolicyResponse> _fromJsonServerPolicyResponse;

        private static ToByteFunc<ServerPolicyResponse> _toByteServerPolicyResponse;

        private static ByteToFunc<ServerPolicyResponse> _fromByteServerPolicyResponse;

        private static EncodeFunc<ServerPolicyResponse> _encodeServerPolicyResponse;

        private static DecodeFunc<ServerPolicyResponse> _decodeServerPolicyResponse;

        #endregion ServerPolicyResponse

        #region AssetBundleVersionData
        /// <summary>
        /// AssetBundleVersionData sits among DataClass types, so its slots are typed with the
        /// DataClass qualifier. A type of the same simple name elsewhere would not fit these
        /// fields.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.AssetBundleVersionData> _toDictionaryAssetBundleVersionData;

        private static DictionaryToFunc<DataClass.AssetBundleVersionData> _fromDictionaryAssetBundleVersionData;

        private static ToJsonFunc<DataClass.AssetBundleVersionData> _toJsonAssetBundleVersionData;

        private static JsonToFunc<DataClass.AssetBundleVersionData> _fromJsonAssetBundleVersionData;

        private static ToByteFunc<DataClass.AssetBundleVersionData> _toByteAssetBundleVersionData;

        private static ByteToFunc<DataClass.AssetBundleVersionData> _fromByteAssetBundleVersionData;

        private static EncodeFunc<DataClass.AssetBundleVersionData> _encodeAssetBundleVersionData;

        private static DecodeFunc<DataClass.AssetBundleVersionData> _decodeAssetBundleVersionData;

        #endregion AssetBundleVersionData

        #region Hash128Data
        /// <summary>
        /// Hash128Data gets the same dictionary, JSON, byte, encode and decode slots as every other
        /// group. Its values reach the ToDictionary slot's Dictionary&lt;string, object&gt; only as
        /// object, with the boxing rule noted for SceneData.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.Hash128Data> _toDictionaryHash128Data;

        private static DictionaryToFunc<DataClass.Hash128Data> _fromDictionaryHash128Data;

        private static ToJsonFunc<DataClass.Hash128Data> _toJsonHash128Data;

        private static JsonToFunc<DataClass.Hash128Data> _fromJsonHash128Data;

        private static ToByteFunc<DataClass.Hash128Data> _toByteHash128Data;

        private static ByteToFunc<DataClass.Hash128Data> _fromByteHash128Data;

        private static EncodeFunc<DataClass.Hash128Data> _encodeHash128Data;

        private static DecodeFunc<DataClass.Hash128Data> _decodeHash128Data;

        #endregion Hash128Data

        #region Point3
        /// <summary>
        /// Point3 and the later Point are separate type arguments with separate groups. In a text
        /// search, the suffix after the slot prefix is what tells _toBytePoint3 apart from
        /// _toBytePoint.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, Point3> _toDictionaryPoint3;

        private static DictionaryToFunc<Point3> _fromDictionaryPoint3;

        private static ToJsonFunc<Point3> _toJsonPoint3;

        private static JsonToFunc<Point3> _fromJsonPoint3;

        private static ToByteFunc<Point3> _toBytePoint3;

        private static ByteToFunc<Point3> _fromBytePoint3;

        private static EncodeFunc<Point3> _encodePoint3;

        private static DecodeFunc<Point3> _decodePoint3;

        #endregion Point3

        #region ServerPolicy
        /// <summary>
        /// DataClass.ServerPolicy uses the bare ServerPolicy suffix. The request and response types
        /// above avoid a clash only because their suffixes carry Request and Response.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.ServerPolicy> _toDictionaryServerPolicy;

        private static DictionaryToFunc<DataClass.ServerPolicy> _fromDictionaryServerPolicy;

        private static ToJsonFunc<DataClass.ServerPolicy> _toJsonServerPolicy;

        private static JsonToFunc<DataClass.ServerPolicy> _fromJsonServerPolicy;

        private static ToByteFunc<DataClass.ServerPolicy> _toByteServerPolicy;

        private static ByteToFunc<DataClass.ServerPolicy> _fromByteServerPolicy;

        private static EncodeFunc<DataClass.ServerPolicy> _encodeServerPolicy;

        private static DecodeFunc<DataClass.ServerPolicy> _decodeServerPolicy;

        #endregion ServerPolicy

        #region LoginRequest
        /// <summary>
        /// Common.LoginService.LoginRequest is written fully qualified, and its fields carry the
        /// LoginService prefix. RB.LoginRequest further down uses the bare LoginRequest suffix, and
        /// because C# rejects two members of one name in a class, the prefix is what keeps these
        /// field names apart.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, Common.LoginService.LoginRequest> _toDictionaryLoginServiceLoginRequest;

        private static DictionaryToFunc<Common.LoginService.LoginRequest> _fromDictionaryLoginServiceLoginRequest;

        private static ToJsonFunc<Common.LoginService.LoginRequest> _toJsonLoginServiceLoginRequest;

        private static JsonToFunc<Common.LoginService.LoginRequest> _fromJsonLoginServiceLoginRequest;

        private static ToByteFunc<Common.LoginService.LoginRequest> _toByteLoginServiceLoginRequest;

        private static ByteToFunc<Common.LoginService.LoginRequest> _fromByteLoginServiceLoginRequest;

        private static EncodeFunc<Common.LoginService.LoginRequest> _encodeLoginServiceLoginRequest;

        private static DecodeFunc<Common.LoginService.LoginRequest> _decodeLoginServiceLoginRequest;

        #endregion LoginRequest

        #region LoginResponse
        /// <summary>
        /// The LoginService prefix applies here too. _toDictionaryLoginServiceLoginResponse and the
        /// later _toDictionaryLoginResponse belong to different types and are assigned
        /// independently.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, Common.LoginService.LoginResponse> _toDictionaryLoginServiceLoginResponse;

        private static DictionaryToFunc<Common.LoginService.LoginResponse> _fromDictionaryLoginServiceLoginResponse;

        private static ToJsonFunc<Common.LoginService.LoginResponse> _toJsonLoginServiceLoginResponse;

        private static JsonToFunc<Common.LoginService.LoginResponse> _fromJsonLoginServiceLoginResponse;

        private static ToByteFunc<Common.LoginService.LoginResponse> _toByteLoginServiceLoginResponse;

        private static ByteToFunc<Common.LoginService.LoginResponse> _fromByteLoginServiceLoginResponse;

        private static EncodeFunc<Common.LoginService.LoginResponse> _encodeLoginServiceLoginResponse;

        private static DecodeFunc<Common.LoginService.LoginResponse> _decodeLoginServiceLoginResponse;

        #endregion LoginResponse

        #region RegisterRequest
        /// <summary>
        /// Common.RegisterService.RegisterRequest and RB.RegisterRequest both have a region titled
        /// RegisterRequest; their field types come from the two namespaces.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, Common.RegisterService.RegisterRequest> _toDictionaryRegisterServiceRegisterRequest;

        private static DictionaryToFunc<Common.RegisterService.RegisterRequest> _fromDictionaryRegisterServiceRegisterRequest;

        private static ToJsonFunc<Common.RegisterService.RegisterRequest> _toJsonRegisterServiceRegisterRequest;

        private static JsonToFunc<Common.RegisterService.RegisterRequest> _fromJsonRegisterServiceRegisterRequest;

        private static ToByteFunc<Common.RegisterService.RegisterRequest> _toByteRegisterServiceRegisterRequest;

        private static ByteToFunc<Common.RegisterService.RegisterRequest> _fromByteRegisterServiceRegisterRequest;

        private static EncodeFunc<Common.RegisterService.RegisterRequest> _encodeRegisterServiceRegisterRequest;

        private static DecodeFunc<Common.RegisterService.RegisterRequest> _decodeRegisterServiceRegisterRequest;

        #endregion RegisterRequest

        #region RegisterResponse
        /// <summary>
        /// Common.RegisterService.RegisterResponse takes the bare RegisterResponse suffix, unlike
        /// the request group above, which carries RegisterService. Any other group given that same
        /// suffix would clash with these names and fail to compile.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, Common.RegisterService.RegisterResponse> _toDictionaryRegisterResponse;

        private static DictionaryToFunc<Common.RegisterService.RegisterResponse> _fromDictionaryRegisterResponse;

        private static ToJsonFunc<Common.RegisterService.RegisterResponse> _toJsonRegisterResponse;

        private static JsonToFunc<Common.RegisterService.RegisterResponse> _fromJsonRegisterResponse;

        private static ToByteFunc<Common.RegisterService.RegisterResponse> _toByteRegisterResponse;

        private static ByteToFunc<Common.RegisterService.RegisterResponse> _fromByteRegisterResponse;

        private static EncodeFunc<Common.RegisterService.RegisterResponse> _encodeRegisterResponse;

        private static DecodeFunc<Common.RegisterService.RegisterResponse> _decodeRegisterResponse;

        #endregion RegisterResponse

        #region Point
        /// <summary>
        /// Point is unqualified and distinct from Point3; a converter assigned here does not fill
        /// the Point3 slots.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, Point> _toDictionaryPoint;

        private static DictionaryToFunc<Point> _fromDictionaryPoint;

        private static ToJsonFunc<Point> _toJsonPoint;

        private static JsonToFunc<Point> _fromJsonPoint;

        private static ToByteFunc<Point> _toBytePoint;

        private static ByteToFunc<Point> _fromBytePoint;

        private static EncodeFunc<Point> _encodePoint;

        private static DecodeFunc<Point> _decodePoint;

        #endregion Point

        #region Packet
        /// <summary>
        /// Packet has the full set of slots like every other type. Its byte slots and encode slots
        /// are separate fields, so filling one pair leaves the other null.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, Packet> _toDictionaryPacket;

        private static DictionaryToFunc<Packet> _fromDictionaryPacket;

        private static ToJsonFunc<Packet> _toJsonPacket;

        private static JsonToFunc<Packet> _fromJsonPacket;

        private static ToByteFunc<Packet> _toBytePacket;

        private static ByteToFunc<Packet> _fromBytePacket;

        private static EncodeFunc<Packet> _encodePacket;

        private static DecodeFunc<Packet> _decodePacket;

        #endregion Packet

        #region WpFightEventBase
        /// <summary>
        /// WpFightEventBase has its own group apart from WpFightEventData below. The two groups are
        /// filled independently, and a caller picks between them by which field it reads.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, WpFightEventBase> _toDictionaryWpFightEventBase;

        private static DictionaryToFunc<WpFightEventBase> _fromDictionaryWpFightEventBase;

        private static ToJsonFunc<WpFightEventBase> _toJsonWpFightEventBase;

        private static JsonToFunc<WpFightEventBase> _fromJsonWpFightEventBase;

        private static ToByteFunc<WpFightEventBase> _toByteWpFightEventBase;

        private static ByteToFunc<WpFightEventBase> _fromByteWpFightEventBase;

        private static EncodeFunc<WpFightEventBase> _encodeWpFightEventBase;

        private static DecodeFunc<WpFightEventBase> _decodeWpFightEventBase;

        #endregion WpFightEventBase

        #region WpLogin
        /// <summary>
        /// WpLogin is unqualified and unrelated by type argument to either LoginRequest group. Its
        /// slots neither share delegates with those groups nor clash with their names.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, WpLogin> _toDictionaryWpLogin;

        private static DictionaryToFunc<WpLogin> _fromDictionaryWpLogin;

        private static ToJsonFunc<WpLogin> _toJsonWpLogin;

        private static JsonToFunc<WpLogin> _fromJsonWpLogin;

        private static ToByteFunc<WpLogin> _toByteWpLogin;

        private static ByteToFunc<WpLogin> _fromByteWpLogin;

        private static EncodeFunc<WpLogin> _encodeWpLogin;

        private static DecodeFunc<WpLogin> _decodeWpLogin;

        #endregion WpLogin

        #region WpCharMove
        /// <summary>
        /// Each WpCharMove slot holds at most one delegate reference at a time, possibly multicast.
        /// An assignment with = replaces whatever was there, including any delegates combined
        /// earlier with +=.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, WpCharMove> _toDictionaryWpCharMove;

        private static DictionaryToFunc<WpCharMove> _fromDictionaryWpCharMove;

        private static ToJsonFunc<WpCharMove> _toJsonWpCharMove;

        private static JsonToFunc<WpCharMove> _fromJsonWpCharMove;

        private static ToByteFunc<WpCharMove> _toByteWpCharMove;

        private static ByteToFunc<WpCharMove> _fromByteWpCharMove;

        private static EncodeFunc<WpCharMove> _encodeWpCharMove;

        private static DecodeFunc<WpCharMove> _decodeWpCharMove;

        #endregion WpCharMove

        #region WpFightReady
        /// <summary>
        /// WpFightReady follows the common layout. As with every slot here, the compiler checks
        /// only that an assigned delegate matches the field's delegate type, not what the delegate
        /// does with a WpFightReady.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, WpFightReady> _toDictionaryWpFightReady;

        private static DictionaryToFunc<WpFightReady> _fromDictionaryWpFightReady;

        private static ToJsonFunc<WpFightReady> _toJsonWpFightReady;

        private static JsonToFunc<WpFightReady> _fromJsonWpFightReady;

        private static ToByteFunc<WpFightReady> _toByteWpFightReady;

        private static ByteToFunc<WpFightReady> _fromByteWpFightReady;

        private static EncodeFunc<WpFightReady> _encodeWpFightReady;

        private static DecodeFunc<WpFightReady> _decodeWpFightReady;

        #endregion WpFightReady

        #region WpFightEventData
        /// <summary>
        /// WpFightEventData is a separate type argument from WpFightEventBase above, so the two
        /// groups' delegates are assigned independently.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, WpFightEventData> _toDictionaryWpFightEventData;

        private static DictionaryToFunc<WpFightEventData> _fromDictionaryWpFightEventData;

        private static ToJsonFunc<WpFightEventData> _toJsonWpFightEventData;

        private static JsonToFunc<WpFightEventData> _fromJsonWpFightEventData;

        private static ToByteFunc<WpFightEventData> _toByteWpFightEventData;

        private static ByteToFunc<WpFightEventData> _fromByteWpFightEventData;

        private static EncodeFunc<WpFightEventData> _encodeWpFightEventData;

        private static DecodeFunc<WpFightEventData> _decodeWpFightEventData;

        #endregion WpFightEventData

        #region WpPing
        /// <summary>
        /// WpPing and WpPong in the next group are distinct type arguments. A delegate assigned to
        /// a WpPing slot says nothing about how WpPong is converted.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, WpPing> _toDictionaryWpPing;

        private static DictionaryToFunc<WpPing> _fromDictionaryWpPing;

        private static ToJsonFunc<WpPing> _toJsonWpPing;

        private static JsonToFunc<WpPing> _fromJsonWpPing;

        private static ToByteFunc<WpPing> _toByteWpPing;

        private static ByteToFunc<WpPing> _fromByteWpPing;

        private static EncodeFunc<WpPing> _encodeWpPing;

        private static DecodeFunc<WpPing> _decodeWpPing;

        #endregion WpPing

        #region WpPong
        /// <summary>
        /// WpPong gets a full group of its own, and reading any of its slots before assignment
        /// returns null.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, WpPong> _toDictionaryWpPong;

        private static DictionaryToFunc<WpPong> _fromDictionaryWpPong;

        private static ToJsonFunc<WpPong> _toJsonWpPong;

        private static JsonToFunc<WpPong> _fromJsonWpPong;

        private static ToByteFunc<WpPong> _toByteWpPong;

        private static ByteToFunc<WpPong> _fromByteWpPong;

        private static EncodeFunc<WpPong> _encodeWpPong;

        private static DecodeFunc<WpPong> _decodeWpPong;

        #endregion WpPong

        #region WpFightStart
        /// <summary>
        /// WpFightStart's decode slot and its ByteTo slot are both ways of getting a WpFightStart
        /// back, but they are separate fields, and a caller gets whichever delegate the field it
        /// reads holds.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, WpFightStart> _toDictionaryWpFightStart;

        private static DictionaryToFunc<WpFightStart> _fromDictionaryWpFightStart;

        private static ToJsonFunc<WpFightStart> _toJsonWpFightStart;

        private static JsonToFunc<WpFightStart> _fromJsonWpFightStart;

        private static ToByteFunc<WpFightStart> _toByteWpFightStart;

        private static ByteToFunc<WpFightStart> _fromByteWpFightStart;

        private static EncodeFunc<WpFightStart> _encodeWpFightStart;

        private static DecodeFunc<WpFightStart> _decodeWpFightStart;

        #endregion WpFightStart

        #region WpEventLog
        /// <summary>
        /// WpEventLog closes the unqualified Wp-prefixed groups. The groups after it return to
        /// DataClass types.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, WpEventLog> _toDictionaryWpEventLog;

        private static DictionaryToFunc<WpEventLog> _fromDictionaryWpEventLog;

        private static ToJsonFunc<WpEventLog> _toJsonWpEventLog;

        private static JsonToFunc<WpEventLog> _fromJsonWpEventLog;

        private static ToByteFunc<WpEventLog> _toByteWpEventLog;

        private static ByteToFunc<WpEventLog> _fromByteWpEventLog;

        private static EncodeFunc<WpEventLog> _encodeWpEventLog;

        private static DecodeFunc<WpEventLog> _decodeWpEventLog;

        #endregion WpEventLog

        #region UserMapData
        /// <summary>
        /// UserMapData and the later MapData are separate DataClass types. Each has its own slots,
        /// so converting one does not route through the other's delegates.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.UserMapData> _toDictionaryUserMapData;

        private static DictionaryToFunc<DataClass.UserMapData> _fromDictionaryUserMapData;

        private static ToJsonFunc<DataClass.UserMapData> _toJsonUserMapData;

        private static JsonToFunc<DataClass.UserMapData> _fromJsonUserMapData;

        private static ToByteFunc<DataClass.UserMapData> _toByteUserMapData;

        private static ByteToFunc<DataClass.UserMapData> _fromByteUserMapData;

        private static EncodeFunc<DataClass.UserMapData> _encodeUserMapData;

        private static DecodeFunc<DataClass.UserMapData> _decodeUserMapData;

        #endregion UserMapData

        #region UserGachaBoxData
        /// <summary>
        /// UserGachaBoxData and the later GachaBoxData are distinct type arguments with independent
        /// groups.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.UserGachaBoxData> _toDictionaryUserGachaBoxData;

        private static DictionaryToFunc<DataClass.UserGachaBoxData> _fromDictionaryUserGachaBoxData;

        private static ToJsonFunc<DataClass.UserGachaBoxData> _toJsonUserGachaBoxData;

        private static JsonToFunc<DataClass.UserGachaBoxData> _fromJsonUserGachaBoxData;

        private static ToByteFunc<DataClass.UserGachaBoxData> _toByteUserGachaBoxData;

        private static ByteToFunc<DataClass.UserGachaBoxData> _fromByteUserGachaBoxData;

        private static EncodeFunc<DataClass.UserGachaBoxData> _encodeUserGachaBoxData;

        private static DecodeFunc<DataClass.UserGachaBoxData> _decodeUserGachaBoxData;

        #endregion UserGachaBoxData

        #region UserItemData
        /// <summary>
        /// UserItemData and the later ItemData likewise keep separate slots; a delegate assigned
        /// for one type is not used for the other through these fields.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.UserItemData> _toDictionaryUserItemData;

        private static DictionaryToFunc<DataClass.UserItemData> _fromDictionaryUserItemData;

        private static ToJsonFunc<DataClass.UserItemData> _toJsonUserItemData;

        private static JsonToFunc<DataClass.UserItemData> _fromJsonUserItemData;

        private static ToByteFunc<DataClass.UserItemData> _toByteUserItemData;

        private static ByteToFunc<DataClass.UserItemData> _fromByteUserItemData;

        private static EncodeFunc<DataClass.UserItemData> _encodeUserItemData;

        private static DecodeFunc<DataClass.UserItemData> _decodeUserItemData;

        #endregion UserItemData

        #region ClientConfigData
        /// <summary>
        /// ClientConfigData joins CommonConfigData and BuildConfigData as a third config-named
        /// type. All three groups are separate and filled on their own.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.ClientConfigData> _toDictionaryClientConfigData;

        private static DictionaryToFunc<DataClass.ClientConfigData> _fromDictionaryClientConfigData;

        private static ToJsonFunc<DataClass.ClientConfigData> _toJsonClientConfigData;

        private static JsonToFunc<DataClass.ClientConfigData> _fromJsonClientConfigData;

        private static ToByteFunc<DataClass.ClientConfigData> _toByteClientConfigData;

        private static ByteToFunc<DataClass.ClientConfigData> _fromByteClientConfigData;

        private static EncodeFunc<DataClass.ClientConfigData> _encodeClientConfigData;

        private static DecodeFunc<DataClass.ClientConfigData> _decodeClientConfigData;

        #endregion ClientConfigData

        #region ComponentData
        /// <summary>
        /// ComponentData follows the common layout. Its JSON and dictionary slots are separate
        /// fields, so a caller needing both must find both assigned.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.ComponentData> _toDictionaryComponentData;

        private static DictionaryToFunc<DataClass.ComponentData> _fromDictionaryComponentData;

        private static ToJsonFunc<DataClass.ComponentData> _toJsonComponentData;

        private static JsonToFunc<DataClass.ComponentData> _fromJsonComponentData;

        private static ToByteFunc<DataClass.ComponentData> _toByteComponentData;

        private static ByteToFunc<DataClass.ComponentData> _fromByteComponentData;

        private static EncodeFunc<DataClass.ComponentData> _encodeComponentData;

        private static DecodeFunc<DataClass.ComponentData> _decodeComponentData;

        #endregion ComponentData

        #region EffectData
        /// <summary>
        /// EffectData, EffectEventData and TriggerEventEffect further down are three separate type
        /// arguments, each with its own group of slots.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.EffectData> _toDictionaryEffectData;

        private static DictionaryToFunc<DataClass.EffectData> _fromDictionaryEffectData;

        private static ToJsonFunc<DataClass.EffectData> _toJsonEffectData;

        private static JsonToFunc<DataClass.EffectData> _fromJsonEffectData;

        private static ToByteFunc<DataClass.EffectData> _toByteEffectData;

        private static ByteToFunc<DataClass.EffectData> _fromByteEffectData;

        private static EncodeFunc<DataClass.EffectData> _encodeEffectData;

        private static DecodeFunc<DataClass.EffectData> _decodeEffectData;

        #endregion EffectData

        #region GachaBoxData
        /// <summary>
        /// GachaBoxData's group is independent of UserGachaBoxData's above; changing a delegate
        /// here leaves that type's conversions as they were.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.GachaBoxData> _toDictionaryGachaBoxData;

        private static DictionaryToFunc<DataClass.GachaBoxData> _fromDictionaryGachaBoxData;

        private static ToJsonFunc<DataClass.GachaBoxData> _toJsonGachaBoxData;

        private static JsonToFunc<DataClass.GachaBoxData> _fromJsonGachaBoxData;

        private static ToByteFunc<DataClass.GachaBoxData> _toByteGachaBoxData;

        private static ByteToFunc<DataClass.GachaBoxData> _fromByteGachaBoxData;

        private static EncodeFunc<DataClass.GachaBoxData> _encodeGachaBoxData;

        private static DecodeFunc<DataClass.GachaBoxData> _decodeGachaBoxData;

        #endregion GachaBoxData

        #region ItemData
        /// <summary>
        /// ItemData is the DataClass type whose slots sit apart from UserItemData's. The bare
        /// ItemData suffix is unique among the field names here.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.ItemData> _toDictionaryItemData;

        private static DictionaryToFunc<DataClass.ItemData> _fromDictionaryItemData;

        private static ToJsonFunc<DataClass.ItemData> _toJsonItemData;

        private static JsonToFunc<DataClass.ItemData> _fromJsonItemData;

        private static ToByteFunc<DataClass.ItemData> _toByteItemData;

        private static ByteToFunc<DataClass.ItemData> _fromByteItemData;

        private static EncodeFunc<DataClass.ItemData> _encodeItemData;

        private static DecodeFunc<DataClass.ItemData> _decodeItemData;

        #endregion ItemData

        #region MapData
        /// <summary>
        /// MapData, MapObjectData and MapProperty further down are separate type arguments. The
        /// MapData slots hold converters for MapData values only.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.MapData> _toDictionaryMapData;

        private static DictionaryToFunc<DataClass.MapData> _fromDictionaryMapData;

        private static ToJsonFunc<DataClass.MapData> _toJsonMapData;

        private static JsonToFunc<DataClass.MapData> _fromJsonMapData;

        private static ToByteFunc<DataClass.MapData> _toByteMapData;

        private static ByteToFunc<DataClass.MapData> _fromByteMapData;

        private static EncodeFunc<DataClass.MapData> _encodeMapData;

        private static DecodeFunc<DataClass.MapData> _decodeMapData;

        #endregion MapData

        #region MapObjectData
        /// <summary>
        /// MapObjectData and ObjectData below differ by prefix and are separate groups.
        /// _toByteMapObjectData and _toByteObjectData are distinct fields.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.MapObjectData> _toDictionaryMapObjectData;

        private static DictionaryToFunc<DataClass.MapObjectData> _fromDictionaryMapObjectData;

        private static ToJsonFunc<DataClass.MapObjectData> _toJsonMapObjectData;

        private static JsonToFunc<DataClass.MapObjectData> _fromJsonMapObjectData;

        private static ToByteFunc<DataClass.MapObjectData> _toByteMapObjectData;

        private static ByteToFunc<DataClass.MapObjectData> _fromByteMapObjectData;

        private static EncodeFunc<DataClass.MapObjectData> _encodeMapObjectData;

        private static DecodeFunc<DataClass.MapObjectData> _decodeMapObjectData;

        #endregion MapObjectData

        #region WayPoint
        /// <summary>
        /// WayPoint is qualified with DataClass like its neighbors. Its eight slots start null, as
        /// every field in this class does.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.WayPoint> _toDictionaryWayPoint;

        private static DictionaryToFunc<DataClass.WayPoint> _fromDictionaryWayPoint;

        private static ToJsonFunc<DataClass.WayPoint> _toJsonWayPoint;

        private static JsonToFunc<DataClass.WayPoint> _fromJsonWayPoint;

        private static ToByteFunc<DataClass.WayPoint> _toByteWayPoint;

        private static ByteToFunc<DataClass.WayPoint> _fromByteWayPoint;

        private static EncodeFunc<DataClass.WayPoint> _encodeWayPoint;

        private static DecodeFunc<DataClass.WayPoint> _decodeWayPoint;

        #endregion WayPoint

        #region RoamRoad
        /// <summary>
        /// RoamRoad follows the common layout, with separate encode and ToByte fields that each
        /// need an assignment before use.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.RoamRoad> _toDictionaryRoamRoad;

        private static DictionaryToFunc<DataClass.RoamRoad> _fromDictionaryRoamRoad;

        private static ToJsonFunc<DataClass.RoamRoad> _toJsonRoamRoad;

        private static JsonToFunc<DataClass.RoamRoad> _fromJsonRoamRoad;

        private static ToByteFunc<DataClass.RoamRoad> _toByteRoamRoad;

        private static ByteToFunc<DataClass.RoamRoad> _fromByteRoamRoad;

        private static EncodeFunc<DataClass.RoamRoad> _encodeRoamRoad;

        private static DecodeFunc<DataClass.RoamRoad> _decodeRoamRoad;

        #endregion RoamRoad

        #region ObjectData
        /// <summary>
        /// ObjectData uses the bare ObjectData suffix, distinct from MapObjectData above, so the
        /// two names cannot collide.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.ObjectData> _toDictionaryObjectData;

        private static DictionaryToFunc<DataClass.ObjectData> _fromDictionaryObjectData;

        private static ToJsonFunc<DataClass.ObjectData> _toJsonObjectData;

        private static JsonToFunc<DataClass.ObjectData> _fromJsonObjectData;

        private static ToByteFunc<DataClass.ObjectData> _toByteObjectData;

        private static ByteToFunc<DataClass.ObjectData> _fromByteObjectData;

        private static EncodeFunc<DataClass.ObjectData> _encodeObjectData;

        private static DecodeFunc<DataClass.ObjectData> _decodeObjectData;

        #endregion ObjectData

        #region ProbabilityData
        /// <summary>
        /// ProbabilityData holds values that, once placed in a ToDictionary result, are typed
        /// object. A double stored there must be read back as double, since unboxing it as float
        /// throws InvalidCastException.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.ProbabilityData> _toDictionaryProbabilityData;

        private static DictionaryToFunc<DataClass.ProbabilityData> _fromDictionaryProbabilityData;

        private static ToJsonFunc<DataClass.ProbabilityData> _toJsonProbabilityData;

        private static JsonToFunc<DataClass.ProbabilityData> _fromJsonProbabilityData;

        private static ToByteFunc<DataClass.ProbabilityData> _toByteProbabilityData;

        private static ByteToFunc<DataClass.ProbabilityData> _fromByteProbabilityData;

        private static EncodeFunc<DataClass.ProbabilityData> _encodeProbabilityData;

        private static DecodeFunc<DataClass.ProbabilityData> _decodeProbabilityData;

        #endregion ProbabilityData

        #region RewardData
        /// <summary>
        /// RewardData, RewardResult and RewardSetData in the next two groups are three distinct
        /// type arguments, each filled independently.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.RewardData> _toDictionaryRewardData;

        private static DictionaryToFunc<DataClass.RewardData> _fromDictionaryRewardData;

        private static ToJsonFunc<DataClass.RewardData> _toJsonRewardData;

        private static JsonToFunc<DataClass.RewardData> _fromJsonRewardData;

        private static ToByteFunc<DataClass.RewardData> _toByteRewardData;

        private static ByteToFunc<DataClass.RewardData> _fromByteRewardData;

        private static EncodeFunc<DataClass.RewardData> _encodeRewardData;

        private static DecodeFunc<DataClass.RewardData> _decodeRewardData;

        #endregion RewardData

        #region RewardResult
        /// <summary>
        /// RewardResult's slots are typed for RewardResult alone; a delegate for RewardData fits
        /// here only if the delegate types permit that conversion.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.RewardResult> _toDictionaryRewardResult;

        private static DictionaryToFunc<DataClass.RewardResult> _fromDictionaryRewardResult;

        private static ToJsonFunc<DataClass.RewardResult> _toJsonRewardResult;

        private static JsonToFunc<DataClass.RewardResult> _fromJsonRewardResult;

        private static ToByteFunc<DataClass.RewardResult> _toByteRewardResult;

        private static ByteToFunc<DataClass.RewardResult> _fromByteRewardResult;

        private static EncodeFunc<DataClass.RewardResult> _encodeRewardResult;

        private static DecodeFunc<DataClass.RewardResult> _decodeRewardResult;

        #endregion RewardResult

        #region RewardSetData
        /// <summary>
        /// RewardSetData closes the three reward-named groups. Its decode slot, like each of
        /// theirs, is null until assigned.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.RewardSetData> _toDictionaryRewardSetData;

        private static DictionaryToFunc<DataClass.RewardSetData> _fromDictionaryRewardSetData;

        private static ToJsonFunc<DataClass.RewardSetData> _toJsonRewardSetData;

        private static JsonToFunc<DataClass.RewardSetData> _fromJsonRewardSetData;

        private static ToByteFunc<DataClass.RewardSetData> _toByteRewardSetData;

        private static ByteToFunc<DataClass.RewardSetData> _fromByteRewardSetData;

        private static EncodeFunc<DataClass.RewardSetData> _encodeRewardSetData;

        private static DecodeFunc<DataClass.RewardSetData> _decodeRewardSetData;

        #endregion RewardSetData

        #region SkinData
        /// <summary>
        /// SkinData and ChangeSkinEventData in the next group are separate type arguments, so
        /// converting one never runs the other's delegates through these fields.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.SkinData> _toDictionarySkinData;

        private static DictionaryToFunc<DataClass.SkinData> _fromDictionarySkinData;

        private static ToJsonFunc<DataClass.SkinData> _toJsonSkinData;

        private static JsonToFunc<DataClass.SkinData> _fromJsonSkinData;

        private static ToByteFunc<DataClass.SkinData> _toByteSkinData;

        private static ByteToFunc<DataClass.SkinData> _fromByteSkinData;

        private static EncodeFunc<DataClass.SkinData> _encodeSkinData;

        private static DecodeFunc<DataClass.SkinData> _decodeSkinData;

        #endregion SkinData

        #region ChangeSkinEventData
        /// <summary>
        /// ChangeSkinEventData begins a run where each event-data group is followed by a
        /// TriggerEvent group of a related name. The two types in each pair have separate slots.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.ChangeSkinEventData> _toDictionaryChangeSkinEventData;

        private static DictionaryToFunc<DataClass.ChangeSkinEventData> _fromDictionaryChangeSkinEventData;

        private static ToJsonFunc<DataClass.ChangeSkinEventData> _toJsonChangeSkinEventData;

        private static JsonToFunc<DataClass.ChangeSkinEventData> _fromJsonChangeSkinEventData;

        private static ToByteFunc<DataClass.ChangeSkinEventData> _toByteChangeSkinEventData;

        private static ByteToFunc<DataClass.ChangeSkinEventData> _fromByteChangeSkinEventData;

        private static EncodeFunc<DataClass.ChangeSkinEventData> _encodeChangeSkinEventData;

        private static DecodeFunc<DataClass.ChangeSkinEventData> _decodeChangeSkinEventData;

        #endregion ChangeSkinEventData

        #region TriggerEventChangeSkin
        /// <summary>
        /// TriggerEventChangeSkin is its own type argument, apart from ChangeSkinEventData above.
        /// Assigning that group's delegates leaves these null.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TriggerEventChangeSkin> _toDictionaryTriggerEventChangeSkin;

        private static DictionaryToFunc<DataClass.TriggerEventChangeSkin> _fromDictionaryTriggerEventChangeSkin;

        private static ToJsonFunc<DataClass.TriggerEventChangeSkin> _toJsonTriggerEventChangeSkin;

        private static JsonToFunc<DataClass.TriggerEventChangeSkin> _fromJsonTriggerEventChangeSkin;

        private static ToByteFunc<DataClass.TriggerEventChangeSkin> _toByteTriggerEventChangeSkin;

        private static ByteToFunc<DataClass.TriggerEventChangeSkin> _fromByteTriggerEventChangeSkin;

        private static EncodeFunc<DataClass.TriggerEventChangeSkin> _encodeTriggerEventChangeSkin;

        private static DecodeFunc<DataClass.TriggerEventChangeSkin> _decodeTriggerEventChangeSkin;

        #endregion TriggerEventChangeSkin

        #region TriggerEventData
        /// <summary>
        /// TriggerEventData sits between the ChangeSkin and Disappear pairs. It is a separate type
        /// argument, and its group is filled independently of both.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TriggerEventData> _toDictionaryTriggerEventData;

        private static DictionaryToFunc<DataClass.TriggerEventData> _fromDictionaryTriggerEventData;

        private static ToJsonFunc<DataClass.TriggerEventData> _toJsonTriggerEventData;

        private static JsonToFunc<DataClass.TriggerEventData> _fromJsonTriggerEventData;

        private static ToByteFunc<DataClass.TriggerEventData> _toByteTriggerEventData;

        private static ByteToFunc<DataClass.TriggerEventData> _fromByteTriggerEventData;

        private static EncodeFunc<DataClass.TriggerEventData> _encodeTriggerEventData;

        private static DecodeFunc<DataClass.TriggerEventData> _decodeTriggerEventData;

        #endregion TriggerEventData

        #region DisappearEventData
        /// <summary>
        /// DisappearEventData pairs by name with TriggerEventDisappear in the next group, but the
        /// slots of the two are typed separately.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.DisappearEventData> _toDictionaryDisappearEventData;

        private static DictionaryToFunc<DataClass.DisappearEventData> _fromDictionaryDisappearEventData;

        private static ToJsonFunc<DataClass.DisappearEventData> _toJsonDisappearEventData;

        private static JsonToFunc<DataClass.DisappearEventData> _fromJsonDisappearEventData;

        private static ToByteFunc<DataClass.DisappearEventData> _toByteDisappearEventData;

        private static ByteToFunc<DataClass.DisappearEventData> _fromByteDisappearEventData;

        private static EncodeFunc<DataClass.DisappearEventData> _encodeDisappearEventData;

        private static DecodeFunc<DataClass.DisappearEventData> _decodeDisappearEventData;

        #endregion DisappearEventData

        #region TriggerEventDisappear
        /// <summary>
        /// TriggerEventDisappear's slots are independent fields. Its encode and decode delegates
        /// need not match those of DisappearEventData.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TriggerEventDisappear> _toDictionaryTriggerEventDisappear;

        private static DictionaryToFunc<DataClass.TriggerEventDisappear> _fromDictionaryTriggerEventDisappear;

        private static ToJsonFunc<DataClass.TriggerEventDisappear> _toJsonTriggerEventDisappear;

        private static JsonToFunc<DataClass.TriggerEventDisappear> _fromJsonTriggerEventDisappear;

        private static ToByteFunc<DataClass.TriggerEventDisappear> _toByteTriggerEventDisappear;

        private static ByteToFunc<DataClass.TriggerEventDisappear> _fromByteTriggerEventDisappear;

        private static EncodeFunc<DataClass.TriggerEventDisappear> _encodeTriggerEventDisappear;

        private static DecodeFunc<DataClass.TriggerEventDisappear> _decodeTriggerEventDisappear;

        #endregion TriggerEventDisappear

        #region EffectEventData
        /// <summary>
        /// EffectEventData is distinct from EffectData earlier and TriggerEventEffect next; each of
        /// the three has its own eight fields.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.EffectEventData> _toDictionaryEffectEventData;

        private static DictionaryToFunc<DataClass.EffectEventData> _fromDictionaryEffectEventData;

        private static ToJsonFunc<DataClass.EffectEventData> _toJsonEffectEventData;

        private static JsonToFunc<DataClass.EffectEventData> _fromJsonEffectEventData;

        private static ToByteFunc<DataClass.EffectEventData> _toByteEffectEventData;

        private static ByteToFunc<DataClass.EffectEventData> _fromByteEffectEventData;

        private static EncodeFunc<DataClass.EffectEventData> _encodeEffectEventData;

        private static DecodeFunc<DataClass.EffectEventData> _decodeEffectEventData;

        #endregion EffectEventData

        #region TriggerEventEffect
        /// <summary>
        /// TriggerEventEffect follows the common layout, and reading its fields before assignment
        /// yields null.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TriggerEventEffect> _toDictionaryTriggerEventEffect;

        private static DictionaryToFunc<DataClass.TriggerEventEffect> _fromDictionaryTriggerEventEffect;

        private static ToJsonFunc<DataClass.TriggerEventEffect> _toJsonTriggerEventEffect;

        private static JsonToFunc<DataClass.TriggerEventEffect> _fromJsonTriggerEventEffect;

        private static ToByteFunc<DataClass.TriggerEventEffect> _toByteTriggerEventEffect;

        private static ByteToFunc<DataClass.TriggerEventEffect> _fromByteTriggerEventEffect;

        private static EncodeFunc<DataClass.TriggerEventEffect> _encodeTriggerEventEffect;

        private static DecodeFunc<DataClass.TriggerEventEffect> _decodeTriggerEventEffect;

        #endregion TriggerEventEffect

        #region EmotionEventData
        /// <summary>
        /// EmotionEventData pairs with TriggerEventEmotion below. Each type has its own JSON writer
        /// slot and its own JSON reader slot.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.EmotionEventData> _toDictionaryEmotionEventData;

        private static DictionaryToFunc<DataClass.EmotionEventData> _fromDictionaryEmotionEventData;

        private static ToJsonFunc<DataClass.EmotionEventData> _toJsonEmotionEventData;

        private static JsonToFunc<DataClass.EmotionEventData> _fromJsonEmotionEventData;

        private static ToByteFunc<DataClass.EmotionEventData> _toByteEmotionEventData;

        private static ByteToFunc<DataClass.EmotionEventData> _fromByteEmotionEventData;

        private static EncodeFunc<DataClass.EmotionEventData> _encodeEmotionEventData;

        private static DecodeFunc<DataClass.EmotionEventData> _decodeEmotionEventData;

        #endregion EmotionEventData

        #region TriggerEventEmotion
        /// <summary>
        /// TriggerEventEmotion's group is filled independently of EmotionEventData's. Calling a
        /// slot left null throws NullReferenceException.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TriggerEventEmotion> _toDictionaryTriggerEventEmotion;

        private static DictionaryToFunc<DataClass.TriggerEventEmotion> _fromDictionaryTriggerEventEmotion;

        private static ToJsonFunc<DataClass.TriggerEventEmotion> _toJsonTriggerEventEmotion;

        private static JsonToFunc<DataClass.TriggerEventEmotion> _fromJsonTriggerEventEmotion;

        private static ToByteFunc<DataClass.TriggerEventEmotion> _toByteTriggerEventEmotion;

        private static ByteToFunc<DataClass.TriggerEventEmotion> _fromByteTriggerEventEmotion;

        private static EncodeFunc<DataClass.TriggerEventEmotion> _encodeTriggerEventEmotion;

        private static DecodeFunc<DataClass.TriggerEventEmotion> _decodeTriggerEventEmotion;

        #endregion TriggerEventEmotion

        #region TriggerEventMoveState
        /// <summary>
        /// TriggerEventMoveState has a full group like its neighbors; its fields are typed only for
        /// DataClass.TriggerEventMoveState.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TriggerEventMoveState> _toDictionaryTriggerEventMoveState;

        private static DictionaryToFunc<DataClass.TriggerEventMoveState> _fromDictionaryTriggerEventMoveState;

        private static ToJsonFunc<DataClass.TriggerEventMoveState> _toJsonTriggerEventMoveState;

        private static JsonToFunc<DataClass.TriggerEventMoveState> _fromJsonTriggerEventMoveState;

        private static ToByteFunc<DataClass.TriggerEventMoveState> _toByteTriggerEventMoveState;

        private static ByteToFunc<DataClass.TriggerEventMoveState> _fromByteTriggerEventMoveState;

        private static EncodeFunc<DataClass.TriggerEventMoveState> _encodeTriggerEventMoveState;

        private static DecodeFunc<DataClass.TriggerEventMoveState> _decodeTriggerEventMoveState;

        #endregion TriggerEventMoveState

        #region RandomSpawnEventData
        /// <summary>
        /// RandomSpawnEventData pairs with TriggerEventRandomSpawn below, and each keeps its own
        /// slots.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.RandomSpawnEventData> _toDictionaryRandomSpawnEventData;

        private static DictionaryToFunc<DataClass.RandomSpawnEventData> _fromDictionaryRandomSpawnEventData;

        private static ToJsonFunc<DataClass.RandomSpawnEventData> _toJsonRandomSpawnEventData;

        private static JsonToFunc<DataClass.RandomSpawnEventData> _fromJsonRandomSpawnEventData;

        private static ToByteFunc<DataClass.RandomSpawnEventData> _toByteRandomSpawnEventData;

        private static ByteToFunc<DataClass.RandomSpawnEventData> _fromByteRandomSpawnEventData;

        private static EncodeFunc<DataClass.RandomSpawnEventData> _encodeRandomSpawnEventData;

        private static DecodeFunc<DataClass.RandomSpawnEventData> _decodeRandomSpawnEventData;

        #endregion RandomSpawnEventData

        #region TriggerEventRandomSpawn
        /// <summary>
        /// TriggerEventRandomSpawn's byte pair and encode pair are four separate fields; the
        /// declarations do not tie their byte forms together.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TriggerEventRandomSpawn> _toDictionaryTriggerEventRandomSpawn;

        private static DictionaryToFunc<DataClass.TriggerEventRandomSpawn> _fromDictionaryTriggerEventRandomSpawn;

        private static ToJsonFunc<DataClass.TriggerEventRandomSpawn> _toJsonTriggerEventRandomSpawn;

        private static JsonToFunc<DataClass.TriggerEventRandomSpawn> _fromJsonTriggerEventRandomSpawn;

        private static ToByteFunc<DataClass.TriggerEventRandomSpawn> _toByteTriggerEventRandomSpawn;

        private static ByteToFunc<DataClass.TriggerEventRandomSpawn> _fromByteTriggerEventRandomSpawn;

        private static EncodeFunc<DataClass.TriggerEventRandomSpawn> _encodeTriggerEventRandomSpawn;

        private static DecodeFunc<DataClass.TriggerEventRandomSpawn> _decodeTriggerEventRandomSpawn;

        #endregion TriggerEventRandomSpawn

        #region RotateEventData
        /// <summary>
        /// RotateEventData pairs with TriggerEventRotate below. Reassigning one of these slots has
        /// no effect on the other type's slots.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.RotateEventData> _toDictionaryRotateEventData;

        private static DictionaryToFunc<DataClass.RotateEventData> _fromDictionaryRotateEventData;

        private static ToJsonFunc<DataClass.RotateEventData> _toJsonRotateEventData;

        private static JsonToFunc<DataClass.RotateEventData> _fromJsonRotateEventData;

        private static ToByteFunc<DataClass.RotateEventData> _toByteRotateEventData;

        private static ByteToFunc<DataClass.RotateEventData> _fromByteRotateEventData;

        private static EncodeFunc<DataClass.RotateEventData> _encodeRotateEventData;

        private static DecodeFunc<DataClass.RotateEventData> _decodeRotateEventData;

        #endregion RotateEventData

        #region TriggerEventRotate
        /// <summary>
        /// TriggerEventRotate follows the common layout with the bare type name as suffix.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TriggerEventRotate> _toDictionaryTriggerEventRotate;

        private static DictionaryToFunc<DataClass.TriggerEventRotate> _fromDictionaryTriggerEventRotate;

        private static ToJsonFunc<DataClass.TriggerEventRotate> _toJsonTriggerEventRotate;

        private static JsonToFunc<DataClass.TriggerEventRotate> _fromJsonTriggerEventRotate;

        private static ToByteFunc<DataClass.TriggerEventRotate> _toByteTriggerEventRotate;

        private static ByteToFunc<DataClass.TriggerEventRotate> _fromByteTriggerEventRotate;

        private static EncodeFunc<DataClass.TriggerEventRotate> _encodeTriggerEventRotate;

        private static DecodeFunc<DataClass.TriggerEventRotate> _decodeTriggerEventRotate;

        #endregion TriggerEventRotate

        #region TriggerEventShowName
        /// <summary>
        /// TriggerEventShowName gets a full set of fields typed with
        /// DataClass.TriggerEventShowName.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TriggerEventShowName> _toDictionaryTriggerEventShowName;

        private static DictionaryToFunc<DataClass.TriggerEventShowName> _fromDictionaryTriggerEventShowName;

        private static ToJsonFunc<DataClass.TriggerEventShowName> _toJsonTriggerEventShowName;

        private static JsonToFunc<DataClass.TriggerEventShowName> _fromJsonTriggerEventShowName;

        private static ToByteFunc<DataClass.TriggerEventShowName> _toByteTriggerEventShowName;

        private static ByteToFunc<DataClass.TriggerEventShowName> _fromByteTriggerEventShowName;

        private static EncodeFunc<DataClass.TriggerEventShowName> _encodeTriggerEventShowName;

        private static DecodeFunc<DataClass.TriggerEventShowName> _decodeTriggerEventShowName;

        #endregion TriggerEventShowName

        #region TalkData
        /// <summary>
        /// TalkData pairs with TriggerEventTalk below. Each has its own dictionary reader and
        /// writer.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TalkData> _toDictionaryTalkData;

        private static DictionaryToFunc<DataClass.TalkData> _fromDictionaryTalkData;

        private static ToJsonFunc<DataClass.TalkData> _toJsonTalkData;

        private static JsonToFunc<DataClass.TalkData> _fromJsonTalkData;

        private static ToByteFunc<DataClass.TalkData> _toByteTalkData;

        private static ByteToFunc<DataClass.TalkData> _fromByteTalkData;

        private static EncodeFunc<DataClass.TalkData> _encodeTalkData;

        private static DecodeFunc<DataClass.TalkData> _decodeTalkData;

        #endregion TalkData

        #region TriggerEventTalk
        /// <summary>
        /// TriggerEventTalk's slots are independent of TalkData's; a delegate for one type does not
        /// serve the other through these fields.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TriggerEventTalk> _toDictionaryTriggerEventTalk;

        private static DictionaryToFunc<DataClass.TriggerEventTalk> _fromDictionaryTriggerEventTalk;

        private static ToJsonFunc<DataClass.TriggerEventTalk> _toJsonTriggerEventTalk;

        private static JsonToFunc<DataClass.TriggerEventTalk> _fromJsonTriggerEventTalk;

        private static ToByteFunc<DataClass.TriggerEventTalk> _toByteTriggerEventTalk;

        private static ByteToFunc<DataClass.TriggerEventTalk> _fromByteTriggerEventTalk;

        private static EncodeFunc<DataClass.TriggerEventTalk> _encodeTriggerEventTalk;

        private static DecodeFunc<DataClass.TriggerEventTalk> _decodeTriggerEventTalk;

        #endregion TriggerEventTalk

        #region TeleportEventData
        /// <summary>
        /// TeleportEventData pairs with TriggerEventTeleport below, completing the last event-data
        /// and trigger pair.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TeleportEventData> _toDictionaryTeleportEventData;

        private static DictionaryToFunc<DataClass.TeleportEventData> _fromDictionaryTeleportEventData;

        private static ToJsonFunc<DataClass.TeleportEventData> _toJsonTeleportEventData;

        private static JsonToFunc<DataClass.TeleportEventData> _fromJsonTeleportEventData;

        private static ToByteFunc<DataClass.TeleportEventData> _toByteTeleportEventData;

        private static ByteToFunc<DataClass.TeleportEventData> _fromByteTeleportEventData;

        private static EncodeFunc<DataClass.TeleportEventData> _encodeTeleportEventData;

        private static DecodeFunc<DataClass.TeleportEventData> _decodeTeleportEventData;

        #endregion TeleportEventData

        #region TriggerEventTeleport
        /// <summary>
        /// TriggerEventTeleport follows the common layout; its eight fields start null.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TriggerEventTeleport> _toDictionaryTriggerEventTeleport;

        private static DictionaryToFunc<DataClass.TriggerEventTeleport> _fromDictionaryTriggerEventTeleport;

        private static ToJsonFunc<DataClass.TriggerEventTeleport> _toJsonTriggerEventTeleport;

        private static JsonToFunc<DataClass.TriggerEventTeleport> _fromJsonTriggerEventTeleport;

        private static ToByteFunc<DataClass.TriggerEventTeleport> _toByteTriggerEventTeleport;

        private static ByteToFunc<DataClass.TriggerEventTeleport> _fromByteTriggerEventTeleport;

        private static EncodeFunc<DataClass.TriggerEventTeleport> _encodeTriggerEventTeleport;

        private static DecodeFunc<DataClass.TriggerEventTeleport> _decodeTriggerEventTeleport;

        #endregion TriggerEventTeleport

        #region MapProperty
        /// <summary>
        /// MapProperty is a DataClass type separate from MapData and MapObjectData, with its own
        /// group.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.MapProperty> _toDictionaryMapProperty;

        private static DictionaryToFunc<DataClass.MapProperty> _fromDictionaryMapProperty;

        private static ToJsonFunc<DataClass.MapProperty> _toJsonMapProperty;

        private static JsonToFunc<DataClass.MapProperty> _fromJsonMapProperty;

        private static ToByteFunc<DataClass.MapProperty> _toByteMapProperty;

        private static ByteToFunc<DataClass.MapProperty> _fromByteMapProperty;

        private static EncodeFunc<DataClass.MapProperty> _encodeMapProperty;

        private static DecodeFunc<DataClass.MapProperty> _decodeMapProperty;

        #endregion MapProperty

        #region TriggerZoneOption
        /// <summary>
        /// TriggerZoneOption is the last DataClass group before the RB types. It keeps the
        /// DataClass qualifier on every field.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, DataClass.TriggerZoneOption> _toDictionaryTriggerZoneOption;

        private static DictionaryToFunc<DataClass.TriggerZoneOption> _fromDictionaryTriggerZoneOption;

        private static ToJsonFunc<DataClass.TriggerZoneOption> _toJsonTriggerZoneOption;

        private static JsonToFunc<DataClass.TriggerZoneOption> _fromJsonTriggerZoneOption;

        private static ToByteFunc<DataClass.TriggerZoneOption> _toByteTriggerZoneOption;

        private static ByteToFunc<DataClass.TriggerZoneOption> _fromByteTriggerZoneOption;

        private static EncodeFunc<DataClass.TriggerZoneOption> _encodeTriggerZoneOption;

        private static DecodeFunc<DataClass.TriggerZoneOption> _decodeTriggerZoneOption;

        #endregion TriggerZoneOption

        #region AdvertiseRequest
        /// <summary>
        /// The RB types follow. Several share simple names with types earlier in the file, such as
        /// LoginRequest.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.AdvertiseRequest> _toDictionaryAdvertiseRequest;

        /// <summary>
        /// RB.AdvertiseRequest's reader slot is separate from the writer above it. The RB qualifier
        /// binds both to that type alone.
        /// </summary>
        private static DictionaryToFunc<RB.AdvertiseRequest> _fromDictionaryAdvertiseRequest;

        private static ToJsonFunc<RB.AdvertiseRequest> _toJsonAdvertiseRequest;

        private static JsonToFunc<RB.AdvertiseRequest> _fromJsonAdvertiseRequest;

        private static ToByteFunc<RB.AdvertiseRequest> _toByteAdvertiseRequest;

        private static ByteToFunc<RB.AdvertiseRequest> _fromByteAdvertiseRequest;

        private static EncodeFunc<RB.AdvertiseRequest> _encodeAdvertiseRequest;

        private static DecodeFunc<RB.AdvertiseRequest> _decodeAdvertiseRequest;

        #endregion AdvertiseRequest

        #region AdvertiseResponse
        /// <summary>
        /// AdvertiseResponse is reached through RB, so it cannot be confused with an unqualified
        /// type of the same simple name.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.AdvertiseResponse> _toDictionaryAdvertiseResponse;

        private static DictionaryToFunc<RB.AdvertiseResponse> _fromDictionaryAdvertiseResponse;

        private static ToJsonFunc<RB.AdvertiseResponse> _toJsonAdvertiseResponse;

        private static JsonToFunc<RB.AdvertiseResponse> _fromJsonAdvertiseResponse;

        private static ToByteFunc<RB.AdvertiseResponse> _toByteAdvertiseResponse;

        private static ByteToFunc<RB.AdvertiseResponse> _fromByteAdvertiseResponse;

        private static EncodeFunc<RB.AdvertiseResponse> _encodeAdvertiseResponse;

        private static DecodeFunc<RB.AdvertiseResponse> _decodeAdvertiseResponse;

        #endregion AdvertiseResponse

        #region AdvertiseCompleteRequest
        /// <summary>
        /// RB.AdvertiseCompleteRequest has its own group, apart from RB.AdvertiseRequest; each is
        /// filled independently.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.AdvertiseCompleteRequest> _toDictionaryAdvertiseCompleteRequest;

        private static DictionaryToFunc<RB.AdvertiseCompleteRequest> _fromDictionaryAdvertiseCompleteRequest;

        private static ToJsonFunc<RB.AdvertiseCompleteRequest> _toJsonAdvertiseCompleteRequest;

        private static JsonToFunc<RB.AdvertiseCompleteRequest> _fromJsonAdvertiseCompleteRequest;

        private static ToByteFunc<RB.AdvertiseCompleteRequest> _toByteAdvertiseCompleteRequest;

        private static ByteToFunc<RB.AdvertiseCompleteRequest> _fromByteAdvertiseCompleteRequest;

        private static EncodeFunc<RB.AdvertiseCompleteRequest> _encodeAdvertiseCompleteRequest;

        private static DecodeFunc<RB.AdvertiseCompleteRequest> _decodeAdvertiseCompleteRequest;

        #endregion AdvertiseCompleteRequest

        #region AdvertiseCompleteResponse
        /// <summary>
        /// RB.AdvertiseCompleteResponse follows the common layout; its slots stay null until
        /// assigned.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.AdvertiseCompleteResponse> _toDictionaryAdvertiseCompleteResponse;

        private static DictionaryToFunc<RB.AdvertiseCompleteResponse> _fromDictionaryAdvertiseCompleteResponse;

        private static ToJsonFunc<RB.AdvertiseCompleteResponse> _toJsonAdvertiseCompleteResponse;

        private static JsonToFunc<RB.AdvertiseCompleteResponse> _fromJsonAdvertiseCompleteResponse;

        private static ToByteFunc<RB.AdvertiseCompleteResponse> _toByteAdvertiseCompleteResponse;

        private static ByteToFunc<RB.AdvertiseCompleteResponse> _fromByteAdvertiseCompleteResponse;

        private static EncodeFunc<RB.AdvertiseCompleteResponse> _encodeAdvertiseCompleteResponse;

        private static DecodeFunc<RB.AdvertiseCompleteResponse> _decodeAdvertiseCompleteResponse;

        #endregion AdvertiseCompleteResponse

        #region BuyRequest
        /// <summary>
        /// RB.BuyRequest's fields use the bare BuyRequest suffix, which no other group shares.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.BuyRequest> _toDictionaryBuyRequest;

        private static DictionaryToFunc<RB.BuyRequest> _fromDictionaryBuyRequest;

        private static ToJsonFunc<RB.BuyRequest> _toJsonBuyRequest;

        private static JsonToFunc<RB.BuyRequest> _fromJsonBuyRequest;

        private static ToByteFunc<RB.BuyRequest> _toByteBuyRequest;

        private static ByteToFunc<RB.BuyRequest> _fromByteBuyRequest;

        private static EncodeFunc<RB.BuyRequest> _encodeBuyRequest;

        private static DecodeFunc<RB.BuyRequest> _decodeBuyRequest;

        #endregion BuyRequest

        #region BuyResponse
        /// <summary>
        /// RB.BuyResponse pairs by name with BuyRequest, but each type keeps its own eight slots.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.BuyResponse> _toDictionaryBuyResponse;

        private static DictionaryToFunc<RB.BuyResponse> _fromDictionaryBuyResponse;

        private static ToJsonFunc<RB.BuyResponse> _toJsonBuyResponse;

        private static JsonToFunc<RB.BuyResponse> _fromJsonBuyResponse;

        private static ToByteFunc<RB.BuyResponse> _toByteBuyResponse;

        private static ByteToFunc<RB.BuyResponse> _fromByteBuyResponse;

        private static EncodeFunc<RB.BuyResponse> _encodeBuyResponse;

        private static DecodeFunc<RB.BuyResponse> _decodeBuyResponse;

        #endregion BuyResponse

        #region DataLinkCodeRequest
        /// <summary>
        /// RB.DataLinkCodeRequest starts four DataLinkCode-named groups, each with a distinct type
        /// argument.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.DataLinkCodeRequest> _toDictionaryDataLinkCodeRequest;

        private static DictionaryToFunc<RB.DataLinkCodeRequest> _fromDictionaryDataLinkCodeRequest;

        private static ToJsonFunc<RB.DataLinkCodeRequest> _toJsonDataLinkCodeRequest;

        private static JsonToFunc<RB.DataLinkCodeRequest> _fromJsonDataLinkCodeRequest;

        private static ToByteFunc<RB.DataLinkCodeRequest> _toByteDataLinkCodeRequest;

        private static ByteToFunc<RB.DataLinkCodeRequest> _fromByteDataLinkCodeRequest;

        private static EncodeFunc<RB.DataLinkCodeRequest> _encodeDataLinkCodeRequest;

        private static DecodeFunc<RB.DataLinkCodeRequest> _decodeDataLinkCodeRequest;

        #endregion DataLinkCodeRequest

        #region DataLinkCodeResponse
        /// <summary>
        /// RB.DataLinkCodeResponse's slots are separate from the request's; filling one group
        /// leaves the other null.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.DataLinkCodeResponse> _toDictionaryDataLinkCodeResponse;

        private static DictionaryToFunc<RB.DataLinkCodeResponse> _fromDictionaryDataLinkCodeResponse;

        private static ToJsonFunc<RB.DataLinkCodeResponse> _toJsonDataLinkCodeResponse;

        private static JsonToFunc<RB.DataLinkCodeResponse> _fromJsonDataLinkCodeResponse;

        private static ToByteFunc<RB.DataLinkCodeResponse> _toByteDataLinkCodeResponse;

        private static ByteToFunc<RB.DataLinkCodeResponse> _fromByteDataLinkCodeResponse;

        private static EncodeFunc<RB.DataLinkCodeResponse> _encodeDataLinkCodeResponse;

        private static DecodeFunc<RB.DataLinkCodeResponse> _decodeDataLinkCodeResponse;

        #endregion DataLinkCodeResponse

        #region DataLinkCodeCompleteRequest
        /// <summary>
        /// RB.DataLinkCodeCompleteRequest has its own group, separate from RB.DataLinkCodeRequest
        /// above.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.DataLinkCodeCompleteRequest> _toDictionaryDataLinkCodeCompleteRequest;

        private static DictionaryToFunc<RB.DataLinkCodeCompleteRequest> _fromDictionaryDataLinkCodeCompleteRequest;

        private static ToJsonFunc<RB.DataLinkCodeCompleteRequest> _toJsonDataLinkCodeCompleteRequest;

        private static JsonToFunc<RB.DataLinkCodeCompleteRequest> _fromJsonDataLinkCodeCompleteRequest;

        private static ToByteFunc<RB.DataLinkCodeCompleteRequest> _toByteDataLinkCodeCompleteRequest;

        private static ByteToFunc<RB.DataLinkCodeCompleteRequest> _fromByteDataLinkCodeCompleteRequest;

        private static EncodeFunc<RB.DataLinkCodeCompleteRequest> _encodeDataLinkCodeCompleteRequest;

        private static DecodeFunc<RB.DataLinkCodeCompleteRequest> _decodeDataLinkCodeCompleteRequest;

        #endregion DataLinkCodeCompleteRequest

        #region DataLinkCodeCompleteResponse
        /// <summary>
        /// RB.DataLinkCodeCompleteResponse closes the DataLinkCode-named groups; its decode slot is
        /// null until assigned.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.DataLinkCodeCompleteResponse> _toDictionaryDataLinkCodeCompleteResponse;

        private static DictionaryToFunc<RB.DataLinkCodeCompleteResponse> _fromDictionaryDataLinkCodeCompleteResponse;

        private static ToJsonFunc<RB.DataLinkCodeCompleteResponse> _toJsonDataLinkCodeCompleteResponse;

        private static JsonToFunc<RB.DataLinkCodeCompleteResponse> _fromJsonDataLinkCodeCompleteResponse;

        private static ToByteFunc<RB.DataLinkCodeCompleteResponse> _toByteDataLinkCodeCompleteResponse;

        private static ByteToFunc<RB.DataLinkCodeCompleteResponse> _fromByteDataLinkCodeCompleteResponse;

        private static EncodeFunc<RB.DataLinkCodeCompleteResponse> _encodeDataLinkCodeCompleteResponse;

        private static DecodeFunc<RB.DataLinkCodeCompleteResponse> _decodeDataLinkCodeCompleteResponse;

        #endregion DataLinkCodeCompleteResponse

        #region GachaRequest
        /// <summary>
        /// RB.GachaRequest is a separate type from DataClass.GachaBoxData and UserGachaBoxData,
        /// with its own fields.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.GachaRequest> _toDictionaryGachaRequest;

        private static DictionaryToFunc<RB.GachaRequest> _fromDictionaryGachaRequest;

        private static ToJsonFunc<RB.GachaRequest> _toJsonGachaRequest;

        private static JsonToFunc<RB.GachaRequest> _fromJsonGachaRequest;

        private static ToByteFunc<RB.GachaRequest> _toByteGachaRequest;

        private static ByteToFunc<RB.GachaRequest> _fromByteGachaRequest;

        private static EncodeFunc<RB.GachaRequest> _encodeGachaRequest;

        private static DecodeFunc<RB.GachaRequest> _decodeGachaRequest;

        #endregion GachaRequest

        #region GachaResponse
        /// <summary>
        /// RB.GachaResponse follows the common layout, and its JSON and byte slots are assigned
        /// independently.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.GachaResponse> _toDictionaryGachaResponse;

        private static DictionaryToFunc<RB.GachaResponse> _fromDictionaryGachaResponse;

        private static ToJsonFunc<RB.GachaResponse> _toJsonGachaResponse;

        private static JsonToFunc<RB.GachaResponse> _fromJsonGachaResponse;

        private static ToByteFunc<RB.GachaResponse> _toByteGachaResponse;

        private static ByteToFunc<RB.GachaResponse> _fromByteGachaResponse;

        private static EncodeFunc<RB.GachaResponse> _encodeGachaResponse;

        private static DecodeFunc<RB.GachaResponse> _decodeGachaResponse;

        #endregion GachaResponse

        #region GameFinishRequest
        /// <summary>
        /// RB.GameFinishRequest and RB.GameStartRequest below are separate type arguments, each
        /// with its own group.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.GameFinishRequest> _toDictionaryGameFinishRequest;

        private static DictionaryToFunc<RB.GameFinishRequest> _fromDictionaryGameFinishRequest;

        private static ToJsonFunc<RB.GameFinishRequest> _toJsonGameFinishRequest;

        private static JsonToFunc<RB.GameFinishRequest> _fromJsonGameFinishRequest;

        private static ToByteFunc<RB.GameFinishRequest> _toByteGameFinishRequest;

        private static ByteToFunc<RB.GameFinishRequest> _fromByteGameFinishRequest;

        private static EncodeFunc<RB.GameFinishRequest> _encodeGameFinishRequest;

        private static DecodeFunc<RB.GameFinishRequest> _decodeGameFinishRequest;

        #endregion GameFinishRequest

        #region GameFinishResponse
        /// <summary>
        /// RB.GameFinishResponse's group is filled on its own; its slots share nothing with the
        /// request's.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.GameFinishResponse> _toDictionaryGameFinishResponse;

        private static DictionaryToFunc<RB.GameFinishResponse> _fromDictionaryGameFinishResponse;

        private static ToJsonFunc<RB.GameFinishResponse> _toJsonGameFinishResponse;

        private static JsonToFunc<RB.GameFinishResponse> _fromJsonGameFinishResponse;

        private static ToByteFunc<RB.GameFinishResponse> _toByteGameFinishResponse;

        private static ByteToFunc<RB.GameFinishResponse> _fromByteGameFinishResponse;

        private static EncodeFunc<RB.GameFinishResponse> _encodeGameFinishResponse;

        private static DecodeFunc<RB.GameFinishResponse> _decodeGameFinishResponse;

        #endregion GameFinishResponse

        #region GameStartRequest
        /// <summary>
        /// RB.GameStartRequest uses the bare GameStartRequest suffix, unique among these field
        /// names.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.GameStartRequest> _toDictionaryGameStartRequest;

        private static DictionaryToFunc<RB.GameStartRequest> _fromDictionaryGameStartRequest;

        private static ToJsonFunc<RB.GameStartRequest> _toJsonGameStartRequest;

        private static JsonToFunc<RB.GameStartRequest> _fromJsonGameStartRequest;

        private static ToByteFunc<RB.GameStartRequest> _toByteGameStartRequest;

        private static ByteToFunc<RB.GameStartRequest> _fromByteGameStartRequest;

        private static EncodeFunc<RB.GameStartRequest> _encodeGameStartRequest;

        private static DecodeFunc<RB.GameStartRequest> _decodeGameStartRequest;

        #endregion GameStartRequest

        #region GameStartResponse
        /// <summary>
        /// RB.GameStartResponse follows the common layout; calling any of its slots before
        /// assignment throws NullReferenceException.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.GameStartResponse> _toDictionaryGameStartResponse;

        private static DictionaryToFunc<RB.GameStartResponse> _fromDictionaryGameStartResponse;

        private static ToJsonFunc<RB.GameStartResponse> _toJsonGameStartResponse;

        private static JsonToFunc<RB.GameStartResponse> _fromJsonGameStartResponse;

        private static ToByteFunc<RB.GameStartResponse> _toByteGameStartResponse;

        private static ByteToFunc<RB.GameStartResponse> _fromByteGameStartResponse;

        private static EncodeFunc<RB.GameStartResponse> _encodeGameStartResponse;

        private static DecodeFunc<RB.GameStartResponse> _decodeGameStartResponse;

        #endregion GameStartResponse

        #region LoginRequest
        /// <summary>
        /// This region label repeats an earlier one. #region text is not checked for uniqueness, so
        /// both LoginRequest regions compile, while their fields stay distinct: these are typed for
        /// RB.LoginRequest, the earlier ones for Common.LoginService.LoginRequest.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.LoginRequest> _toDictionaryLoginRequest;

        private static DictionaryToFunc<RB.LoginRequest> _fromDictionaryLoginRequest;

        private static ToJsonFunc<RB.LoginRequest> _toJsonLoginRequest;

        private static JsonToFunc<RB.LoginRequest> _fromJsonLoginRequest;

        private static ToByteFunc<RB.LoginRequest> _toByteLoginRequest;

        private static ByteToFunc<RB.LoginRequest> _fromByteLoginRequest;

        private static EncodeFunc<RB.LoginRequest> _encodeLoginRequest;

        private static DecodeFunc<RB.LoginRequest> _decodeLoginRequest;

        #endregion LoginRequest

        #region RegisterRequest
        /// <summary>
        /// These RB.RegisterRequest fields take the bare RegisterRequest suffix.
        /// Common.RegisterService.RegisterRequest's fields carry the RegisterService prefix, which
        /// keeps the two sets of names apart.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.RegisterRequest> _toDictionaryRegisterRequest;

        private static DictionaryToFunc<RB.RegisterRequest> _fromDictionaryRegisterRequest;

        private static ToJsonFunc<RB.RegisterRequest> _toJsonRegisterRequest;

        private static JsonToFunc<RB.RegisterRequest> _fromJsonRegisterRequest;

        private static ToByteFunc<RB.RegisterRequest> _toByteRegisterRequest;

        private static ByteToFunc<RB.RegisterRequest> _fromByteRegisterRequest;

        private static EncodeFunc<RB.RegisterRequest> _encodeRegisterRequest;

        private static DecodeFunc<RB.RegisterRequest> _decodeRegisterRequest;

        #endregion RegisterRequest

        #region LoginResponse
        /// <summary>
        /// RB.LoginResponse takes the bare LoginResponse suffix; the
        /// Common.LoginService.LoginResponse fields earlier carry the LoginService prefix, so the
        /// names do not clash.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.LoginResponse> _toDictionaryLoginResponse;

        private static DictionaryToFunc<RB.LoginResponse> _fromDictionaryLoginResponse;

        private static ToJsonFunc<RB.LoginResponse> _toJsonLoginResponse;

        private static JsonToFunc<RB.LoginResponse> _fromJsonLoginResponse;

        private static ToByteFunc<RB.LoginResponse> _toByteLoginResponse;

        private static ByteToFunc<RB.LoginResponse> _fromByteLoginResponse;

        private static EncodeFunc<RB.LoginResponse> _encodeLoginResponse;

        private static DecodeFunc<RB.LoginResponse> _decodeLoginResponse;

        #endregion LoginResponse

        #region MapUnlockRequest
        /// <summary>
        /// RB.MapUnlockRequest is separate from the DataClass map types, with its own group of
        /// slots.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.MapUnlockRequest> _toDictionaryMapUnlockRequest;

        private static DictionaryToFunc<RB.MapUnlockRequest> _fromDictionaryMapUnlockRequest;

        private static ToJsonFunc<RB.MapUnlockRequest> _toJsonMapUnlockRequest;

        private static JsonToFunc<RB.MapUnlockRequest> _fromJsonMapUnlockRequest;

        private static ToByteFunc<RB.MapUnlockRequest> _toByteMapUnlockRequest;

        private static ByteToFunc<RB.MapUnlockRequest> _fromByteMapUnlockRequest;

        private static EncodeFunc<RB.MapUnlockRequest> _encodeMapUnlockRequest;

        private static DecodeFunc<RB.MapUnlockRequest> _decodeMapUnlockRequest;

        #endregion MapUnlockRequest

        #region MapUnlockResponse
        /// <summary>
        /// RB.MapUnlockResponse follows the common layout; its slots start null.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.MapUnlockResponse> _toDictionaryMapUnlockResponse;

        private static DictionaryToFunc<RB.MapUnlockResponse> _fromDictionaryMapUnlockResponse;

        private static ToJsonFunc<RB.MapUnlockResponse> _toJsonMapUnlockResponse;

        private static JsonToFunc<RB.MapUnlockResponse> _fromJsonMapUnlockResponse;

        private static ToByteFunc<RB.MapUnlockResponse> _toByteMapUnlockResponse;

        private static ByteToFunc<RB.MapUnlockResponse> _fromByteMapUnlockResponse;

        private static EncodeFunc<RB.MapUnlockResponse> _encodeMapUnlockResponse;

        private static DecodeFunc<RB.MapUnlockResponse> _decodeMapUnlockResponse;

        #endregion MapUnlockResponse

        #region RankRequest
        /// <summary>
        /// RB.RankRequest, RB.MyRankRequest and RB.RankData below are three distinct type arguments
        /// with independent groups.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.RankRequest> _toDictionaryRankRequest;

        private static DictionaryToFunc<RB.RankRequest> _fromDictionaryRankRequest;

        private static ToJsonFunc<RB.RankRequest> _toJsonRankRequest;

        private static JsonToFunc<RB.RankRequest> _fromJsonRankRequest;

        private static ToByteFunc<RB.RankRequest> _toByteRankRequest;

        private static ByteToFunc<RB.RankRequest> _fromByteRankRequest;

        private static EncodeFunc<RB.RankRequest> _encodeRankRequest;

        private static DecodeFunc<RB.RankRequest> _decodeRankRequest;

        #endregion RankRequest

        #region RankResponse
        /// <summary>
        /// RB.RankResponse keeps its own eight fields, separate from RB.RankRequest's.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.RankResponse> _toDictionaryRankResponse;

        private static DictionaryToFunc<RB.RankResponse> _fromDictionaryRankResponse;

        private static ToJsonFunc<RB.RankResponse> _toJsonRankResponse;

        private static JsonToFunc<RB.RankResponse> _fromJsonRankResponse;

        private static ToByteFunc<RB.RankResponse> _toByteRankResponse;

        private static ByteToFunc<RB.RankResponse> _fromByteRankResponse;

        private static EncodeFunc<RB.RankResponse> _encodeRankResponse;

        private static DecodeFunc<RB.RankResponse> _decodeRankResponse;

        #endregion RankResponse

        #region MyRankRequest
        /// <summary>
        /// RB.MyRankRequest is a separate type from RB.RankRequest; a delegate assigned for one
        /// fills no slot of the other.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.MyRankRequest> _toDictionaryMyRankRequest;

        private static DictionaryToFunc<RB.MyRankRequest> _fromDictionaryMyRankRequest;

        private static ToJsonFunc<RB.MyRankRequest> _toJsonMyRankRequest;

        private static JsonToFunc<RB.MyRankRequest> _fromJsonMyRankRequest;

        private static ToByteFunc<RB.MyRankRequest> _toByteMyRankRequest;

        private static ByteToFunc<RB.MyRankRequest> _fromByteMyRankRequest;

        private static EncodeFunc<RB.MyRankRequest> _encodeMyRankRequest;

        private static DecodeFunc<RB.MyRankRequest> _decodeMyRankRequest;

        #endregion MyRankRequest

        #region RankData
        /// <summary>
        /// RB.RankData ends the list. A new group follows the same pattern: eight private static
        /// fields typed with the new class, under a suffix no other group uses.
        /// </summary>
        private static ToDictionaryFunc<Dictionary<string, object>, RB.RankData> _toDictionaryRankData;

        private static DictionaryToFunc<RB.RankData> _fromDictionaryRankData;

        private static ToJsonFunc<RB.RankData> _toJsonRankData;

        private static JsonToFunc<RB.RankData> _fromJsonRankData;

        private static ToByteFunc<RB.RankData> _toByteRankData;

        private static ByteToFunc<RB.RankData> _fromByteRankData;

        private static EncodeFunc<RB.RankData> _encodeRankData;

        private static DecodeFunc<RB.RankData> _decodeRankData;

        #endregion RankData

    }
}
