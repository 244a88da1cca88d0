/*
 * Queues web requests made through static calls and runs them as coroutines on a "_HTTP"
 * GameObject that is created on first use, using Unity's WWW class. Each public entry point
 * escapes the URL, wraps the arguments and callbacks in a Request tagged with a RequestType, and
 * adds it to lcQueuedRequests. Update later starts queued requests while keeping the number in
 * flight (iRequestCount) within ciMaxRequestCount. Each coroutine polls its download once per
 * frame, gives up after Timeout seconds of real time, and then calls its success or its failure
 * callback. GetParameter builds a query string, PostParameter builds a WWWForm, and Header
 * supplies custom POST headers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Belvovo
{
    public class HTTP : MonoBehaviour
    {
        /// <summary>
        /// More than this value, the request is dangerous.
        /// </summary>
        private const int ciMaxRequestCount = 20;
        /// <summary>
        /// Set only inside the Instance getter; the static entry points reach the queue through
        /// that getter, so the GameObject exists before anything is queued.
        /// </summary>
        private static HTTP m_Instance;
        /// <summary>
        /// Raised by LoadTexture, LoadToTexture, LoadAudio, LoadBytes, DoGetRequest and
        /// DoPostRequest and lowered when each of those requests finishes. Text requests leave it
        /// as it is.
        /// </summary>
        public static int iTotalRequestCount = 0;
        /// <summary>
        /// Number of coroutines started and not yet finished, for every request type including
        /// Text. Each Local_ coroutine raises it on its first step and lowers it on every exit
        /// path, and Update subtracts it from the number of requests to start.
        /// </summary>
        private int iRequestCount = 0;
        /// <summary>
        /// Seconds of Time.realtimeSinceStartup, so it is not affected by Time.timeScale. Each
        /// coroutine reads it on every frame, so changing it also affects requests already running.
        /// </summary>
        public static float Timeout = 120.0f;
        /// <summary>
        /// Requests waiting to start. The list is created together with the instance because Update
        /// reads it on every frame, and only Update removes entries.
        /// </summary>
        private List<Request> lcQueuedRequests;

        private static HTTP Instance
        {
            get
            {
                // Unity's == reports a destroyed component as null, so a destroyed instance is
                // replaced by a new object with an empty queue.
                if (m_Instance == null)
                {
                    m_Instance = new GameObject("_HTTP").AddComponent<HTTP>();
                    m_Instance.lcQueuedRequests = new List<Request>();
                }

                return m_Instance;
            }
        }

        /// <summary>
        /// http://answers.unity3d.com/questions/65034/specify-headers-for-unity-wwwresourcecom.html
        /// </summary>
        public class Header
        {
            /// <summary>
            /// The implicit conversion hands over this dictionary as it is, so WWW receives exactly
            /// these entries.
            /// </summary>
            private Dictionary<string, string> dictHeaders;

            public Header()
            {
                this.dictHeaders = new Dictionary<string, string>();
            }

            public void Add(string header, string value)
            {
                // Dictionary.Add throws if the same header name is added twice.
                this.dictHeaders.Add(header, value);
            }

            /// <summary>
            /// Lets a Header be passed where WWW expects a Dictionary&lt;string, string&gt;. header
            /// is dereferenced without a check, and Local_DoPostRequest converts only a non-null
            /// Header.
            /// </summary>
            public static implicit operator Dictionary<string, string>(Header header)
            {
                return header.dictHeaders;
            }
        }

        /// <summary>
        /// Shared shape for the query-string and form builders; each subclass decides how a key and
        /// value are stored.
        /// </summary>
        public abstract class Parameter
        {
            public abstract void Add(string key, string value);
            public abstract void Add(string key, int value);
            public abstract void Add(string key, string fileName, byte[] value);
        }

        public class GetParameter : Parameter
        {
            /// <summary>
            /// Starts as "?" so the finished string can be appended straight to a URL. A length
            /// above 1 means a pair is already present and an "&amp;" is needed first. Example:
            /// Add("id", 7) then Add("page", 2) gives "?id=7&amp;page=2".
            /// </summary>
            private string szParameters = "?";

            public override void Add(string key, string value)
            {
                if (szParameters.Length > 1) szParameters += "&";
                // Only string values go through EscapeForURL; keys and int values are appended as
                // they are.
                szParameters += key + '=' + value.EscapeForURL();
            }

            public override void Add(string key, int value)
            {
                if (szParameters.Length > 1) szParameters += "&";
                szParameters += key + '=' + value.ToString();
            }

            public override void Add(string key, string fileName, byte[] value)
            {
                // A query string cannot carry file data, so only PostParameter accepts this
                // overload.
                throw new NotSupportedException();
            }

            /// <summary>
            /// This conversion is what makes url += param work in Local_DoGetRequest. A null param
            /// converts to null and leaves the URL unchanged, while a param with no pairs adds a
            /// lone "?".
            /// </summary>
            public static implicit operator string(GetParameter param)
            {
                if (param == null) return null;
                return param.szParameters;
            }

            public static GetParameter Create()
            {
                return new GetParameter();
            }
        }

        public class PostParameter : Parameter
        {
            /// <summary>
            /// Every value is stored in this form, and its data and headers are what
            /// Local_DoPostRequest sends.
            /// </summary>
            private WWWForm cForm;

            public PostParameter()
            {
                this.cForm = new WWWForm();
            }

            public override void Add(string key, string value)
            {
                // String values are encoded as UTF-8 in the form body.
                this.cForm.AddField(key, value, System.Text.Encoding.UTF8);
            }

            public override void Add(string key, int value)
            {
                this.cForm.AddField(key, value);
            }

            public override void Add(string key, string fileName, byte[] value)
            {
                // Adds value as a file part under field key, labelled with fileName.
                this.cForm.AddBinaryData(key, value, fileName);
            }

            public WWWForm Form
            {
                get { return this.cForm; }
            }

            public static PostParameter Create()
            {
                return new PostParameter();
            }
        }

        /// <summary>
        /// Decides how many queued requests to start this frame: the smaller of Count and
        /// ciMaxRequestCount, minus those in flight, used as a highest index. Example: Count 25
        /// with 3 running gives 19 - 3 = 16, so indices 16 down to 0 start (17 requests) and 8 keep
        /// waiting. Count 5 with 3 running gives 4 - 3 = 1, so two start. A negative result starts
        /// nothing.
        /// </summary>
        void Update()
        {
            int iProcessCount = (lcQueuedRequests.Count < ciMaxRequestCount) ? lcQueuedRequests.Count - 1 : ciMaxRequestCount - 1;
            // iProcessCount is fixed before the loop, so when a new coroutine raises iRequestCount
            // while running to its first yield, this frame's count does not change.
            iProcessCount -= iRequestCount;

            // Walking down from the highest chosen index lets RemoveAt(i) drop each started
            // request without shifting the lower indices still to be visited. Only the oldest
            // entries, indices 0 to iProcessCount, are taken.
            for (int i = iProcessCount; i >= 0; i--)
            {
                Request request = lcQueuedRequests[i];

                if (request.emType == RequestType.Text)
                {
                    StartCoroutine(Local_LoadData(request.szURL, request.aCallBack_S, request.aCallBack));
                }
                else if (request.emType == RequestType.Texture)
                {
                    StartCoroutine(Local_LoadTexture(request.szURL, request.aCallBack_T, request.aCallBack));
                }
                else if (request.emType == RequestType.ToTexture)
                {
                    StartCoroutine(Local_LoadToTexture(request.szURL, request.cTexture, request.aCallBack_T, request.aCallBack));
                }
                else if (request.emType == RequestType.Audio)
                {
                    StartCoroutine(Local_LoadAudio(request.szURL, request.aCallBack_AB, request.aCallBack));
                }
                else if (request.emType == RequestType.Bytes)
                {
                    StartCoroutine(Local_LoadBytes(request.szURL, request.aCallBack_B, request.aCallBack));
                }
                else if (request.emType == RequestType.GET)
                {
                    StartCoroutine(Local_DoGetRequest(request.szURL, request.cGetParam, request.aCallBack_S, request.aCallBack_S2));
                }
                else if (request.emType == RequestType.POST)
                {
                    StartCoroutine(Local_DoPostRequest(request.szURL, request.cHeader, request.cPostParam, request.aCallBack_S, request.aCallBack_S2));
                }

                // The request is removed only after its coroutine has been started.
                lcQueuedRequests.RemoveAt(i);
            }
        }

        /// <summary>
        /// Loads text. Unlike the other loaders it never touches iTotalRequestCount, matching
        /// LoadText, which does not raise it.
        /// </summary>
        private IEnumerator Local_LoadData(string url, Action<string> onSuccess, Action onFail)
        {
            iRequestCount++;
            string textData = null;
            float startTime = Time.realtimeSinceStartup;

            // The using block also disposes www when the coroutine leaves early through yield
            // break on timeout.
            using (WWW www = new WWW(url))
            {
                while (!www.isDone)
                {
                    // The yield comes before the check, so the timeout is tested once per frame
                    // after the download has had a frame to progress. Example: a request started
                    // at 10 s with Timeout 120 fails on the first frame after 130 s.
                    yield return null;

                    // Timeout 초 이상 비 응답시 fail 콜 하고 종료.
                    if (Time.realtimeSinceStartup - Timeout > startTime)
                    {
                        Debug.LogError("Locak_LoadData timeout: " + www.url);
                        iRequestCount--;
                        if (onFail != null) onFail();
                        yield break;
                    }
                }

                // An empty text with no error still counts as success, because only a null
                // textData leads to onFail.
                if (string.IsNullOrEmpty(www.error))
                {
                    textData = www.text;
                }
                else
                {
                    Debug.LogError("Local_LoadData error: " + www.error);
                }
            }

            // Lowered before any callback runs, so an exception thrown by a callback does not
            // leave the count raised.
            iRequestCount--;

            if (textData != null)
            {
                // Called without a null check because LoadText does not queue a request whose
                // onSuccess is null.
                onSuccess(textData);
            }
            else
            {
                if (onFail != null) onFail();
            }
        }

        /// <summary>
        /// Loads an image into a new texture that is handed to onSuccess. Besides an undecodable
        /// body, an error containing "forbidden" also reports success with null.
        /// </summary>
        private IEnumerator Local_LoadTexture(string url, Action<Texture2D> onSuccess, Action onFail)
        {
            iRequestCount++;

            bool nullSuccess = false;
            Texture2D tx = null;
            float startTime = Time.realtimeSinceStartup;

            using (WWW www = new WWW(url))
            {
                while (!www.isDone)
                {
                    yield return null;

                    // Timeout 초 이상 비 응답시 fail 콜 하고 종료.
                    if (Time.realtimeSinceStartup - Timeout > startTime)
                    {
                        Debug.LogError("Local_LoadTexture timeout: " + www.url);
                        iRequestCount--;
                        iTotalRequestCount--;
                        if (onFail != null) onFail();
                        yield break;
                    }
                }

                if (string.IsNullOrEmpty(www.error))
                {
                    // With no error but no decodable texture, the request still counts as a
                    // success and onSuccess gets null. Each read of www.texture makes a new
                    // texture, so the one read for this check is destroyed.
                    Texture2D decoded = www.texture;
                    if (decoded == null)
                    {
                        nullSuccess = true;
                    }
                    else
                    {
                        Destroy(decoded);
                        // The 1x1 RGB24 texture is only a target: LoadImageIntoTexture replaces
                        // its size and contents with the downloaded image.
                        tx = new Texture2D(1, 1, TextureFormat.RGB24, false);
                        www.LoadImageIntoTexture(tx);
                    }
                }
                else
                {
                    // An error text containing "forbidden" is handled like an empty result, so
                    // onSuccess gets null and onFail is not called. string.Contains compares
                    // case-sensitively.
                    if (www.error.Contains("forbidden")) nullSuccess = true;
                    Debug.LogError("Local_LoadTexture error: " + www.error);
                }
            }

            iRequestCount--;
            iTotalRequestCount--;

            if (tx != null || nullSuccess)
            {
                // Called without a null check because LoadTexture does not queue a request whose
                // onSuccess is null.
                onSuccess(tx);
            }
            else
            {
                if (onFail != null) onFail();
            }
        }

        /// <summary>
        /// Works like Local_LoadTexture but fills the caller's texture, or a new one when
        /// targetTexture is null. onSuccess receives whichever texture was filled.
        /// </summary>
        private IEnumerator Local_LoadToTexture(string url, Texture2D targetTexture, Action<Texture2D> onSuccess, Action onFail)
        {
            iRequestCount++;

            bool nullSuccess = false;
            float startTime = Time.realtimeSinceStartup;

            using (WWW www = new WWW(url))
            {
                while (!www.isDone)
                {
                    yield return null;

                    // Timeout 초 이상 비 응답시 fail 콜 하고 종료.
                    if (Time.realtimeSinceStartup - Timeout > startTime)
                    {
                        Debug.LogError("Local_LoadToTexture timeout: " + www.url);
                        iRequestCount--;
                        iTotalRequestCount--;
                        if (onFail != null) onFail();
                        yield break;
                    }
                }

                if (string.IsNullOrEmpty(www.error))
                {
                    // When the response holds no texture, the caller's texture is destroyed and
                    // onSuccess receives null. The texture read for this check is destroyed too.
                    Texture2D decoded = www.texture;
                    if (decoded == null)
                    {
                        nullSuccess = true;
                        Destroy(targetTexture);
                        targetTexture = null;
                    }
                    else
                    {
                        Destroy(decoded);
                        if (targetTexture == null)
                        {
                            targetTexture = new Texture2D(1, 1, TextureFormat.RGB24, false);
                        }
                        www.LoadImageIntoTexture(targetTexture);
                    }
                }
                else
                {
                    if (www.error.Contains("forbidden")) nullSuccess = true;
                    Debug.LogError("Local_LoadToTexture error: " + www.error);
                    // On an error the caller's texture is left alone, not destroyed. Clearing the
                    // local reference sends the result to onFail, unless the error contains
                    // "forbidden", in which case onSuccess gets null.
                    targetTexture = null;
                }
            }

            iRequestCount--;
            iTotalRequestCount--;

            if (targetTexture != null || nullSuccess)
            {
                // Checked here because LoadToTexture queues the request even when onSuccess is
                // null.
                if (onSuccess != null) onSuccess(targetTexture);
            }
            else
            {
                if (onFail != null) onFail();
            }
        }

        /// <summary>
        /// Returns both a clip and the raw response bytes. Any response without an error counts as
        /// success, whatever the clip contains.
        /// </summary>
        private IEnumerator Local_LoadAudio(string url, Action<AudioClip, byte[]> onSuccess, Action onFail)
        {
            iRequestCount++;
            bool isSuccess = false;
            byte[] bytes = null;
            AudioClip clip = null;
            float startTime = Time.realtimeSinceStartup;

            using (WWW www = new WWW(url))
            {
                while (!www.isDone)
                {
                    yield return null;

                    // Timeout 초 이상 비 응답시 fail 콜 하고 종료.
                    if (Time.realtimeSinceStartup - Timeout > startTime)
                    {
                        Debug.LogError("Local_LoadAudio timeout: " + www.url);
                        iRequestCount--;
                        iTotalRequestCount--;
                        if (onFail != null) onFail();
                        yield break;
                    }
                }

                if (string.IsNullOrEmpty(www.error))
                {
                    // The arguments ask for a 2D clip (threeD false) that streams (stream true).
                    clip = www.GetAudioClip(false, true);
                    bytes = www.bytes;
                    isSuccess = true;
                }
                else
                {
                    Debug.LogError("Local_LoadAudio error: " + www.error);
                }
            }

            iRequestCount--;
            iTotalRequestCount--;

            // If the load succeeds but there is no success callback, nothing is called; onFail
            // runs only on failure.
            if (isSuccess && onSuccess != null)
            {
                onSuccess(clip, bytes);
            }
            else if (!isSuccess && onFail != null)
            {
                onFail();
            }
        }

        private IEnumerator Local_LoadBytes(string url, Action<byte[]> onSuccess, Action onFail)
        {
            iRequestCount++;
            bool isSuccess = false;
            byte[] bytes = null;
            float startTime = Time.realtimeSinceStartup;

            using (WWW www = new WWW(url))
            {
                while (!www.isDone)
                {
                    yield return null;

                    // Timeout 초 이상 비 응답시 fail 콜 하고 종료.
                    if (Time.realtimeSinceStartup - Timeout > startTime)
                    {
                        Debug.LogError("Local_LoadBytes timeout: " + www.url);
                        iRequestCount--;
                        iTotalRequestCount--;
                        if (onFail != null) onFail();
                        yield break;
                    }
                }

                if (string.IsNullOrEmpty(www.error))
                {
                    bytes = www.bytes;
                    isSuccess = true;
                }
                else
                {
                    Debug.LogError("Local_LoadBytes error: " + www.error);
                }
            }

            iRequestCount--;
            iTotalRequestCount--;

            if (isSuccess && onSuccess != null)
            {
                onSuccess(bytes);
            }
            else if (!isSuccess && onFail != null)
            {
                onFail();
            }
        }

        private IEnumerator Local_DoGetRequest(string url, GetParameter param, Action<string> onSuccess, Action<string> onFail)
        {
            iRequestCount++;
            // The query is appended here, after DoGetRequest escaped the base URL, so values
            // escaped by GetParameter.Add are not escaped a second time.
            url += param;
            bool isSuccess = false;
            string result = null;
            float startTime = Time.realtimeSinceStartup;

            using (WWW www = new WWW(url))
            {
                while (!www.isDone)
                {
                    yield return null;

                    // Timeout 초 이상 비 응답시 fail 콜 하고 종료.
                    if (Time.realtimeSinceStartup - Timeout > startTime)
                    {
                        Debug.LogError("Local_DoGetRequest timeout: " + www.url);
                        iRequestCount--;
                        iTotalRequestCount--;
                        if (onFail != null) onFail("Request timed out.");
                        yield break;
                    }
                }

                if (string.IsNullOrEmpty(www.error))
                {
                    result = www.text;
                    isSuccess = true;
                }
                else
                {
                    // The WWW error text becomes the argument passed to onFail.
                    result = www.error;
                    Debug.LogError("Local_DoGetRequest url: " + www.url);
                    Debug.LogError("Local_DoGetRequest error: " + www.error);
                }
            }

            iRequestCount--;
            iTotalRequestCount--;

            if (isSuccess && onSuccess != null)
            {
                onSuccess(result);
            }
            else if (!isSuccess && onFail != null)
            {
                onFail(result);
            }
        }

        private IEnumerator Local_DoPostRequest(string url, Header header, PostParameter param, Action<string> onSuccess, Action<string> onFail)
        {
            iRequestCount++;
            bool isSuccess = false;
            string result = null;
            float startTime = Time.realtimeSinceStartup;

            // With no Header, the form's own headers, such as its content type, are sent; with a
            // Header, only its entries are sent. param.Form is read in both branches, so param
            // must not be null.
            using (WWW www = (header == null) ? new WWW(url, param.Form.data, param.Form.headers) : new WWW(url, param.Form.data, header))
            {
                while (!www.isDone)
                {
                    yield return null;

                    // Timeout 초 이상 비 응답시 fail 콜 하고 종료.
                    if (Time.realtimeSinceStartup - Timeout > startTime)
                    {
                        Debug.LogError("Local_DoPostRequest timeout: " + www.url);
                        iRequestCount--;
                        iTotalRequestCount--;
                        if (onFail != null) onFail("Request timed out.");
                        yield break;
                    }
                }

                if (string.IsNullOrEmpty(www.error))
                {
                    result = www.text;
                    isSuccess = true;
                }
                else
                {
                    result = www.error;
                    Debug.LogError("Local_DoPostRequest url: " + www.url);
                    Debug.LogError("Local_DoPostRequest error: " + www.error);
                }
            }

            iRequestCount--;
            iTotalRequestCount--;

            if (isSuccess && onSuccess != null)
            {
                onSuccess(result);
            }
            else if (!isSuccess && onFail != null)
            {
                onFail(result);
            }
        }

        /// <summary>
        /// Returns without queuing when onSuccess is null. The download starts on a later Update of
        /// the instance, never during this call.
        /// </summary>
        public static void LoadText(string url, Action<string> onSuccess, Action onFail)
        {
            if (onSuccess == null) return;
            url = url.EscapeForURL();

            Instance.lcQueuedRequests.Add(Request.Create(url, onSuccess, onFail));
        }

        public static void LoadTexture(string url, Action<Texture2D> onSuccess, Action onFail)
        {
            if (onSuccess == null) return;
            url = url.EscapeForURL();
            // Counted when the request is queued, before any download starts.
            iTotalRequestCount++;

            Instance.lcQueuedRequests.Add(Request.Create(url, onSuccess, onFail));
        }

        public static void LoadToTexture(string url, Texture2D targetTexture, Action<Texture2D> onSuccess, Action onFail)
        {
            // Unlike LoadTexture, this queues the request even with a null onSuccess; the
            // coroutine checks the callback before calling it.
            url = url.EscapeForURL();
            iTotalRequestCount++;

            Instance.lcQueuedRequests.Add(Request.Create(url, targetTexture, onSuccess, onFail));
        }

        public static void LoadAudio(string url, Action<AudioClip, byte[]> onSuccess, Action onFail)
        {
            url = url.EscapeForURL();
            // Queued even without callbacks, because the coroutine checks both before calling
            // either.
            iTotalRequestCount++;

            Instance.lcQueuedRequests.Add(Request.Create(url, onSuccess, onFail));
        }

        public static void LoadBytes(string url, Action<byte[]> onSuccess, Action onFail)
        {
            url = url.EscapeForURL();
            iTotalRequestCount++;
            
            Instance.lcQueuedRequests.Add(Request.Create(url, onSuccess, onFail));
        }

        public static void DoGetRequest(string url, GetParameter param, Action<string> onSuccess, Action<string> onFail)
        {
            // Only the base URL is escaped here; the query from param is appended when the request
            // starts.
            url = url.EscapeForURL();
            iTotalRequestCount++;

            // param is stored by reference and converted only when the request starts, so pairs
            // added before then are still sent.
            Instance.lcQueuedRequests.Add(Request.Create(url, param, onSuccess, onFail));
        }

        public static void DoPostRequest(string url, PostParameter param, Action<string> onSuccess, Action<string> onFail)
        {
            // Passing a null Header makes the request send the form's own headers.
            DoPostRequest(url, null, param, onSuccess, onFail);
        }

        public static void DoPostRequest(string url, Header header, PostParameter param, Action<string> onSuccess, Action<string> onFail)
        {
            url = url.EscapeForURL();
            iTotalRequestCount++;

            // The form is read only when the request starts, so fields added to param before then
            // are included in the body.
            Instance.lcQueuedRequests.Add(Request.Create(url, header, param, onSuccess, onFail));
        }


        /// <summary>
        /// Selects which fields of Request are filled and which coroutine Update starts.
        /// </summary>
        enum RequestType
        {
            Text = 0,
            Texture,
            ToTexture,
            Audio,
            Bytes,
            GET,
            POST,
        };

        /// <summary>
        /// Holds every possible argument of a queued call. Each Create overload fills only the
        /// fields its RequestType uses and leaves the rest null.
        /// </summary>
        class Request
        {
            public RequestType emType;
            public string szURL;
            public Texture2D cTexture;
            public AudioClip cAudio;
            public byte[] acBytes;
            public Header cHeader;
            public GetParameter cGetParam;
            public PostParameter cPostParam;
            public Action aCallBack;
            /// <summary>
            /// aCallBack_S is the string success callback for Text, GET and POST; aCallBack_S2 is
            /// the string failure callback for GET and POST.
            /// </summary>
            public Action<string> aCallBack_S, aCallBack_S2;
            public Action<Texture2D> aCallBack_T;
            public Action<AudioClip, byte[]> aCallBack_AB;
            public Action<byte[]> aCallBack_B;

            /// <summary>
            /// The overloads differ by the delegate types of their callbacks, so the type of
            /// callback a caller passes decides the RequestType.
            /// </summary>
            public static Request Create(string url, Action<string> onSuccess, Action onFail)
            {
                Request request = new Request();
                request.emType = RequestType.Text;
                request.szURL = url;
                request.aCallBack_S = onSuccess;
                request.aCallBack = onFail;
                return request;
            }
            public static Request Create(string url, Action<Texture2D> onSuccess, Action onFail)
            {
                Request request = new Request();
                request.emType = RequestType.Texture;
                request.szURL = url;
                request.aCallBack_T = onSuccess;
                request.aCallBack = onFail;
                return request;
            }
            public static Request Create(string url, Texture2D targetTexture, Action<Texture2D> onSuccess, Action onFail)
            {
                Request request = new Request();
                request.emType = RequestType.ToTexture;
                request.szURL = url;
                request.cTexture = targetTexture;
                request.aCallBack_T = onSuccess;
                request.aCallBack = onFail;
                return request;
            }
            public static Request Create(string url, Action<AudioClip, byte[]> onSuccess, Action onFail)
            {
                Request request = new Request();
                request.emType = RequestType.Audio;
                request.szURL = url;
                request.aCallBack_AB = onSuccess;
                request.aCallBack = onFail;
                return request;
            }
            public static Request Create(string url, Action<byte[]> onSuccess, Action onFail)
            {
                Request request = new Request();
                request.emType = RequestType.Bytes;
                request.szURL = url;
                request.aCallBack_B = onSuccess;
                request.aCallBack = onFail;
                return request;
            }
            public static Request Create(string url, GetParameter param, Action<string> onSuccess, Action<string> onFail)
            {
                Request request = new Request();
                request.emType = RequestType.GET;
                request.szURL = url;
                request.cGetParam = param;
                request.aCallBack_S = onSuccess;
                request.aCallBack_S2 = onFail;
                return request;
            }
            public static Request Create(string url, Header header, PostParameter param, Action<string> onSuccess, Action<string> onFail)
            {
                Request request = new Request();
                request.emType = RequestType.POST;
                request.szURL = url;
                request.cHeader = header;
                request.cPostParam = param;
                request.aCallBack_S = onSuccess;
                request.aCallBack_S2 = onFail;
                return request;
            }
        }
    }
}
