/*
 * Starts Umeng analytics when the component starts, and offers static helpers that send events and
 * level progress. The channel is the two enum names joined by '#'. Release builds use the
 * configured key and that channel with logging on; other builds use the test channel with logging
 * off. Events are sent by enum name, with an int value converted to text. Levels are reported as
 * "level" plus the number, so level 3 becomes level3.
 */
using UnityEngine;
using System.Collections.Generic;

public class CUmeng : MonoBehaviour {
	private string mChannel = "Google";
	private string mAppKey = "YOUR_UMENG_APP_KEY";
	// Use this for initialization
	void Start () {
		mChannel = MTProtocol.CHANNEL_ID.GOOGLE_PLAY.ToString() + "#" + MTProtocol.CHANNEL_SUB_ID.JewelryDigger.ToString();

		if(MTProtocol.Constants.IS_RELEASE){
			Umeng.Analytics.StartWithAppKeyAndChannelId(mAppKey, mChannel);
			Umeng.Analytics.SetLogEnabled(true);
		}else{
			Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "Test");
			Umeng.Analytics.SetLogEnabled(false);
		}

		Umeng.GA.StartLevel("Star Game");
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public static void SendEvt(UmengEvent evt)
	{
		Umeng.Analytics.Event(evt.ToString());
	}

	public static void SendEvt(UmengEvent evt, int value)
	{
		Umeng.Analytics.Event(evt.ToString(), value.ToString());
	}

	public static void SendEvt(UmengEvent evt, string value)
	{
		Umeng.Analytics.Event(evt.ToString(), value);
	}

	public static void SendEvt(UmengEvent evt, string key1, string value1)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add(key1, value1);
		Umeng.Analytics.Event(evt.ToString(), dict);
	}

	public static void StartLevel(int level)
	{
		Umeng.GA.StartLevel("level" + level);
	}
	public static void FinishLevel(int level)
	{
		Umeng.GA.FinishLevel("level" + level);
	}
	public static void FailLevel(int level)
	{
		Umeng.GA.FailLevel("level" + level);
	}
}
