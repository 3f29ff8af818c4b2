/*
 * Static helpers fetch the current Android activity from Unity's UnityPlayer class and call its
 * Java methods by name, to show a game dialog or read an email and a name. Each call looks the
 * activity up again.
 */
using UnityEngine;

public class cls_public : MonoBehaviour {
	 /// <summary>
	 /// Calls the current Android activity's showDialogGame method, so this works only in an
	 /// Android build.
	 /// </summary>
	 public static void ExitGame()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("showDialogGame");
	}



	
	public static void ShowAdmodFull()
	{
	}
	
	public static string getEmail()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		return jo.Call<string>("getEmail");
	}
	
	public static string getName()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		string str = jo.Call<string>("getName");
		// The name is stored so that later reads of Global._pf_name, such as the high-score
		// upload, find it without calling Android.
		PlayerPrefs.SetString(Global._pf_name,str);
		return str;
	}
}
