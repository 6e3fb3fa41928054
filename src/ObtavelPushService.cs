/*
 * Bridges the game to an Android push-news plugin through static Java calls that each build the
 * application context from Unity's current activity and log any exception instead of throwing. On
 * first use of the class, the static constructor registers the device through PSInit. PSInit then
 * runs PSStart, which pulls the current news record into the static ps* fields, starts an image
 * download, and either flags or opens the news scene. Listeners on OnDataUpdated receive the
 * sprite, title and description when the record is read and again when the image arrives.
 * Scheduled local notifications and click reporting go through the same bridge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Debug=UnityEngine.Debug;
using FenveFen;
using UnityEngine;

public static class ObtavelPushService
{
	public delegate void NewsDataCallback (Sprite icon, string title, string description);
	/// <summary>
	/// Raised from Notify with the current sprite, title and description; the sprite is null until
	/// the first image finishes loading.
	/// </summary>
	public static event NewsDataCallback OnDataUpdated;

	/// <summary>
	/// Optional scene roots; when both stay null, a news request is only recorded in show_news
	/// instead of switching objects.
	/// </summary>
	public static GameObject PNMainScene;
	public static GameObject PNNewsScene;
	/// <summary>
	/// The PNNewsScene instance, created on the first show and reused afterwards by toggling its
	/// active state.
	/// </summary>
	static GameObject currentnews_scene;
	public static Sprite pssprite;
	/// <summary>
	/// Filled by PSStart from the plugin's six-entry array, in index order: isnews, title, image
	/// URL, description, flag, then an id that forms pstargeturl.
	/// </summary>
	public static string psisnews = "";
	public static string pstitle = "";
	public static string psimgurl = "";
	public static string psdescr = "";
	public static string psflag = "";
	public static string pstargeturl = "";
	static bool NewsOpened = false;
	public static float PushNewsScale = 1f;
	static bool show_news;

	/// <summary>
	/// Calling this empty method before the first scene load is enough to trigger the explicit
	/// static constructor, so plugin initialisation happens before any scene runs.
	/// </summary>
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
	public static void AwakeStatic ()
	{
	}

	static ObtavelPushService ()
	{
		var uid = Utils.GetUID ();
		// Arguments are positional, so the uid parameter receives an empty string and the value
		// from Utils.GetUID goes to client_id.
		PSInit ("icon_app","New Message!", "", "UA-00000000-0", uid);
	}
	public static bool AreNewsAvailable(){
		return show_news;
	}


	static bool SceneSystem(){
		return PNMainScene==null && PNNewsScene==null;
	}
	public static bool PSShowNews(bool setscene)
	{
		// A "-1" record leaves everything untouched and only returns the current show_news value.
		if (!psisnews.Equals("-1")) {
			// Without scene objects, a show request is only recorded for later polling through
			// AreNewsAvailable; a hide request does not clear it.
			if (SceneSystem ()) {
				if (setscene) {
					show_news = true;
					Debug.Log("ObtavelPushService: have to show news");
				}
			}else{
				// Showing hides the main scene and hiding restores it.
				PNMainScene.SetActive(!setscene);
				if (setscene)
				{
					if (currentnews_scene==null)
					{
						currentnews_scene=GameObject.Instantiate(PNNewsScene);
					}else
						currentnews_scene.SetActive(true);
					NewsOpen(setscene);
				} else {
					NewsOpen (setscene);
					if (currentnews_scene!=null)
						currentnews_scene.SetActive (false);
				}
			}
		}
		return show_news;
	}

	public static bool isNewsOpened()
	{
		return NewsOpened;
	}

	public static void NewsOpen(bool isopen)
	{
		NewsOpened=isopen;
	}

	public static void PSStart()
	{
		// If the plugin call fails, PSGetNews returns six empty strings, so the indexing below
		// stays in range and no image URL is set.
		string[] pn_push = PSGetNews ();

		psisnews=pn_push[0];
		pstitle=pn_push[1];
		psimgurl=pn_push[2];
		psdescr=pn_push[3];
		psflag=pn_push[4];
		Debug.Log ("ObtavelPushService:PSStart "+ConvertToString(pn_push));
		pstargeturl = "market://details?id=" + pn_push[5];
		if (psimgurl.Length > 0) {
			try {
				if (!(psimgurl.StartsWith ("http://") || psimgurl.StartsWith ("https://"))) {
					psimgurl = "http://" + psimgurl;
					CoroutineHandler.Start (PNLoadImg (psimgurl));
				}
			} catch (UnityException ue) {
				Debug.Log ("UnityException:" + ue);
			}
		}
		// With an empty URL this coroutine ends at once and no sprite is created.
		CoroutineHandler.Start (PNLoadImg (psimgurl));
		// News marked "1" is shown immediately and then reported back to the plugin through
		// PSSetIsNews.
		if (psisnews.Equals("1")) {
			PSShowNews (true);
			PSSetIsNews ();
		}
		// Listeners get the text now; the sprite follows in a second notification once the
		// download completes.
		Notify();
	}

	/// <summary>
	/// Returns the plugin's reply, or an empty string if the Java call fails; PSStart runs in
	/// either case.
	/// </summary>
	static string PSInit(string s_icon, string blank_title = "New Message!", string uid = "",
		string analytics_id = "UA-00000000-0", string client_id = ""){
		string ret_mes = "";
		try{
			AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject context = jo.Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaClass aj = new AndroidJavaClass("com.valnovik.pushservice.PSInit");
			ret_mes = aj.CallStatic<string> ("PSStart", context, s_icon, blank_title, uid, analytics_id, client_id);
		}catch(System.Exception e){
			Debug.LogError("PSInit exception:"+e.Message);
		}
		PSStart ();
	return ret_mes;
	}

	public static string[] PSGetNews(){
		// The fallback holds six empty strings, matching the six indices PSStart reads.
		string[] ret_mes = {"","","","","",""};
		try{
			AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject context = jo.Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaClass aj = new AndroidJavaClass("com.valnovik.pushservice.PSInit");
			ret_mes = aj.CallStatic<string[]> ("GetPSNews", context);
		}catch(System.Exception e){
			Debug.LogError("PSInit exception:"+e.Message);
		}
		return ret_mes;
	}

	/// <summary>
	/// Returns 0 when the plugin call fails.
	/// </summary>
	public static int PSTimeZone(){
		int time = 0;
		try{
			AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject context = jo.Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaClass aj = new AndroidJavaClass("com.valnovik.pushservice.PSInit");
			time = aj.CallStatic<int> ("gcmtimezone", context);
		}catch(System.Exception e){
			Debug.LogError("PSInit exception:"+e.Message);
		}
		return time;
	}

	public static string PSCurrentDateTime(){
		string currentdatetime = "";
		try{
			AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject context = jo.Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaClass aj = new AndroidJavaClass("com.valnovik.pushservice.PSInit");
			currentdatetime = aj.CallStatic<string> ("currentdatetime", context);
		}catch(System.Exception e){
			Debug.LogError("PSInit exception:"+e.Message);
		}
		return currentdatetime;
	}
	
	/// <summary>
	/// The context is built, but only the three arguments go to the plugin; a failure yields an
	/// empty string.
	/// </summary>
	public static string PSRandomString(int UIDlength, bool useSpecial, bool useUpper){
		string uid = "";
		try{
			AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject context = jo.Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaClass aj = new AndroidJavaClass("com.valnovik.pushservice.PSInit");
			uid = aj.CallStatic<string> ("RandomString", UIDlength, useSpecial, useUpper);
		}catch(System.Exception e){
			Debug.LogError("PSInit exception:"+e.Message);
		}
		return uid;
	}

	public static void PSShowNotif(long delay, string title, string text, bool sound = false, bool vibrate = true, 
		string small_icon_name = "", string big_icon_name = ""){
		try{
			AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject context = jo.Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaClass aj = new AndroidJavaClass("com.valnovik.pushservice.PSReceiver");
			// delay is given in seconds and sent as milliseconds (5 becomes 5000); sound and
			// vibrate are sent as 1 or 0.
			aj.CallStatic ("SetNotification", context, delay * 1000L, title, text, "", (sound == true) ? 1 : 0, (vibrate == true) ? 1 : 0, 0, small_icon_name, big_icon_name, 11167436);
		}catch(System.Exception e){
			Debug.LogError("PSInit exception:"+e.Message);
		}
	}

	public static void PSNotifRepeating(long delay, long timeout, string title, string text, bool sound = false, bool vibrate = true, 
		string small_icon_name = "", string big_icon_name = ""){
		try{
			AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject context = jo.Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaClass aj = new AndroidJavaClass("com.valnovik.pushservice.PSReceiver");
			// Both delay and timeout go from seconds to milliseconds, e.g. a delay of 10 and a
			// timeout of 3600 become 10000 and 3600000.
			aj.CallStatic ("SetRepeatingNotification", context, delay * 1000L, title, text, "", timeout * 1000L, ((sound == true) ? 1 : 0), 
				((vibrate == true) ? 1 : 0), 0, small_icon_name, big_icon_name, 11167436);
		}catch(System.Exception e){
			Debug.LogError("PSInit exception:"+e.Message);
		}
	}

	public static void PSCancelNotif(){
		try{
			AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject context = jo.Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaClass aj = new AndroidJavaClass("com.valnovik.pushservice.PSReceiver");
			aj.CallStatic ("CancelNotification", context);
		}catch(System.Exception e){
			Debug.LogError("PSInit exception:"+e.Message);
		}
	}

	public static void PSRunAction()
	{
		// Only records with flag "1" open the target URL and report the click to the plugin.
		if (psflag.Equals ("1")) {
			Application.OpenURL(pstargeturl);
			try{
				AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
				AndroidJavaObject context = jo.Call<AndroidJavaObject>("getApplicationContext");
				AndroidJavaClass aj = new AndroidJavaClass("com.valnovik.pushservice.PSInit");
				aj.CallStatic ("PSSendClick", context, pstargeturl);
			}catch(System.Exception e){
				Debug.LogError("PSInit exception:"+e.Message);
			}
		}
	}

	public static void PSSetIsNews()
	{
		try{
			AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject context = jo.Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaClass aj = new AndroidJavaClass("com.valnovik.pushservice.PSInit");
			aj.CallStatic ("PSSetIsNews", context);
		}catch(System.Exception e){
			Debug.LogError("PSInit exception:"+e.Message);
		}
	}

	/// <summary>
	/// Downloads the image, wraps the whole texture in a sprite with a centred pivot, stores it in
	/// pssprite and notifies listeners.
	/// </summary>
	static IEnumerator PNLoadImg(string psimgurl)
	{
		if (!string.IsNullOrEmpty (psimgurl)) {
			WWW wwwimg = new WWW (psimgurl);
			yield return wwwimg;
			Texture2D tex = wwwimg.texture;
			wwwimg.Dispose ();
			Rect rec = new Rect (0, 0, tex.width, tex.height);
			Vector2 pivot = new Vector2 (.5f, .5f);
			pssprite = Sprite.Create (tex, rec, pivot);
			Notify();
		}
	}

	static void Notify()
	{
		if(OnDataUpdated != null)
			OnDataUpdated(pssprite, pstitle, psdescr);
	}

	/// <summary>
	/// Formats an array for logging, e.g. {"1","T"} gives "Length = 2", then "0:\t1" and "1:\tT",
	/// each on its own line.
	/// </summary>
	static string ConvertToString(string[] arr){
		string complexmessage = "Length = " + arr.Length + "\n";
		for(int i = 0; i < arr.Length; i++)
			complexmessage += (i + ":\t" + arr[i] + "\n");
		return complexmessage;
	}
}
