using UnityEngine;

public static class Vibration {

#if UNITY_ANDROID && !UNITY_EDITOR
	public static AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	public static AndroidJavaObject currentActivity =  unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
	public static AndroidJavaObject vibrator = currentActivity.Call<AndroidJavaObject>("getSystemService", "vibrator");
#else
	public static AndroidJavaClass unityPlayer;
	public static AndroidJavaObject currentActivity;
	public static AndroidJavaObject vibrator;
#endif

    public static void Vibrate() {
		if (_isAndroid()) {
            Handheld.Vibrate();
		}else{
			Handheld.Vibrate();
		}
    }
  
    public static void Vibrate(long milliseconds) {
		if (_isAndroid()) {
			vibrator.Call("vibrate", milliseconds);	
		}else{
			Handheld.Vibrate();
		}
    }
 
    public static void Vibrate(long[] pattern, int repeat) {
		if (_isAndroid()) {
			vibrator.Call("vibrate", pattern, repeat);
		}else{
			Handheld.Vibrate();
		}
    }

	public static bool HasVibrator() {
		return _isAndroid();
	} 

	public static void Cancel() {
		if (_isAndroid()) {
            vibrator.Call("cancel");
		}
    } 
 
    private static bool _isAndroid() {
    	#if UNITY_ANDROID && !UNITY_EDITOR
    		return true;
    	#else
    		return false;
    	#endif
    }

}
