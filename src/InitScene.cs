using System.Collections.Generic;
using System.Collections;
using System.Security.Cryptography;
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class InitScene : MonoBehaviour {
	public StoreType storeType;
	bool isOnIos = false;
	public int currentVersion;
	public int newestGoogleVersion;
	public int newestAmzVersion;
	public int newestAppleVersion;
	AsyncOperation async;
	public UILabel loadinglabel;
	string onlineInfoFile = "foxyIceCream";
	string gameName = "Foxy's Ice Cream";
	string urlBrag = string.Empty;
	string urlBragIMG = string.Empty;
	string urlRateGoogle = string.Empty;
	string urlRateApple = string.Empty;
	string urlRateAmz = string.Empty;
	string urlRateAppotaApk = string.Empty;
	string urlRateAppotaiOS = string.Empty;
	string adID = string.Empty;
	bool adInter = false;
	bool adSmart = false;
	public AdMobLocation placement = AdMobLocation.BOTTOM_RIGHT;
	string adIDFailSafe = string.Empty;
	bool adMobInited = false;
	public bool firstScene = true;
	public bool canOperate = true;
	bool watingForInfo = false;
	public Operator op;
	public bool oldVersion = false;
	public bool isFBInit = false;
	
	IEnumerator Start () 
	{
		DontDestroyOnLoad(this.gameObject);
		if (firstScene)
		{
			StartCoroutine(GetInfos());
			FB.Init(OnFBInitComplete, OnFBHideUnity);
			async = Application.LoadLevelAsync( 1 );
			yield return async;
			firstScene = false;
		}
	}

	IEnumerator GetInfos()
	{
		if (storeType == StoreType.IOS)
		{
			adIDFailSafe = "ca-app-pub-0000000000000000/0000000000";
		}
		else
		{
			adIDFailSafe = "ca-app-pub-0000000000000000/1111111111";
		}
		if (!watingForInfo)
		{
			watingForInfo = true;
			WWW ww = new WWW("http://games.example/data/" + onlineInfoFile + ".txt");
			yield return ww;
			if (ww.error == null)
			{
				ProcessInfos(ww.text);
			}
			else if (ww.error != null)
			{
				adID = adIDFailSafe;
				print("Failed to get infos: " + ww.error);
			}
			AdmobOperate();
			watingForInfo = false;
		}
	}

	void OnLevelWasLoaded (int level) 
	{
		if (level == 1 || level == 2)
		{
			#if !WINDOW_PHONE		
			AdmobOperate();
			#endif
			StartCoroutine(OperateInit());
		}
	}

	void AdmobOperate()
	{
	#if !UNITY_WP8

		if (!adMobInited)
		{
			if (!string.IsNullOrEmpty(adID))
			{
				adID = WWW.UnEscapeURL(adID);
				print("adID: _" + adID + "_");
				AdMob.init(adID, adID);

				if (adSmart)
				{
					AdMob.createBanner(AdMobBanner.SMART_BANNER, placement);
				}
				else if (!adSmart)
				{
					AdMob.createBanner(AdMobBanner.BANNER, placement);
				}
				adMobInited = true;
			}
			else
			{
				StartCoroutine(GetInfos());
			}
		}
		#endif
	}

	void ProcessInfos(string allInfos)
	{
		//GAME NAME
		//VERSION
		//AD ID
		//URL BRAG
		//URL BRAG IMG
		//URL RATE GOOGLE
		//URL RATE APPOTA
		//URL RATE AMAZON
		
		string adString = string.Empty;
		
		if (storeType == StoreType.Google)
		{
			adString = "[adGOOLE]";
		}
		else if (storeType == StoreType.AMZ)
		{
			adString = "[adGOOLE]";
		}
		else if (storeType == StoreType.IOS)
		{
			adString = "[adAPPLE]";		
		}
		else if (storeType == StoreType.Other)
		{
			adString = "[adOTHER]";		
		}
		else if (storeType == StoreType.Appota)
		{
			if (isOnIos)
			{
				adString = "[adAPPLE]";				
			}
			else
			{
				adString = "[adOTHER]";
			}
		}
		
		allInfos = allInfos.Replace(" ", string.Empty);
		string[] allLines = allInfos.Split('\n');
		for (int i = 0; i < allLines.Length; i ++)
		{
			string d = allLines[i];
			d = WWW.EscapeURL(d);
			d = d.Replace("\n", string.Empty);
			d = d.Replace("%0d", string.Empty);
			d = d.Replace("%0a", string.Empty);
			d = WWW.UnEscapeURL(d);
			if (d.Contains("[gameName]"))
			{
				gameName = WWW.UnEscapeURL(d.Replace("[gameName]", string.Empty));
			}
			else if (d.Contains("[versionGoogle]"))
			{
				newestGoogleVersion = int.Parse(d.Replace("[versionGoogle]", string.Empty));
			}
			else if (d.Contains("[versionAMZ]"))
			{
				newestAmzVersion = int.Parse(d.Replace("[versionAMZ]", string.Empty));
			}
			else if (d.Contains("[versionApple]"))
			{
				newestAppleVersion = int.Parse(d.Replace("[versionApple]", string.Empty));
			}
			else if (d.Contains(adString))
			{
				adID = d.Replace(adString, string.Empty);				
			}
			else if (d.Contains("[inter]no"))
			{
				adInter = false;				
			}
			else if (d.Contains("[inter]yes"))
			{
				adInter = true;				
			}

			else if (d.Contains("[smart]no"))
			{
				adSmart = false;				
			}
			else if (d.Contains("[smart]yes"))
			{
				adSmart = true;				
			}
			else if (d.Contains("[placement]"))
			{
				if (d.Contains("1"))
				{
					placement = AdMobLocation.TOP_LEFT;					
				}
				else if (d.Contains("2"))
				{
					placement = AdMobLocation.TOP_CENTER;					
				}
				else if (d.Contains("3"))
				{
					placement = AdMobLocation.TOP_RIGHT;					
				}
				else if (d.Contains("4"))
				{
					placement = AdMobLocation.BOTTOM_LEFT;					
				}
				else if (d.Contains("5"))
				{
					placement = AdMobLocation.BOTTOM_CENTER;					
				}
				else if (d.Contains("6"))
				{
					placement = AdMobLocation.BOTTOM_RIGHT;					
				}
				else if (d.Contains("7"))
				{
					placement = AdMobLocation.CUSTOM_POSITION;					
				}
			}
			else if (d.Contains("[brag]"))
			{
				urlBrag = d.Replace("[brag]", string.Empty);				
			}
			else if (d.Contains("[bragIMG]"))
			{
				urlBragIMG = d.Replace("[bragIMG]", string.Empty);				
			}
			else if (d.Contains("[rateGOOGLE]"))
			{
				urlRateGoogle = d.Replace("[rateGOOGLE]", string.Empty);				
			}
			else if (d.Contains("[rateAPPLE]"))
			{
				urlRateApple = d.Replace("[rateAPPLE]", string.Empty);				
			}
			else if (d.Contains("[rateAMZ]"))
			{
				urlRateAmz = d.Replace("[rateAMZ]", string.Empty);			
			}
			else if (d.Contains("[rateAPPOTAapk]"))
			{
				urlRateAppotaApk = d.Replace("[rateAPPOTAapk]", string.Empty);				
			}
			else if (d.Contains("[rateAPPOTAios]"))
			{
				urlRateAppotaiOS = d.Replace("[rateAPPOTAios]", string.Empty);				
			}
		}
		
		oldVersion = false;
		if (storeType == StoreType.Google && newestGoogleVersion > currentVersion)
		{
			oldVersion = true;
		}
		if (storeType == StoreType.AMZ || storeType == StoreType.Other)
		{
			if (newestAmzVersion > currentVersion)
			{
				oldVersion = true;
			}
		}
		if (storeType == StoreType.IOS && newestAppleVersion > currentVersion)
		{
			oldVersion = true;
		}
	}
	
	public IEnumerator OperateInit()
	{
		GameObject.Find("Main Camera").SendMessage("ShowHowTo");
		yield return new WaitForSeconds(1);
	}
	
	void Update () 
	{
		if (firstScene)
		{
			if (loadinglabel != null)
			{
				loadinglabel.text = "LOADING... \n" + Mathf.FloorToInt(async.progress * 100) + " %";
			}
		}
	}

	private void OnFBInitComplete()
	{
		print("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
	}

	private void OnFBHideUnity(bool isGameShown)
	{
		Debug.Log("Is game showing? " + isGameShown);
	}

}
