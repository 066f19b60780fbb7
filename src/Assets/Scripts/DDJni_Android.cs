/*
 * Gives Unity code the Android side of ads, in-app purchases, notifications, alerts and device
 * info, with each method a thin JNI call. Every method builds a new AndroidJavaClass, calls one
 * static Java method by name, and disposes the handle at the end of its using block, so nothing is
 * cached or shared between calls. Arguments are passed in order, and their C# types decide the JNI
 * signature. The Java method must therefore declare matching types (boolean, int, float, String)
 * in the same order. Methods with a return value read it with CallStatic<T>. Enum parameters are
 * sent as their underlying int.
 */
using UnityEngine;

public class DDJni_Android
{
	/// <summary>
	/// Java class used by every method except OnBackPressed and the four purchase calls that use
	/// iapClassPath.
	/// </summary>
	private const string javaClassPath = "com.cocos2d.fendetec.template.DDJni";
	/// <summary>
	/// Java class for in-app purchases. Only IsIAPNoAD, IsIAPSupported, Startpurchase and Restore
	/// use it.
	/// </summary>
	private const string iapClassPath = "com.cocos2d.fendetec.template.UnityIap";
	
	/// <summary>
	/// Sends show, top and tracker as Java boolean, boolean and int, followed by the two token
	/// strings. The Java showAD must therefore take (boolean, boolean, int, String, String).
	/// </summary>
	public static void ShowAD(bool show, bool top, int tracker, string nToken, string hToken)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("showAD", show, top, tracker, nToken, hToken);
		}
	}

	/// <summary>
	/// CallStatic&lt;float&gt; makes the JNI signature expect a Java float return. A Java
	/// getAdHeight that returned double or int would not match this lookup.
	/// </summary>
	public static float GetAdHeight()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<float>("getAdHeight");
		}
	}

	public static void ShowVideoOnly(string token)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("showVideoOnly", token);
		}
	}

	/// <summary>
	/// This readiness check, CacheInterstritialOnly and ShowInterstritialOnly are separate static
	/// calls. Nothing on the C# side records whether a cache call was made before a check or a
	/// show.
	/// </summary>
	public static bool IsInterstritialOnlyReady()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<bool>("isInterstritialOnlyReady");
		}
	}

	public static bool IsRewardedInterstritialOnlyReady()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<bool>("isRewardedInterstritialOnlyReady");
		}
	}

	public static void CacheInterstritialOnly()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("cacheInterstritialOnly");
		}
	}

	public static void CacheRewardedInterstritialOnly()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("cacheRewardedInterstritialOnly");
		}
	}

	public static void ShowInterstritialOnly(string token)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("showInterstritialOnly", token);
		}
	}

	public static void ShowRewardedInterstritialOnly(string token)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("showRewardedInterstritialOnly", token);
		}
	}

	public static bool IsVideoOnlyReady()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<bool>("isVideoOnlyReady");
		}
	}

	public static bool HasCBInterstitial()  {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<bool>("hasCBInterstitial");
		}
	}

	public static void CacheCBInterstritial() {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("cacheCBInterstritial");
		}
	}

	public static void LoadChartBoost(string token) {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("loadChartBoost", token);
		}
	}

	public static void GotoRateApp()  {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("gotoRateApp");
		}
	}

	public static bool IsChargingBoostOpen()  {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<bool>("isChargingBoostOpen");
		}
	}

	public static void ShowChargingBoostAlert()  {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("showChargingBoostAlert");
		}
	}

	public static void OpenChargingBoostDirectly()  {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("openChargingBoostDirectly");
		}
	}

	/// <summary>
	/// body, description, seconds and nid go to the Java setNotificationNew as (String, String,
	/// int, int). CancelNotification sends a single int nid to cancelNotificationNew.
	/// </summary>
	public static void SetNotification(string body,string description, int seconds, int nid) {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("setNotificationNew", body, description, seconds, nid);
		}
	}

	public static void CancelNotification(int nid) {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("cancelNotificationNew", nid);
		}
	}

	public static void CancelAllNotification() {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("cancelAllNotificationNew");
		}
	}

	/// <summary>
	/// Unlike the other methods, this one reads the static currentActivity field of the UnityPlayer
	/// class and calls onBackPressed on that activity. The nested using blocks release the activity
	/// handle first and then the class handle.
	/// </summary>
	public static void OnBackPressed() {
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
				activity.Call("onBackPressed");
			}
		}
	}

	public static string GetAppVersion() 
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<string>("getAppVersion");
		}
	}

	/// <summary>
	/// The Java name is getAppID with a capital ID. JNI lookup is case-sensitive, so this string
	/// must match that spelling exactly.
	/// </summary>
	public static string GetAppId()  
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<string>("getAppID");
		}
	}

	public static string GetDeviceId()  
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<string>("getDeviceId");
		}
	}

	public static string GetCountryCode()  
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<string>("getCountryCode");
		}
	}

	public static void ShowStartInterstitial(string token) {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("showStartInterstitial", token);
		}
	}
	public static void CacheStartInterstitial(){
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("cacheStartInterstitial");
		}
	}
	public static bool HasInterstitial() 
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<bool>("hasInterstitial");
		}
	}
	public static void ShowInterstitial(string token) {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("showInterstitial",token);
		}
	}
	public static void CacheInterstitial() {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("cacheInterstitial");
		}
	}

	/// <summary>
	/// position is cast to int, so the Java showStickee receives the enum's numeric value.
	/// Reordering or renumbering FendetecGameShowStickeePosition changes what Java gets.
	/// </summary>
	public static void ShowStickee(FendetecGameShowStickeePosition position,string token) {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("showStickee",(int)position, token);
		}
	}
	public static void CacheStickee() {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("cacheStickee");
		}
	}
	public static void HideStickee() {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("hideStickee");
		}
	}
	public static bool HasMore() 
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<bool>("hasMore");
		}
	}
	public static void ShowMore(string token) {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("showMore", token);
		}
	}
	public static void CacheMore() {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("cacheMore");
		}
	}
	/// <summary>
	/// Uses iapClassPath rather than javaClassPath, as do the purchase calls below through Restore.
	/// </summary>
	public static bool IsIAPNoAD() 
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(iapClassPath))
		{
			return jc.CallStatic<bool>("isIAPNoAD");
		}
	}
	public static bool IsIAPSupported() 
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(iapClassPath))
		{
			return jc.CallStatic<bool>("isIAPSupported");
		}
	}

	/// <summary>
	/// The C# name differs from the Java one: this calls purchase with the pid string.
	/// </summary>
	public static void Startpurchase(string pid)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(iapClassPath))
		{
			jc.CallStatic("purchase", pid);
		}
	}
	public static void Restore(){
		using (AndroidJavaClass jc = new AndroidJavaClass(iapClassPath))
		{
			jc.CallStatic("restore");
		}
	}

	public static void LogEvent(string eventId){
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("logEvent", eventId);
		}
	}

	public static bool HasTapjoyRewards() 
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<bool>("hasTapjoyRewards");
		}
	}

	public static void CacheTapjoyRewards() 
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("cacheTapjoyRewards");
		}
	}

	public static void ShowTapjoyRewards() {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("showTapjoyRewards");
		}
	}

	public static void TapjoyActionComplete(string actionId) {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("tapjoyActionComplete",actionId);
		}
	}

	/// <summary>
	/// Passes title, message and ok as three Java strings, in that order.
	/// </summary>
	public static void ShowSystemAlert(string title,string message, string ok) {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("showSystemAlert",title,message,ok);
		}
	}

	/// <summary>
	/// ShowProgress and DismissProgress are independent calls. Nothing here tracks whether progress
	/// is showing, so calling DismissProgress first or twice goes straight to Java.
	/// </summary>
	public static void ShowProgress(string message){
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("showProgress",message);
		}
	}
	
	public static void DismissProgress(){
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("dismissProgress");
		}
	}

	/// <summary>
	/// HasNativeAd, HasNativeAdEcpm and HasNativeAdSpread are three separate Java queries, and no
	/// result is combined here. The Exit and X groups below follow the same three-way pattern.
	/// </summary>
	public static bool HasNativeAd(){
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<bool>("hasNativeAd");
		}
	}

	public static bool HasNativeAdEcpm(){
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<bool>("hasNativeAdEcpm");
		}
	}

	public static bool HasNativeAdSpread(){
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<bool>("hasNativeAdSpread");
		}
	}
	
	public static bool HasNativeAdExit(){
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<bool>("hasNativeAdExit");
		}
	}

	public static bool HasNativeAdExitEcpm(){
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<bool>("hasNativeAdExitEcpm");
		}
	}

	public static bool HasNativeAdExitSpread(){
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<bool>("hasNativeAdExitSpread");
		}
	}

	/// <summary>
	/// x, y, w and h go as four Java floats with no conversion. The caller must supply values in
	/// the units the Java setNativeAdRect expects.
	/// </summary>
	public static void SetNativeAdRect(float x, float y, float w, float h){
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("setNativeAdRect",x,y,w,h);
		}
	}

	public static void SetNativeAdRectExit(float x, float y, float w, float h){
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("setNativeAdRectExit",x,y,w,h);
		}
	}

	public static void ShowNativeAd(string theme,string token) {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("showNativeAd",theme,token);
		}
	}

	/// <summary>
	/// This method and the next both call showNativeAdExit. JNI picks the Java overload by
	/// signature, so a no-argument version and a (String, String) version must both exist.
	/// </summary>
	public static void ShowNativeAdExit() {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("showNativeAdExit");
		}
	}

	public static void ShowNativeAdExit(string theme,string token) {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("showNativeAdExit",theme,token);
		}
	}

	/// <summary>
	/// cleanup is sent as a Java boolean. HideNativeAdExit does the same for the exit ad.
	/// </summary>
	public static void HideNativeAd(bool cleanup){
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("hideNativeAd",cleanup);
		}
	}

	public static void HideNativeAdExit(bool cleanup){
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("hideNativeAdExit",cleanup);
		}
	}

	public static bool HasNativeAdX(){
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<bool>("hasNativeAdX");
		}
	}
	
	public static bool HasNativeAdXEcpm(){
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<bool>("hasNativeAdXEcpm");
		}
	}

	public static bool HasNativeAdXSpread(){
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			return jc.CallStatic<bool>("hasNativeAdXSpread");
		}
	}

	/// <summary>
	/// pos is cast to int like the stickee position, so Java sees the numeric value of SaAnchorPos.
	/// The argument order is theme, token, then pos.
	/// </summary>
	public static void ShowNativeAdX(string theme,string token, SaAnchorPos pos) {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("showNativeAdX",theme,token, (int)pos);
		}
	}

	/// <summary>
	/// The X ad is closed with closeNativeAdX, which takes no cleanup flag, unlike HideNativeAd and
	/// HideNativeAdExit.
	/// </summary>
	public static void CloseNativeAdX() {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("closeNativeAdX");
		}
	}

	/// <summary>
	/// A void call with no arguments, so the caller gets no result back in C#.
	/// </summary>
	public static void ShowPrivacyPolicy() {
		using (AndroidJavaClass jc = new AndroidJavaClass(javaClassPath))
		{
			jc.CallStatic("showPrivacyPolicy");
		}
	}
}
