/*
 * Sends one JSON REST request per call through a single static HttpClient shared by all instances.
 * Each request carries the application and REST key headers from the constructor plus any headers
 * the caller adds. The base address is read from the GAME_SERVER_URL environment variable on every
 * call and joined with the given path. The outcome, including a thrown exception, is decided off
 * the main thread, and the matching callback is queued through DoOnMainThread with the response
 * text or the exception message.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using UnityEngine;

namespace RestAPI.Module
{
    /// <summary>
    /// Parse-style REST client: sends JSON with the application, REST key and session headers to
    /// the server whose base address the GAME_SERVER_URL setting gives, and hands the answer to the
    /// callbacks on the main thread.
    /// </summary>
    public class APIModule
    {
        private const string SETTING_SERVER_URL = "GAME_SERVER_URL";
        private const string HEADER_APPLICATION_ID = "X-Parse-Application-Id";
        private const string HEADER_REST_API_KEY = "X-Parse-REST-API-Key";
        private const string CONTENT_TYPE_JSON = "application/json";

        private static readonly HttpClient client = new HttpClient();

        private readonly string applicationID;
        private readonly string restAPIKey;

        public APIModule(string applicationID, string restAPIKey, string masterKey)
        {
            this.applicationID = applicationID;
            this.restAPIKey = restAPIKey;
        }

        public void SendMessageToAPI(BestHTTP.HTTPMethods method, string url, Dictionary<string, object> body, Action<string> successfulCallback, Action<string> failedCallback)
        {
            // Passes no extra headers.
            this.SendMessageToAPI(method, url, body, null, successfulCallback, failedCallback);
        }

        public async void SendMessageToAPI(BestHTTP.HTTPMethods method, string url, Dictionary<string, object> body, Dictionary<string, string> headers, Action<string> successfulCallback, Action<string> failedCallback)
        {
            string baseUrl = Environment.GetEnvironmentVariable(SETTING_SERVER_URL);
            // The method's enum name is upper-cased into the HTTP verb, so Post becomes POST.
            // Trailing slashes are trimmed from the base, so a base ending in '/' and a url
            // starting with '/' join with a single slash.
            HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method.ToString().ToUpperInvariant()), baseUrl.TrimEnd('/') + url);
            request.Headers.Add(HEADER_APPLICATION_ID, this.applicationID);
            request.Headers.Add(HEADER_REST_API_KEY, this.restAPIKey);
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> header in headers)
                {
                    request.Headers.Add(header.Key, header.Value);
                }
            }
            if (body != null)
            {
                request.Content = new StringContent(MiniJSONDecode.Json.Serialize(body), Encoding.UTF8, CONTENT_TYPE_JSON);
            }

            bool isSuccess;
            string answer;
            try
            {
                // Because of ConfigureAwait(false), the rest of the method may run on a
                // thread-pool thread, which is why callbacks go through the main-thread queue
                // instead of being called here.
                HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false);
                answer = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                // A non-success status still delivers the body text, but to the failed callback.
                isSuccess = response.IsSuccessStatusCode;
            }
            catch (Exception e)
            {
                // Network errors and timeouts report only the exception message.
                answer = e.Message;
                isSuccess = false;
            }

            Action<string> callback = isSuccess ? successfulCallback : failedCallback;
            // When the callback for the chosen outcome is null, the answer is dropped.
            if (callback != null)
            {
                DoOnMainThread.Enqueue(delegate() { callback(answer); });
            }
        }
    }
}
