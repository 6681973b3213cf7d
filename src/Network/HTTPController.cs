/*
 * Posts a serialized protobuf message to one endpoint on a thread-pool task. The reply comes back
 * to Unity's main thread through a queue drained by a persistent HttpPump component. On success,
 * callback gets the response bytes. On failure, NetworkSglt's CB runs and then onFail. Either way
 * this happens on the main thread, at the pump's next Update.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Google.Protobuf;
using UnityEngine;

namespace Network
{
    /// <summary>
    /// 以 HTTP POST 把协议消息发给服务器（地址取自 FINDINGLOVE_SERVER_URL），回包在主线程交给回调。
    /// 失败时调用 NetworkSglt.GetIns.CB 和 onFail，不调用 callback。
    /// </summary>
    public static class HTTPController
    {
        private static readonly HttpClient mClient = new HttpClient();
        private static HttpPump mPump;

        public static void SendHttpReq(string name, IMessage message, Action<byte[]> callback, Action onFail = null)
        {
            // Unity's object test is also false for a destroyed component, so a lost pump is
            // rebuilt.
            if (!mPump)
            {
                var go = new GameObject("HttpPump");
                UnityEngine.Object.DontDestroyOnLoad(go);
                mPump = go.AddComponent<HttpPump>();
            }
            // The task uses this local copy, so replies go to the pump that existed when the
            // request was sent.
            var pump = mPump;
            var baseUrl = Environment.GetEnvironmentVariable("FINDINGLOVE_SERVER_URL");
            // A base ending in one or more slashes is trimmed, so a single slash joins it to the
            // name.
            var url = (string.IsNullOrEmpty(baseUrl) ? "http://127.0.0.1:5080" : baseUrl).TrimEnd('/') + "/" + name;
            var body = message.ToByteArray();
            Debug.Log("HTTP " + name);
            Task.Run(async () =>
            {
                try
                {
                    using var rsp = await mClient.PostAsync(url, new ByteArrayContent(body));
                    // Any status other than 200, such as 204, takes the failure path.
                    if (rsp.StatusCode != HttpStatusCode.OK)
                        throw new HttpRequestException("status " + (int)rsp.StatusCode);
                    var bytes = await rsp.Content.ReadAsByteArrayAsync();
                    pump.Replies.Enqueue(() =>
                    {
                        Debug.Log("HTTP " + name + " ok");
                        callback?.Invoke(bytes);
                    });
                }
                catch (Exception e)
                {
                    pump.Replies.Enqueue(() =>
                    {
                        Debug.Log("HTTP " + name + " failed: " + e.Message);
                        NetworkSglt.GetIns.CB?.Invoke();
                        onFail?.Invoke();
                    });
                }
            });
        }
    }

    /// <summary>
    /// 常驻对象上的组件：每帧在主线程执行已到达的回包。
    /// </summary>
    public class HttpPump : MonoBehaviour
    {
        /// <summary>
        /// Written from thread-pool tasks and read on the main thread, so the queue must be a
        /// concurrent one.
        /// </summary>
        public readonly ConcurrentQueue<Action> Replies = new ConcurrentQueue<Action>();

        private void Update()
        {
            while (Replies.TryDequeue(out var reply)) reply();
        }
    }
}
