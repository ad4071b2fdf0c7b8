using UnityEngine;

public static class Vibration {

	public static AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	public static AndroidJavaObject currentActivity =  unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
	public static AndroidJavaObject vibrator = currentActivity.Call<AndroidJavaObject>("getSystemService", "vibrator");

    public static void Vibrate() {
		if (_isAndroid()) {
            vibrator.Call("vibrate");	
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
    	#if UNITY_ANDROID
    		return true;
    	#else
    		return false;
    	#endif
    }

}
