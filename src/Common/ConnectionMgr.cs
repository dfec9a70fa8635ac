using System;
using System.Collections;
using System.Text;
using Common.BasePacket;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// Talks to the game server: Request posts a packet as JSON (ClassSerializer) to
    /// WebHost/&lt;request.Name&gt; and parses the answer. WebHost starts at the policy server's address
    /// from the shipped common config and is replaced by the policy's WebHost once it is known.
    /// </summary>
    public class ConnectionMgr
    {
        public delegate void OnSuccess<T>(T response);
        public delegate void OnFailed<T>(T response);

        // BaseErrorCode of a request that got no usable answer.
        private const string NetworkError = "NetworkError";

        public string WebHost { get; set; }

        public void Init()
        {
            WebHost = Persistent.CommonConfigData.PolicyServerUrl;
        }

        /// <summary>
        /// Sends request and calls onSuccess with the answer, or onFailed when the server could not be
        /// reached or answered with a BaseErrorCode. onFailed always gets a response, whose
        /// BaseErrorCode says what went wrong.
        /// </summary>
        public IEnumerator Request<TReq, TRes>(TReq request, OnSuccess<TRes> onSuccess, OnFailed<TRes> onFailed)
            where TReq : BaseRequest
            where TRes : BaseResponse, new()
        {
            TRes response = null;

            if (!string.IsNullOrEmpty(WebHost))
            {
                var url = WebHost.TrimEnd('/') + "/" + request.Name;
                var body = Encoding.UTF8.GetBytes(ClassSerializer.ToJson(request));
                var www = new UnityEngine.WWW(url, body);
                yield return www;

                if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text))
                {
                    response = ClassSerializer.JsonTo<TRes>(www.text);
                }
                else
                {
                    Debug.LogWarning(string.Format("Request {0} failed: {1}", request.Name, www.error));
                }
            }

            if (response == null)
            {
                response = new TRes { BaseErrorCode = NetworkError };
            }

            if (string.IsNullOrEmpty(response.BaseErrorCode))
            {
                if (onSuccess != null)
                {
                    onSuccess(response);
                }
            }
            else if (onFailed != null)
            {
                onFailed(response);
            }
        }

        /// <summary>
        /// Loads url and hands the finished WWW to onDone, which checks its error.
        /// </summary>
        public static IEnumerator WWW(string url, Action<UnityEngine.WWW> onDone)
        {
            var www = new UnityEngine.WWW(url);
            yield return www;
            onDone(www);
        }

        /// <summary>
        /// Runs run; if it throws (no network), runs onFailed instead.
        /// </summary>
        public static IEnumerator SafeRun(Action run, Action onFailed)
        {
            try
            {
                run();
            }
            catch (Exception e)
            {
                Debug.LogWarning(e.Message);
                if (onFailed != null)
                {
                    onFailed();
                }
            }
            yield break;
        }
    }
}
