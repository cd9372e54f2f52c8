/*
 * Static helpers that show interstitial, banner and video ads on Android by calling a Java class
 * through AndroidJavaObject. They also check network reachability and relay messages to scene
 * objects.
 */
using UnityEngine;

public class xiangjiaoad
{

 static public float adcoldtime;  /*冷却时间*/

    
    /// <summary>
    ///     覆盖插屏
    /// </summary>
    public static void showOtherInsert()
    {
        new AndroidJavaObject("com.mobbanana.host.MobAssist").CallStatic("showOtherInsert"); /*展示全屏广告*/
    }
    public static bool isNetworkConnected()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        else
            return true;
    }
  
    /// <summary>
    ///     轮播Banner
    /// </summary>
    public static void banner()
    {
        new AndroidJavaObject("com.mobbanana.host.MobAssist").CallStatic("showTimingBanner");
    }
    public static void showOtherInsert1()  
    {    /*请求全屏广告*/
        // adcoldtime is shared by both throttled requests, so after either shows an ad both wait
        // 20 seconds of Time.time. It starts at 0, so the first ad is allowed at 20, and one shown
        // at 30 blocks the next until 50.
        if (Time.time >= adcoldtime + 20)
        {
           showOtherInsert();
            adcoldtime = Time.time;
        }
    }
    public static void showvideo1()
    {     /*请求视频广告*/
        if (Time.time >= adcoldtime + 20)
        {
            showRewardVideo();
         
           adcoldtime = Time.time;
        }

       
    }
    
    //关卡奖励视频
    public static void showRewardVideo()
	{
		new AndroidJavaObject("com.mobbanana.host.MobAssist").CallStatic("showRewardVideo","reward");

    }

    public static void showFullVideo(){
        new AndroidJavaObject("com.mobbanana.host.MobAssist").CallStatic("showFullVideo","reward");
    }

    // 发送消息        激励视频观看状态
    public static void SendMessage(string objectName, string methodName, object value)
    {
        // GameObject.Find looks up an active object by name, and this overload tolerates a missing
        // receiver, unlike the component overload below.
        GameObject.Find(objectName).SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
    }
    // 接受消息      
    public static void SendMessage(object target, object methodName, object value)
    {
        (target as Component).gameObject.SendMessage(methodName as string, value, SendMessageOptions.RequireReceiver);
    }


}
