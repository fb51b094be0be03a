/*
 * Runs HTTP requests one at a time through a lazily created singleton that persists across scenes.
 * Post and Get wrap each call in an HttpQueue, enqueue it and call doRequest, which starts a
 * download coroutine only when nothing is loading. _download builds the request, polls it every
 * frame against a 40-second timeout, maps errors to HttpStatus, and stores any returned cookie for
 * GetHeader to send later. It then invokes the callback and calls doRequest again for the next
 * item. Once the queue is empty, the manager destroys its GameObject and clears the instance, so
 * the next call creates a new one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Http helper
/// </summary>
public class HttpManager : MonoBehaviour {

	/// <summary>
	/// In milliseconds, compared against loadTime, which is also kept in milliseconds.
	/// </summary>
	public const int HttpTimeout = 40000;
	private static string cookieInfo = string.Empty;

	public const string TAG = "HttpManager";
	
	#region Singleton;
	private static HttpManager m_instance;
	public static HttpManager Instance
	{
		get {
			// AddComponent runs Awake, which already calls _init; because of the m_isInit guard,
			// the call here has no further effect.
			if( !m_instance ) { // 처음 Instance 를 클래스에서 얻어오려는 찰나에 없으면 추가해준다.
				m_instance =  new GameObject(TAG).AddComponent<HttpManager>();
				DontDestroyOnLoad( m_instance);
				m_instance._init();
			}
			return m_instance;
		}
	}
	#endregion 
	
	public delegate void CallbackByte ( HttpStatus status, byte[] data );
	public delegate void CallbackString ( HttpStatus status, string data );
	
	public enum Method {
		Get,
		Post
	}

	/// <summary>
	/// Unknown and Timeout are local markers, not codes a server sends.
	/// </summary>
	public enum HttpStatus {
		Ok                      = 200,
		BadRequest              = 400,
		Forbidden               = 403,
		NotFound                = 404,
		ServerException         = 500,
        Unknown                 = 9999,
        Timeout                 = 10000,
	}        
	
	/// <summary>
	/// One pending request: its target, method, payload (raw bytes or string fields) and the
	/// callback to invoke.
	/// </summary>
	private class HttpQueue 
	{
		private string m_url;
		private Method m_method;
		private CallbackByte m_callBackByte;
		private CallbackString m_callBackString;
		private Dictionary<string, string> m_param;
		private Dictionary<string, byte[]> m_paramBytes;
		private byte[] m_bytes;
		/// <summary>
		/// Set in milliseconds when the download begins; createTime records when the request was
		/// queued.
		/// </summary>
		public long loadTime;
		public System.DateTime createTime;
		
		public string url {
			get {return m_url;}
		}
		
		public Method Method {
			get {return m_method;}
		}
		
		public CallbackByte callBackByte {
			get {return m_callBackByte;}
		}
		
		public CallbackString callBackString {
			get {return m_callBackString;}
		}

		public Dictionary<string, string> param {
			get {return m_param;}
		}
		
		public Dictionary<string, byte[]> paramBytes {
			get {return m_paramBytes;}
		}
		
		public byte[] bytes {
			get {return m_bytes;}
		}
		
		public HttpQueue(string url, byte[] param, Method method, CallbackByte callback)
		{
			this.m_url = url;
			m_bytes = param;
			this.m_method = method;
			this.m_callBackByte = callback;
			this.createTime = System.DateTime.Now;
			this.loadTime = 0;
		}
		
		public HttpQueue(string url, Dictionary<string, string> param, Method method, CallbackByte callback)
		{
			this.m_url = url;
			this.m_param = param;
			this.m_method = method;
			this.m_callBackByte = callback;
			this.createTime = System.DateTime.Now;
			this.loadTime = 0;
		}
	}


	public static void Post(string url, byte[] data, CallbackByte callback)
	{
		
		Instance.Enqueue(
			new HttpQueue(url, data, Method.Post, callback)
		);
		
		Instance.doRequest();
	}
	
	
	public static void Post(string url, Dictionary<string, string> param, CallbackByte callback)
	{
		Instance.Enqueue(
			new HttpQueue(url, param, Method.Post, callback)
			);
		
		Instance.doRequest();
	}
	
	
	public static void Get(string url, Dictionary<string, string> param, CallbackByte callback)
	{
		Instance.Enqueue(new HttpQueue( url, param, Method.Get, callback));
		Instance.doRequest();
	}

	// http header에 붙일 정보..
	protected virtual Dictionary<string, string> GetHeader() {

		Dictionary<string, string> headers = new Dictionary<string, string>();
        if (PlayerPrefsManager.isValidCookieInfo())
        {
			headers.Add( "COOKIE", PlayerPrefsManager.GetCookieInfo());
		}
		headers.Add( "Content-Type", "application/json");
		return headers;
	}
	
	#region Queue Management
	private Queue<HttpQueue> m_downloadQueue;
	
	private void Enqueue(HttpQueue httpQueue)
	{
        
		m_downloadQueue.Enqueue(httpQueue);
	}
	
	private HttpQueue m_currentQueue;
	private bool m_isLoading;
	private bool isLoading
	{
		get{	return m_isLoading;}
		set{	m_isLoading = value;}
	}

	
	/// <summary>
	/// Requests run strictly in order. A call made while one is loading only leaves the new item
	/// queued, and it is picked up when the running download calls back here.
	/// </summary>
	private void doRequest ()
	{
		lock (this) 
		{
			if(!isLoading)
			{
				if(m_downloadQueue.Count > 0)
				{
					m_currentQueue = m_downloadQueue.Dequeue();
					StartCoroutine(_download(m_currentQueue));
				}
				else
				{
					// Idle with nothing queued, the manager removes itself.
					Destroy(this.gameObject);
					m_instance = null ;
				}
			}
		}
	}
	#endregion
	
	private IEnumerator _download(HttpQueue queue) {

        // DateTime ticks are 100 ns each, so dividing by 10000 gives milliseconds.
        queue.loadTime = System.DateTime.Now.Ticks / 10000;
        
		var url = queue.url;
		isLoading = true;
        HttpStatus status = HttpStatus.Ok;
		WWW www;
		
		// Raw bytes take priority over form fields; the form data is sent only when no raw bytes
		// are set.
		if(queue.Method == Method.Get && queue.param != null)
		{
			var query = new System.Text.StringBuilder();
			foreach(KeyValuePair<string, string> item in queue.param)
			{
				query.Append(query.Length == 0 ? (url.Contains("?") ? "&" : "?") : "&");
				query.Append(WWW.EscapeURL(item.Key)).Append('=').Append(WWW.EscapeURL(item.Value));
			}
			url += query.ToString();
			www = new WWW(url, null, GetHeader());
		}
		else if(queue.param != null || queue.paramBytes != null || queue.bytes != null)			// 파라미터 타입 인자가 있다면..
		{
			var wwwForm = new WWWForm();
			
			if(queue.paramBytes != null)
            {
				foreach(KeyValuePair<string, byte[]> item in queue.paramBytes)
                {
					wwwForm.AddBinaryData(item.Key, item.Value);
				}
			}
			if(queue.param != null)
            {
				foreach(KeyValuePair<string, string> item in queue.param)
                {
					wwwForm.AddField(item.Key, item.Value);
				}
			}
			if(queue.bytes != null) {
				// An empty byte array sends a plain request to url, with no payload and no
				// headers.
				www = queue.bytes.Length > 0 ? new WWW ( url, queue.bytes, GetHeader()) : new WWW ( url);
			}else {
				Log.i( Log.Category.Http, "[HttpManager->_download_7] queue:"+ queue +
				      " wwwForm.data : "+ wwwForm.data +
				      " Header : "+ GetHeader());
				var formHeaders = GetHeader();
				foreach(KeyValuePair<string, string> item in wwwForm.headers)
				{
					formHeaders[item.Key] = item.Value;
				}
				www = new WWW(url, wwwForm.data, formHeaders);
			}
			wwwForm = null;
		}else {
			// With no payload at all, the request carries only the headers.
			www = new WWW(url, null, GetHeader());
		}

        bool timedout = false;
        // Checked once per frame; after 40000 ms the request is disposed and the loop ends.
        while (!timedout && !www.isDone)
        {
            long cur = System.DateTime.Now.Ticks / 10000;
            if (cur - queue.loadTime > HttpManager.HttpTimeout) // 40초
            {
                www.Dispose();
                timedout = true;
            }
            yield return null;
        }

        bool error = false;
        if (timedout || www.error != null) //에러가 있다면
        {
            error = true;
            // A timeout yields the text "Unknown", which contains none of the code digits, so it
            // falls through to Timeout. Other errors are matched by searching their text for 404,
            // 400, 403 and 500, in that order.
            string errors = (!timedout? www.error.ToString(): HttpStatus.Unknown.ToString());
            if (errors.Contains(((int)HttpStatus.NotFound).ToString()))
                status = HttpStatus.NotFound;
            else if (errors.Contains(((int)HttpStatus.BadRequest).ToString()))
                status = HttpStatus.BadRequest;
            else if (errors.Contains(((int)HttpStatus.Forbidden).ToString()))
                status = HttpStatus.Forbidden;
            else if (errors.Contains(((int)HttpStatus.ServerException).ToString()))
                status = HttpStatus.ServerException;
            else if (timedout)
                status = HttpStatus.Timeout;
            else
                status = HttpStatus.Unknown;
        }
        else if(www.responseHeaders.ContainsKey("SET-COOKIE")) //쿠키를 설정해야하는 경우
        {
            PlayerPrefsManager.SetCookieInfo(www.responseHeaders["SET-COOKIE"]);
        }
       
		
		object result = null;
		// The byte callback gets the body even on a server error and null only on a timeout; the
		// string callback gets null on any error.
		if (queue.callBackByte != null) {
			if(!timedout) {
				result = www.bytes;
			}
			queue.callBackByte(status, (byte[])result);
		} else if (queue.callBackString != null) {
			if(!error) {
				result = www.text;
			}
			queue.callBackString (status, (string)result);
		}		
		www.Dispose();
		
		// Clearing the flag before doRequest lets the next queued request start.
		isLoading = false;
		doRequest();
		yield break;
	}

	#region Singleton 구현
	private bool m_isInit;
	
	/// <summary>
	/// Creates the queue only once, even though both Awake and Instance call this.
	/// </summary>
	private void _init()
	{
		if (!m_isInit) {
			m_isInit = true;
			m_downloadQueue = new Queue<HttpQueue>();
		}
	}

	void Awake()
	{
		_init();
	}
	#endregion

	public static void log( string prefix, string type, string log) {
	}
}
