/*
 * Queues web requests in sessions and drives them from one persistent MonoBehaviour's Update, with
 * a cap on how many are in flight at once. After Initialize, each Request method builds an Item,
 * lets SetupRequest choose a GET, POST or HEAD request with a response handler, and appends the
 * item to a session. Every frame Update sends waiting items while slots remain, counts down
 * time-outs of those in flight, and calls FinalizeRequest when one is done or timed out, which
 * fills ResponseData and raises OnFinished. Flagged items are disposed and removed on a later
 * pass, which frees their slot, and flagged sessions are dropped after their items.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;
using Belvovo.Internal;

namespace Belvovo
{
    public class Netko : MonoBehaviour
    {
        #region Properties

        /// <summary>
        /// True while fewer requests are in flight than MaxConcurrentRequest. With the default 25,
        /// a send at count 24 raises it to 25, and from then on every waiting item stays queued
        /// until a slot is released.
        /// </summary>
        private static bool CanRequest
        {
            get
            {
                return (CurRequestCount < MaxConcurrentRequest);
            }
        }

        #endregion

        #region Members

        /// <summary>
        /// Every live session, shared by all the static methods; Update walks it from the end so
        /// RemoveAt doesn't shift entries it has yet to visit.
        /// </summary>
        static List<Session> CurrentSessions = new List<Session>();
        /// <summary>
        /// The single component whose Update drives every session. Request constructors bind its
        /// Receive_ methods as handlers, so Initialize must run before any Request call.
        /// </summary>
        static Netko m_Instance;

        /// <summary>
        /// Read each time an item tries to send, so a new value takes effect from the next send
        /// attempt.
        /// </summary>
        public static int MaxConcurrentRequest = 25;
        /// <summary>
        /// Raised when Update sends an item, lowered when an in-flight item is removed or retried;
        /// items still waiting never count.
        /// </summary>
        private static int CurRequestCount = 0;

        /// <summary>
        /// Gates the log helpers; when false, errors from FinalizeRequest are not logged either.
        /// </summary>
        public static bool OutputDebug = true;

        #endregion

        #region Public API

        /// <summary>
        /// The GameObject survives scene loads, so Update keeps processing requests across scene
        /// changes.
        /// </summary>
        public static void Initialize()
        {
            m_Instance = new GameObject("_Netko").AddComponent<Netko>();
            GameObject.DontDestroyOnLoad(m_Instance.gameObject);
        }

        /// <summary>
        /// With autoTerminate true the session flags itself once its last item is removed. That
        /// check runs only on a removal, so a session that never receives an item stays in the list
        /// until it is terminated.
        /// </summary>
        public static Session CreateSession(bool autoTerminate = true)
        {
            Session newSess = new Session(Session.NewID);
            CurrentSessions.Add(newSess);
            newSess.autoTerminate = autoTerminate;
            return newSess;
        }

        /// <summary>
        /// Uses the first session with this ID; an unknown ID does nothing.
        /// </summary>
        public static void TerminateSession(uint sessionID)
        {
            Session sess = CurrentSessions
                .FindFirst(c => c.id.Equals(sessionID));
            
            if (sess == null)
                return;

            TerminateSession(sess);
        }

        /// <summary>
        /// Only sets flags. The next Update removes the flagged items first and checks the session
        /// afterwards, so the items and the session go in the same pass.
        /// </summary>
        public static void TerminateSession(Session session)
        {
            session.ToggleTerminate(true);
            for (int i = 0; i < session.downloads.Count; i++)
                session.downloads[i].ToggleTerminate(true);
        }

        /// <summary>
        /// Every Request method follows these steps: a new Item with its own ID and time-out in
        /// seconds, a request built by SetupRequest and stored on item.request, then the item is
        /// queued. Nothing is sent until Update finds a free slot, and a null session puts the item
        /// into a new auto-terminating session.
        /// </summary>
        public static Item RequestText(
            Session session,
            string url, 
            Parameter parameter = null,
            HttpVerbs httpVerb = HttpVerbs.GET,
            float timeOut = 60f
            )
        {
            Item item = new Item(Item.NewID, timeOut);
            // Text reads neither asset property, so the default struct is enough.
            RequestBase.SetupRequest(item, url, parameter, httpVerb, ResponseTypes.Text, default(AssetProperties));
            Session.AddItem(session, item);
            return item;
        }

        public static Item RequestJson(
            Session session,
            string url, 
            Parameter parameter = null,
            HttpVerbs httpVerb = HttpVerbs.GET,
            float timeOut = 60f
            )
        {
            Item item = new Item(Item.NewID, timeOut);
            RequestBase.SetupRequest(item, url, parameter, httpVerb, ResponseTypes.JSON, default(AssetProperties));
            Session.AddItem(session, item);
            return item;
        }

        /// <summary>
        /// Always a GET; readableTexture is handed to UnityWebRequest.GetTexture so script can read
        /// the texture's pixels.
        /// </summary>
        public static Item RequestTexture2D(
            Session session,
            string url,
            Parameter parameter = null,
            bool readableTexture = false,
            float timeOut = 60f
            )
        {
            Item item = new Item(Item.NewID, timeOut);
            AssetProperties prop = new AssetProperties();
            prop.textureIsReadable = readableTexture;
            RequestBase.SetupRequest(item, url, parameter, HttpVerbs.GET, ResponseTypes.Texture2D, prop);
            Session.AddItem(session, item);
            return item;
        }

        /// <summary>
        /// The clip is downloaded in full through UnityWebRequest; audioType tells Unity how to
        /// decode it.
        /// </summary>
        public static Item RequestAudio(
            Session session,
            string url,
            Parameter parameter = null,
            AudioType audioType = AudioType.MPEG,
            float timeOut = 60f
            )
        {
            Item item = new Item(Item.NewID, timeOut);
            AssetProperties prop = new AssetProperties();
            prop.audioType = audioType;
            RequestBase.SetupRequest(item, url, parameter, HttpVerbs.GET, ResponseTypes.Audio, prop);
            Session.AddItem(session, item);
            return item;
        }

        /// <summary>
        /// Unlike RequestAudio, this goes through the legacy WWW class via NetkoWWW, and
        /// Receive_AudioStream asks it for a streaming clip.
        /// </summary>
        public static Item RequestAudioStream(
            Session session,
            string url,
            Parameter parameter = null,
            AudioType audioType = AudioType.MPEG,
            float timeOut = 60f
            )
        {
            Item item = new Item(Item.NewID, timeOut);
            AssetProperties prop = new AssetProperties();
            prop.audioType = audioType;
            RequestBase.SetupRequest(item, url, parameter, HttpVerbs.GET, ResponseTypes.AudioStream, prop);
            Session.AddItem(session, item);
            return item;
        }

        public static Item RequestAssetBundle(
            Session session,
            string url,
            Parameter parameter = null,
            float timeOut = 60f
            )
        {
            Item item = new Item(Item.NewID, timeOut);
            RequestBase.SetupRequest(item, url, parameter, HttpVerbs.GET, ResponseTypes.AssetBundle, default(AssetProperties));
            Session.AddItem(session, item);
            return item;
        }

        public static Item RequestBytes(
            Session session,
            string url,
            Parameter parameter = null,
            HttpVerbs httpVerb = HttpVerbs.GET,
            float timeOut = 60f
            )
        {
            Item item = new Item(Item.NewID, timeOut);
            RequestBase.SetupRequest(item, url, parameter, httpVerb, ResponseTypes.Bytes, default(AssetProperties));
            Session.AddItem(session, item);
            return item;
        }

        /// <summary>
        /// Sends HEAD with no parameters and reads only the Content-Length header, so no body is
        /// downloaded.
        /// </summary>
        public static Item RequestContentLength(
            Session session,
            string url,
            float timeOut = 60f
            )
        {
            Item item = new Item(Item.NewID, timeOut);
            RequestBase.SetupRequest(item, url, null, HttpVerbs.HEAD, ResponseTypes.ContentLength, default(AssetProperties));
            Session.AddItem(session, item);
            return item;
        }

        /// <summary>
        /// Searches sessions in list order and flags only the first item with this ID; an unknown
        /// ID does nothing.
        /// </summary>
        public static void TerminateItem(uint itemID)
        {
            for (int i = 0; i < CurrentSessions.Count; i++)
            {
                Item item = CurrentSessions[i].downloads
                    .FindFirst(c => c.id.Equals(itemID));
                
                if (item == null)
                    continue;

                TerminateItem(item);
                return;
            }
        }

        /// <summary>
        /// Looks only inside the given session.
        /// </summary>
        public static void TerminateItem(uint itemID, Session session)
        {
            Item item = session.downloads
                .FindFirst(c => c.id.Equals(itemID));

            if (item == null)
                return;

            TerminateItem(item);
        }

        /// <summary>
        /// Only sets the flag; OnTerminated, disposal and the slot release happen in the next
        /// Update.
        /// </summary>
        public static void TerminateItem(Item item)
        {
            item.ToggleTerminate(true);
        }

        #endregion

        #region Internal API

        /// <summary>
        /// All state sits in static fields, so this one component serves every session. For each
        /// item, in order: a flagged item is removed; an in-flight one is ticked or finalized;
        /// otherwise it is sent if a slot is free.
        /// </summary>
        private void Update()
        {            
            // One frame's elapsed seconds, subtracted below from each in-flight item's time-out.
            float delta = Time.deltaTime;
            // Both loops run backwards so RemoveAt on sessions and items doesn't skip the next
            // entry.
            for (int i = CurrentSessions.Count - 1; i >= 0; i--)
            {
                var session = CurrentSessions[i];
                for (int j = session.downloads.Count - 1; j >= 0; j--)
                {
                    var item = session.downloads[j];
                    // Flags come from a caller or from FinalizeRequest once a request is over, so
                    // finished items also leave through this branch.
                    if (item.shouldTerminate)
                    {
                        // Only an item whose request was sent holds a slot to give back.
                        if (item.isProcessing)
                            CurRequestCount--;
                        // Raises OnTerminated before the request is disposed.
                        TerminateItem_Internal(item);
                        session.downloads.RemoveAt(j);
                        // A session can become empty only here, so this is the only place
                        // auto-termination is triggered.
                        if (session.downloads.Count == 0
                            && session.autoTerminate)
                        {
                            session.ToggleTerminate(true);
                        }
                        continue;
                    }

                    // The time-out runs only while in flight, so time spent waiting for a slot
                    // doesn't count. With timeOut 60 and frames of 0.02 s it reaches 0 after 3000
                    // frames.
                    if (item.isProcessing)
                    {
                        item.timeOut -= delta;
                        if (item.isDone
                            || item.isTimedOut
                            )
                        {
                            // FinalizeRequest flags the item unless it is retried, so its removal
                            // and slot release come one frame later.
                            item.FinalizeRequest();
                        }
                        else
                        {
                            // OnProcessing fires every frame the request is still running, with
                            // the current progress.
                            item.InvokeOnProcessing();
                        }
                        continue;
                    }

                    // Items are visited from the end of the session, so when slots are scarce the
                    // most recently added item is sent first.
                    if (CanRequest)
                    {
                        CurRequestCount++;
                        item.SendRequest();
                    }
                }

                // Checked after the item loop, so a session flagged by the removal of its last
                // item goes in the same frame.
                if (session.shouldTerminate)
                {
                    TerminateSession_Internal(session);
                    CurrentSessions.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Every Receive_ method runs through responseRoutine only when FinalizeRequest judges the
        /// request successful, and fills the one ResponseData field matching its type.
        /// </summary>
        private void Receive_Text(RequestBase request)
        {
            var duh = request.webRequest.downloadHandler;
            request.responseData.textData = duh.text;
        }

        private void Receive_Json(RequestBase request)
        {
            var duh = request.webRequest.downloadHandler;
            // JSON.Parse comes from SimpleJSON; the parsed node is stored as returned.
            request.responseData.jsonData = JSON.Parse(duh.text);
        }

        /// <summary>
        /// If the download handler yields no texture, the raw bytes are decoded with LoadImage into
        /// a 1x1 texture that LoadImage resizes, and true makes it non-readable afterwards. Empty
        /// or null data leaves textureData null.
        /// </summary>
        private void Receive_Texture2D(RequestBase request)
        {
            Texture2D tex = DownloadHandlerTexture.GetContent(request.webRequest);
            if (tex == null)
            {
                // try our best to get the texture
                var duh = request.webRequest.downloadHandler;
                var data = duh.data;
                if (data != null && data.Length > 0)
                {
                    tex = new Texture2D(1, 1);
                    tex.LoadImage(data, true);
                }
            }
            request.responseData.textureData = tex;
        }

        private void Receive_Audio(RequestBase request)
        {
            var clip = DownloadHandlerAudioClip.GetContent(request.webRequest);
            request.responseData.audioData = clip;
        }

        private void Receive_AudioStream(RequestBase request)
        {
            // Reads the WWW inside NetkoWWW instead of a UnityWebRequest; the arguments ask for a
            // non-3D, streaming clip of the stored audio type.
            var clip = request.wwwRequest.www.GetAudioClip(false, true, request.assetProperties.audioType);
            request.responseData.audioData = clip;
        }

        private void Receive_AssetBundle(RequestBase request)
        {
            request.responseData.assetBundle = DownloadHandlerAssetBundle.GetContent(request.webRequest);
        }

        private void Receive_Bytes(RequestBase request)
        {
            var duh = request.webRequest.downloadHandler;
            request.responseData.byteData = duh.data;
        }

        private void Receive_ContentLength(RequestBase request)
        {
            var length = request.webRequest.GetResponseHeader("Content-Length");
            long bytes = 0;
            // TryParse leaves bytes at 0 when the header is missing or not an integer, so 0 stands
            // for unknown as well as empty.
            Int64.TryParse(length, out bytes);
            request.responseData.contentLength = bytes;
        }

        private void TerminateSession_Internal(Session session)
        {
            // Only raises the event; Update removes the session from the list right after.
            session.InvokeOnTerminated();
        }

        private void TerminateItem_Internal(Item item)
        {
            // The event comes first so handlers run before Dispose releases the request.
            item.InvokeOnTerminated();
            item.Dispose();
        }

        static void LogMessage(object message)
        {
            if (!OutputDebug)
                return;
            
            Debug.Log("Netko - " + message);
        }

        static void LogWarning(object message)
        {
            if (!OutputDebug)
                return;
            
            Debug.LogWarning("Netko - " + message);
        }

        static void LogError(object message)
        {
            if (!OutputDebug)
                return;

            Debug.LogError("Netko - " + message);
        }

        public static void RemoveNetworkCache()
        {
        }

        #endregion

        #region Session

        /// <summary>
        /// A group of items processed together by Update; downloads keeps them in the order they
        /// were added.
        /// </summary>
        public class Session
        {
            #region Members

            public uint id;
            public List<Item> downloads;
            public bool shouldTerminate;
            public bool autoTerminate;

            /// <summary>
            /// Counter behind NewID, shared by all sessions.
            /// </summary>
            private static uint curSessionID = 0;

            #endregion

            #region Constructor / Destructor

            public Session(uint sessionID)
            {
                id = sessionID;
                downloads = new List<Item>();
                shouldTerminate = false;
                autoTerminate = true;
            }

            #endregion

            #region Properties

            /// <summary>
            /// Post-increment: the first call returns 0, the next 1. Sessions and items use
            /// separate counters, so a session ID can equal an item ID.
            /// </summary>
            public static uint NewID
            {
                get
                {
                    return curSessionID++;
                }
            }

            #endregion

            #region Events

            public event Action OnTerminated;

            #endregion

            #region Public API

            public void ToggleTerminate(bool terminate)
            {
                shouldTerminate = terminate;
            }

            public void InvokeOnTerminated()
            {
                if (OnTerminated != null)
                {
                    OnTerminated();
                }
            }

            #endregion

            #region Static

            /// <summary>
            /// A null session is replaced by a new auto-terminating one from CreateSession; the
            /// caller gets no handle to it, only the item.
            /// </summary>
            public static void AddItem(Session session, Item item)
            {
                if (session == null)
                {
                    session = CreateSession();
                }
                session.downloads.Add(item);
            }

            #endregion
        }

        #endregion

        #region Session.Item

        /// <summary>
        /// One request with its callbacks, time-out and terminate flag. A retry swaps in a new
        /// request object while the Item, its ID and its event subscribers stay the same.
        /// </summary>
        public class Item
        {
            #region Members

            public uint id;
            public RequestBase request;
            /// <summary>
            /// Seconds left, counted down by Update only while the request is in flight; 0 or less
            /// counts as timed out.
            /// </summary>
            public float timeOut;
            public bool shouldTerminate;
            /// <summary>
            /// Set by Retry and read once by FinalizeRequest.
            /// </summary>
            bool retry;

            private static uint curItemID = 0;

            public Item(uint itemID, float timeO)
            {
                id = itemID;
                shouldTerminate = false;
                retry = false;
                timeOut = timeO;
            }

            #endregion

            #region Properties

            public static uint NewID
            {
                get
                {
                    return curItemID++;
                }
            }

            public bool isTimedOut
            {
                get
                {
                    return (timeOut <= 0);
                }
            }

            /// <summary>
            /// Comes from the current request; a rebuilt request after a retry starts false, so the
            /// item waits for a slot again.
            /// </summary>
            public bool isProcessing
            {
                get
                {
                    return request.isProcessing;
                }
            }

            /// <summary>
            /// Tests webRequest for null to choose the backend; on the NetkoWWW path www exists
            /// only after sending, which holds by the time Update asks.
            /// </summary>
            public bool isDone
            {
                get
                {
                    return request.webRequest != null ? request.webRequest.isDone : request.wwwRequest.www.isDone;
                }
            }

            /// <summary>
            /// For UnityWebRequest, isError means failure; for WWW, any non-empty error string
            /// does.
            /// </summary>
            public bool isSuccess
            {
                get
                {
                    return request.webRequest != null ? !request.webRequest.isError : String.IsNullOrEmpty(request.wwwRequest.www.error);
                }
            }

            public float downloadProgress
            {
                get
                {
                    return
                        request.webRequest != null ? request.webRequest.downloadProgress : request.wwwRequest.www.progress;
                }
            }

            #endregion

            #region Events

            public event Action OnRequested;
            public event Action<float> OnProcessing;
            public event Action<ResponseData> OnFinished;
            public event Action OnTerminated;

            #endregion

            #region Public API

            public void ToggleTerminate(bool terminate)
            {
                shouldTerminate = terminate;
            }

            /// <summary>
            /// Writes into the current request's ResponseData; a retry builds a new request, so the
            /// retried response starts with extra unset.
            /// </summary>
            public void SetExtra(object obj)
            {
                request.responseData.extra = obj;
            }

            /// <summary>
            /// OnRequested fires before the request goes out.
            /// </summary>
            public void SendRequest()
            {
                InvokeOnRequested();
                request.SendRequest();
            }
            
            /// <summary>
            /// Decides the outcome in order: timed out, then success, then failure, so a time-out
            /// wins even if the download completed in the same frame.
            /// </summary>
            public void FinalizeRequest()
            {
                var responseData = request.responseData;
                if (isTimedOut)
                {
                    responseData.isSuccess = false;
                    responseData.errorMessage = "The request has timed out.";
                    LogError("FinalizeRequest error: " + responseData.errorMessage + "\nat url: " + request.url);
                }
                else if (request.responseData.isSuccess = isSuccess)
                {
                    // The else-if above both stores isSuccess into responseData and tests it, so
                    // the handler and OnFinished see the same value.
                    request.responseRoutine(request);
                }
                else
                {
                    if (request.webRequest != null)
                        request.responseData.errorMessage = request.webRequest.error;
                    else
                        request.responseData.errorMessage = request.wwwRequest.www.error;
                    string url = request.url;
                    int clamp = Mathf.Clamp(url.FirstIndexOf(':'), 0, 10);
                    LogError("FinalizeRequest error: " + responseData.errorMessage + "\nat url: " + url + "\nwith protocol: " + url.Substring(0, clamp));
                }
                // OnFinished fires for every outcome, time-out included, before the item is
                // rebuilt or flagged.
                InvokeOnFinished();
                // The flag is read after OnFinished, so a Retry call made inside a finished
                // handler takes effect here.
                if (retry)
                {
                    RetryInternal();
                    return;
                }
                ToggleTerminate(true);
            }

            /// <summary>
            /// Only sets a flag; it takes effect at the next FinalizeRequest.
            /// </summary>
            public void Retry()
            {
                retry = true;
            }

            /// <summary>
            /// Rebuilds the request from the old one's settings and leaves the time-out as it was,
            /// so a retry after a time-out finishes on the next frame unless the caller resets
            /// timeOut. The item is not terminated, so it stays in its session and waits for a slot
            /// again; the old request is disposed and gives its slot back.
            /// </summary>
            private void RetryInternal()
            {
                // Cleared first, so the rebuilt request is not retried again unless Retry is
                // called again.
                retry = false;
                CurRequestCount--;
                request.Dispose();
                // The url as it was first given, before escaping and without the query string.
                RequestBase.SetupRequest(this,
                                         request.requestUrl,
                                         request.requestParams,
                                         request.httpVerb,
                                         request.responseType,
                                         request.assetProperties);
            }

            public void InvokeOnRequested()
            {
                if (OnRequested != null)
                {
                    OnRequested();
                }
            }

            public void InvokeOnProcessing()
            {
                if (OnProcessing != null)
                {
                    OnProcessing(downloadProgress);
                }
            }

            public void InvokeOnFinished()
            {
                if (OnFinished != null)
                {
                    OnFinished(request.responseData);
                }
            }

            public void InvokeOnTerminated()
            {
                if (OnTerminated != null)
                {
                    OnTerminated();
                }
            }

            /// <summary>
            /// Releases the current request; Update calls this only when the item is removed.
            /// </summary>
            public void Dispose()
            {
                request.Dispose();
            }

            #endregion
        }

        #endregion

        #region Session.Item.Request

        /// <summary>
        /// Holds one built request, a UnityWebRequest or a NetkoWWW, with its response handler and
        /// the inputs needed to rebuild it for a retry.
        /// </summary>
        public class RequestBase
        {
            #region Members

            public Item owner;
            public UnityWebRequest webRequest;
            /// <summary>
            /// GetRequest sets this only for AudioStream and sets webRequest in its other cases;
            /// the properties pick the backend by testing webRequest for null.
            /// </summary>
            public NetkoWWW wwwRequest;
            public Parameter requestParams;
            public string requestUrl;
            public ResponseData responseData;
            public AssetProperties assetProperties;
            public HttpVerbs httpVerb;
            public ResponseTypes responseType;
            public Action<RequestBase> responseRoutine;
            /// <summary>
            /// Set by SendRequest and never cleared; a retry replaces the whole request object
            /// instead.
            /// </summary>
            public bool isProcessing;

            #endregion

            #region Constructor / Destructor

            public RequestBase(Item item)
            {
                owner = item;
                responseData = new ResponseData(owner);
                assetProperties = new AssetProperties();
                isProcessing = false;
            }

            #endregion

            #region Properties

            /// <summary>
            /// The url as sent, after escaping and with any query string, read from the backend
            /// object; used in error logs.
            /// </summary>
            public string url
            {
                get
                {
                    return webRequest != null ? webRequest.url : wwwRequest.www.url;
                }
            }

            #endregion

            #region Public API

            /// <summary>
            /// Marks the request in flight before sending, so from the next frame Update counts its
            /// time-out.
            /// </summary>
            public void SendRequest()
            {
                isProcessing = true;
                if (webRequest != null)
                    webRequest.Send();
                else
                    wwwRequest.Send();
            }

            /// <summary>
            /// On the NetkoWWW path www is null until Send, so it is checked before disposing.
            /// </summary>
            public void Dispose()
            {
                if (webRequest != null)
                    webRequest.Dispose();
                else if (wwwRequest.www != null)
                    wwwRequest.www.Dispose();
            }

            #endregion

            #region Static

            /// <summary>
            /// Picks the subclass by verb. The parameter is cast with as, so a PostParameter given
            /// to a GET, or a GetParameter given to a POST, becomes null and is ignored.
            /// </summary>
            public static RequestBase SetupRequest(
                Item item,
                string url, 
                Parameter parameter,
                HttpVerbs verb,
                ResponseTypes response,
                AssetProperties prop
                )
            {
                RequestBase request = null;
                switch (verb)
                {
                case HttpVerbs.GET:
                    request = new GetRequest(item, url, parameter as GetParameter, response, prop);
                    break;
                case HttpVerbs.POST:
                    request = new PostRequest(item, url, parameter as PostParameter, response);
                    break;
                case HttpVerbs.HEAD:
                    request = new HeadRequest(item, url, response);
                    break;
                default:
                    break;
                }
                item.request = request;
                // The original url and Parameter are kept, not the escaped url or the cast result,
                // so a retry can pass them back in.
                request.requestUrl = url;
                request.requestParams = parameter;
                return request;
            }

            #endregion
        }
        
        #endregion

        /// <summary>
        /// Builds the query by appending the GetParameter's string to the escaped url, for example
        /// "?a=1&amp;b=2"; a null parameter converts to null and appends nothing.
        /// </summary>
        class GetRequest : RequestBase
        {
            public GetRequest(Item item, string url, GetParameter parameters, ResponseTypes respType, AssetProperties property) : base(item)
            {
                this.httpVerb = HttpVerbs.GET;
                this.responseType = respType;
                url = url.EscapeForURL();
                url += (string)parameters;

                // Covers every response type except ContentLength; AudioStream is the only case
                // that uses NetkoWWW.
                switch (this.responseType)
                {
                case ResponseTypes.Text:
                    webRequest = UnityWebRequest.Get(url);
                    responseRoutine = m_Instance.Receive_Text;
                    break;
                case ResponseTypes.JSON:
                    webRequest = UnityWebRequest.Get(url);
                    responseRoutine = m_Instance.Receive_Json;
                    break;
                case ResponseTypes.Texture2D:
                    webRequest = UnityWebRequest.GetTexture(url, property.textureIsReadable);
                    responseRoutine = m_Instance.Receive_Texture2D;
                    break;
                case ResponseTypes.Audio:
                    webRequest = UnityWebRequest.GetAudioClip(url, property.audioType);
                    responseRoutine = m_Instance.Receive_Audio;
                    break;
                case ResponseTypes.AudioStream:
                    wwwRequest = new NetkoWWW(url, property.audioType);
                    responseRoutine = m_Instance.Receive_AudioStream;
                    break;
                case ResponseTypes.AssetBundle:
                    webRequest = UnityWebRequest.GetAssetBundle(url);
                    responseRoutine = m_Instance.Receive_AssetBundle;
                    break;
                case ResponseTypes.Bytes:
                    webRequest = UnityWebRequest.Get(url);
                    responseRoutine = m_Instance.Receive_Bytes;
                    break;
                }
            }
        }

        /// <summary>
        /// Always sends a form body; without parameters an empty PostParameter supplies one. Only
        /// Text, JSON and Bytes get a handler.
        /// </summary>
        class PostRequest : RequestBase
        {
            public PostRequest(Item item, string url, PostParameter parameters, ResponseTypes responseType) : base(item)
            {
                this.httpVerb = HttpVerbs.POST;
                this.responseType = responseType;
                url = url.EscapeForURL();
                if (parameters == null)
                    parameters = PostParameter.Create();

                switch (this.responseType)
                {
                case ResponseTypes.Text:
                    webRequest = UnityWebRequest.Post(url, parameters.Form);
                    responseRoutine = m_Instance.Receive_Text;
                    break;
                case ResponseTypes.JSON:
                    webRequest = UnityWebRequest.Post(url, parameters.Form);
                    responseRoutine = m_Instance.Receive_Json;
                    break;
                case ResponseTypes.Bytes:
                    webRequest = UnityWebRequest.Post(url, parameters.Form);
                    responseRoutine = m_Instance.Receive_Bytes;
                    break;
                default:
                    break;
                }
            }
        }

        /// <summary>
        /// ContentLength is the only response type that gets a handler here.
        /// </summary>
        class HeadRequest : RequestBase
        {
            public HeadRequest(Item item, string url, ResponseTypes responseType) : base(item)
            {
                this.httpVerb = HttpVerbs.HEAD;
                this.responseType = responseType;
                url = url.EscapeForURL();

                switch (this.responseType)
                {
                case ResponseTypes.ContentLength:
                    webRequest = UnityWebRequest.Head(url);
                    responseRoutine = m_Instance.Receive_ContentLength;
                    break;
                default:
                    break;
                }
            }
        }

        #region Enums

        public enum HttpVerbs
        {
            GET,
            POST,
            HEAD,
        }

        public enum ResponseTypes
        {
            Text,
            JSON,
            Texture2D,
            Audio,
            AudioStream,
            AssetBundle,
            Bytes,
            ContentLength,
        }

        /// <summary>
        /// textureIsReadable is read only for Texture2D, and audioType only for Audio and
        /// AudioStream; the default struct gives false and AudioType's default value.
        /// </summary>
        public struct AssetProperties
        {
            public bool textureIsReadable;
            public AudioType audioType;
        }

        #endregion

        #region Response Data

        /// <summary>
        /// One per request; only the field matching the response type is filled, and the rest keep
        /// their defaults. item points back to the owning Item.
        /// </summary>
        public class ResponseData
        {
            #region Members

            public bool isSuccess;
            public string errorMessage;
            public string textData;
            public JSONNode jsonData;
            public Texture2D textureData;
            public AudioClip audioData;
            public AssetBundle assetBundle;
            public byte[] byteData;
            public long contentLength;
            public Item item;
            public object extra;

            #endregion

            #region Constructor / Destructor

            public ResponseData(Item owner)
            {
                item = owner;
            }

            #endregion
        }

        #endregion

        #region Get / Post Parameter Objects

        public abstract class Parameter
        {
            public abstract void Add(string key, string value);
            public abstract void Add(string key, int value);
            public abstract void Add(string key, string fileName, byte[] value);
        }

        public class GetParameter : Parameter
        {
            private string szParameters = "?";

            #region Public API

            public override void Add(string key, string value)
            {
                // A length above 1 means a pair already follows the leading '?'.
                if (szParameters.Length > 1)
                    szParameters += "&";
                
                szParameters += key + '=' + WWW.EscapeURL(value);
            }

            public override void Add(string key, int value)
            {
                if (szParameters.Length > 1)
                    szParameters += "&";
                
                szParameters += key + '=' + WWW.EscapeURL(value.ToString());
            }

            public override void Add(string key, string fileName, byte[] value)
            {
                // File data has no place in a query string, so this overload always throws.
                throw new NotSupportedException();
            }

            #endregion

            #region Operators

            public static implicit operator string(GetParameter param)
            {
                // A null parameter converts to null, which string concatenation treats as empty.
                if (param == null)
                    return null;
                
                return param.szParameters;
            }

            #endregion

            #region Static

            public static GetParameter Create()
            {
                return new GetParameter();
            }

            #endregion        
        }

        /// <summary>
        /// Wraps a WWWForm that PostRequest sends as the request body.
        /// </summary>
        public class PostParameter : Parameter
        {
            #region Members
            
            private WWWForm cForm;

            #endregion

            #region Constructor/Destructor

            public PostParameter()
            {
                cForm = new WWWForm();
            }
            
            #endregion

            #region Properties

            public WWWForm Form
            {
                get
                {
                    return cForm;
                }
            }

            #endregion

            #region Public Members

            public override void Add(string key, string value)
            {
                // Text fields are encoded as UTF-8.
                cForm.AddField(key, value, System.Text.Encoding.UTF8);
            }

            public override void Add(string key, int value)
            {
                cForm.AddField(key, value);
            }

            public override void Add(string key, string fileName, byte[] value)
            {
                // WWWForm.AddBinaryData takes the data before the file name, the reverse of this
                // method's parameter order.
                cForm.AddBinaryData(key, value, fileName);
            }


            #endregion

            #region Static

            public static PostParameter Create()
            {
                return new PostParameter();
            }

            #endregion

        }

        #endregion
    }
}
