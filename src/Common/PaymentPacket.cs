/*
 * Request and response bodies for three payment calls, each request setting its Name in the
 * constructor. A payment request sends the user id and a shop id, and its response carries a
 * token. A completion request sends platform, user id, token and store receipt, and an "already
 * has" request sends user id and token; the response to each carries a shop id. All fields are
 * plain strings, and the token shares the same property name and type across the response and the
 * two later requests.
 */
using Common.BasePacket;

namespace Common
{
    //Payment Request Body
    [ClassSerialize]
    public class PaymentRequest : BaseRequest
    {
        #region Function
        public PaymentRequest()
        {
            Name = "payment_request";
        }

        #endregion

        #region Property
        public string Uuid { get; set; }
        public string ShopId { get; set; }

        #endregion
    }

    //Payment Response Body
    [ClassSerialize]
    public class PaymentResponse : BaseResponse
    {
        #region Function
        public PaymentResponse()
        {
            //empty
        }

        #endregion

        #region Property
        /// <summary>
        /// Token returned for the purchase; the later requests send a property with the same name.
        /// </summary>
        public string Token { get; set; }

        #endregion
    }

    //Payment Complete Request Body
    [ClassSerialize]
    public class PaymentCompleteRequest : BaseRequest
    {
        #region Function
        public PaymentCompleteRequest()
        {
            Name = "payment_complete";
        }

        #endregion

        #region Property
        public string Platform { get; set; }
        public string Uuid { get; set; }
        public string Token { get; set; }
        /// <summary>
        /// Receipt text is sent as a plain string, with no parsing or checks on this side.
        /// </summary>
        public string Receipt { get; set; }

        #endregion
    }

    //Payment Complete Response Body
    [ClassSerialize]
    public class PaymentCompleteResponse : BaseResponse
    {
        #region Function
        public PaymentCompleteResponse()
        {
            //empty
        }

        #endregion

        #region Property
        /// <summary>
        /// Shop id reported back by the server when the purchase completes.
        /// </summary>
        public string ShopId { get; set; }

        #endregion
    }

    //Payment Already Has Request Body
    [ClassSerialize]
    public class PaymentAlreadyHasRequest : BaseRequest
    {
        #region Function
        public PaymentAlreadyHasRequest()
        {
            Name = "payment_already_has";
        }

        #endregion

        #region Property
        public string Uuid { get; set; }
        public string Token { get; set; }

        #endregion
    }

    //Payment Already Has Response Body
    [ClassSerialize]
    public class PaymentAlreadyHasResponse : BaseResponse
    {
        #region Function
        public PaymentAlreadyHasResponse()
        {
            //empty
        }

        #endregion

        #region Property
        /// <summary>
        /// Shop id reported back when the server finds the purchase already owned.
        /// </summary>
        public string ShopId { get; set; }

        #endregion
    }
}
