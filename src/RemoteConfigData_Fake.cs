/*
 * Keeps remote configuration strings in a persistent singleton and turns them into typed objects.
 * Most config values are JSON arrays, and Unity's JsonUtility cannot read a top-level array.
 * fixJson therefore wraps each array as {"LstPack": ...} so JsonHelper can read it through its
 * wrapper class. Object-shaped config is first read by Newtonsoft into string-keyed dictionaries.
 * A nested value's ToString gives JSON text that is parsed again. Shop getters read
 * DataConfigShop.lstStringValue[2], a JSON object keyed by section numbers. Other members wrap an
 * Android notify SDK and PlayerPrefs flags.
 */
using System;
using System.Collections.Generic;
using rallator.proto;
using Newtonsoft.Json;
using UnityEngine;
using Random = UnityEngine.Random;


/// <summary>
/// Public field names match the JSON keys, since JsonUtility maps by field name. card_config holds
/// JSON array text read by GetListCard.
/// </summary>
[Serializable]
public class InforPackSceneGame
{
    public int event_type;
    public int shop_pack_id;
    public string event_image;
    public string event_data;
    public string card_config;
}

[Serializable]
public class InfoVersionGame
{
    public string version;
    public string version_force;
    public string message_update;
    public string message_force;
    public string wap;
}

[Serializable]
public class CARDTYPE
{
    public string issuer;
    public string displayName;
    public int status;
}

[Serializable]
public class CARDTYPESHOP
{
    public int status;
    public string issuer;
    public string displayName;

    public CARDTYPESHOP()
    {
    }

    public CARDTYPESHOP(int stt, string isser, string name)
    {
        this.status = stt;
        this.issuer = isser;
        this.displayName = name;
    }
}


[Serializable]
public class PackIAPS
{
    public int status;
    public string pack;
}

[Serializable]
public class InfoPackIAPDay
{
    public int min;
    public int max;
    public int real;
    public int card;
    public float koin;
    public float koinOld;
}

[Serializable]
public class Notifi
{
    public int type;
    public string Name;
    public string Koin;
    public string GameName;

    /// <summary>
    /// data must hold at least three items, read in order as Name, Koin and GameName.
    /// </summary>
    public Notifi(List<string> data, int typeNoti)
    {
        Name = data[0];
        Koin = data[1];
        GameName = data[2];
        this.type = typeNoti;
    }
}

[Serializable]
public class UserTop
{
    public string username;
    public string screen_name;
    public string avatar;
    public long koin;
    
}

[Serializable]
public class PackTabInfo
{
    public int id;
    public int status;
    public string name;
}

[Serializable]
public class PackTheFirstTime
{
    public int status;
    public int day;
    public long koin_old;
    public long koin_km;
    public string productId;
}

[Serializable]
public class InfoPackSpeacial
{
    public int min;
    public int max;
    public int real;
    public int card;
    public float koin;
    public float koinOld;
    public string productId;
    public long vipPoint;

    public InfoPackSpeacial(int min_, int max_, int real_, int card_, float koin_, float koinOld_, string productId_,
        long vip)
    {
        min = min_;
        max = max_;
        real = real_;
        card = card_;
        koin = koin_;
        koinOld = koinOld_;
        productId = productId_;
        vipPoint = vip;
    }
}

[Serializable]
public class InforCard
{
    public string productId;
    public long vietnamdong;
    public long koinOld;
    public long koinReal;

    public InforCard(string productId_, long card, long koinold, long koinreal)
    {
        productId = productId_;
        vietnamdong = card;
        koinOld = koinold;
        koinReal = koinreal;
    }
}

/// <summary>
/// Reads and writes arrays through a one-field wrapper, since JsonUtility handles only objects at
/// top level.
/// </summary>
public static class JsonHelper
{
    public static T[] FromJson<T>(string json)
    {
        Packs<T> wrapper = JsonUtility.FromJson<Packs<T>>(json);
        return wrapper.LstPack;
    }

    public static string ToJson<T>(T[] array)
    {
        Packs<T> wrapper = new Packs<T> {LstPack = array};
        return JsonUtility.ToJson(wrapper);
    }

    public static string ToJson<T>(T[] array, bool prettyPrint)
    {
        Packs<T> wrapper = new Packs<T> {LstPack = array};
        return JsonUtility.ToJson(wrapper, prettyPrint);
    }

    /// <summary>
    /// The field name LstPack must match the key fixJson writes, or the array deserializes empty.
    /// </summary>
    [Serializable]
    private class Packs<T>
    {
        public T[] LstPack;
    }
}

/// <summary>
/// Runs as a scene-spanning singleton that other code reaches through
/// SingletionMonoBehaviour&lt;RemoteConfigDataFake&gt;.Instance.
/// </summary>
public class RemoteConfigDataFake : SingletionMonoBehaviour<RemoteConfigDataFake>
{
    public string GameActiveName = String.Empty;
    AndroidJavaClass jclass;

    AndroidJavaObject activity;

    public CommonVectorValue VectorValue = new CommonVectorValue();
    private CommonVectorValue DataIAPSceneMenu;
    public CommonVectorValue ValueDailiIAPDay = new CommonVectorValue();
    public CommonVectorValue DataConfigShop = new CommonVectorValue();
    private CommonVectorValue DataConfigBXHNew = new CommonVectorValue();
    public string Rank = String.Empty;
    private AndroidJavaObject mSdkNotifyAndroid;

    private string[] arrProductID = new[]
        {"ixnevio.type8", "ixnevio.type9", "ixnevio.type10", "ixnevio.type11", "ixnevio.type12", "ixnevio.type13", "ixnevio.type14", "ixnevio.type15", "ixnevio.type16", "ixnevio.type17"};

    Dictionary<string, string> cardInfo = new Dictionary<string, string>();
    public float KoinDay;

    public bool isOpenPanelDailiQuest;
    public int VipLevel;

    private void Awake()
    {
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// The id argument is not used; the result depends only on whether "ixnevio.type18" is in
    /// arrProductID, and with the list as written it returns false.
    /// </summary>
    public bool CheckProductID(string id)
    {
        var check = Array.IndexOf(arrProductID, "ixnevio.type18");
        return check > -1 ? true : false;
    }

    /// <summary>
    /// Created once on first use through the Java class's static getInstance and cached afterwards.
    /// </summary>
    public AndroidJavaObject getNotifySdkInstance()
    {
        if (mSdkNotifyAndroid == null)
        {
            var sdkClass = new AndroidJavaClass("com.evvator.androidsdk_notify.MobileSdk");
            mSdkNotifyAndroid = sdkClass.CallStatic<AndroidJavaObject>("getInstance");
        }

        return mSdkNotifyAndroid;
    }

    public void LogEvent(string eventName)
    {
        if (getNotifySdkInstance() != null)
            getNotifySdkInstance().Call("logEvent", eventName);
    }
     
    /// <summary>
    /// Posts the call to the Android UI thread through the current activity.
    /// </summary>
    public void LogScreen(string screenName)
    {
        if (getNotifySdkInstance() == null) return;
        GetActivity().Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            getNotifySdkInstance().Call("logScreen", screenName);
        }));
    }

    /// <summary>
    /// Fetches UnityPlayer.currentActivity again on every call instead of reusing the stored field.
    /// </summary>
    public AndroidJavaObject GetActivity()
    {
        jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activity = jclass.GetStatic<AndroidJavaObject>("currentActivity");
        return activity;
    }

    public InfoVersionGame GetInfoVersionGame(string value)
    {
        InfoVersionGame infoVSGame = new InfoVersionGame();
        infoVSGame = JsonUtility.FromJson<InfoVersionGame>(value);
        return infoVSGame;
    }

    public CommonVectorValue GetValuedailyFirstWeek()
    {
        return VectorValue;
    }

    /// <summary>
    /// value 1 toggles the stored flag: a missing or 0 flag becomes 1, and any other stored value
    /// becomes 0. Any other argument is stored as given, so SetCheckTurnOffDaily(0) stores 0.
    /// </summary>
    public void SetCheckTurnOffDaily(int value = 1)
    {
        if (value == 1)
        {
            PlayerPrefs.SetInt("Check", GetCheckTurnOffDaily() == 0 ? 1 : 0);
        }
        else
        {
            PlayerPrefs.SetInt("Check", value);
        }
    }

    public int GetCheckTurnOffDaily()
    {
        return PlayerPrefs.HasKey("Check") == false ? 0 : PlayerPrefs.GetInt("Check");
    }

    public void SetCheckTurnOffDailyDay(int value)
    {
        PlayerPrefs.SetInt("CheckDay", value);
    }

    public int GetCheckTurnOffDailyDay()
    {
        return PlayerPrefs.HasKey("CheckDay") == false ? 0 : PlayerPrefs.GetInt("CheckDay");
    }

    /// <summary>
    /// indext must be within the parsed array, or the indexer throws.
    /// </summary>
    public InfoPackIAPDay GetInfoPack(string value, int indext)
    {
        string valueJson = fixJson(value);
        InfoPackIAPDay[] infoDay = JsonHelper.FromJson<InfoPackIAPDay>(valueJson);
        return infoDay[indext];
    }

    public InfoPackSpeacial[] GetInfoPackSpeacial(string value)
    {
        Dictionary<string, object> infoPack =
            JsonConvert.DeserializeObject<Dictionary<string, object>>(value);
        // A numeric 1 or a string "1" both print as "1", so either form passes. Any other status
        // returns null.
        if (infoPack["status"].ToString() == "1")
        {
            string valueJson = fixJson(infoPack["pack"].ToString());
            InfoPackSpeacial[] infoDay = JsonHelper.FromJson<InfoPackSpeacial>(valueJson);
            return infoDay;
        }
        return null;
    }

    private string fixJson(string value)
    {
        value = "{\"LstPack\":" + value + "}";

        return value;
    }
    public List<string> GetListStringIAPDay()
    {
        return ValueDailiIAPDay.lstStringValue;
    }

    public List<long> GetListIntValueIPADay()
    {
        return ValueDailiIAPDay.lstIntValue;
    }

    /// <summary>
    /// lstStringValue[2] of the daily data must be a flat string-to-string JSON object. An unknown
    /// card key throws KeyNotFoundException.
    /// </summary>
    public string GetIdIAPByCard(string valueCard)
    {
        var strIAPID = JsonConvert.DeserializeObject<Dictionary<string, string>>(GetListStringIAPDay()[2]);
        return strIAPID[valueCard];
    }

    /// <summary>
    /// Reads card_config of the second scene pack. It needs SetDataGameMenu called first, since
    /// GetListPackIAPScene returns null until then.
    /// </summary>
    public CARDTYPE[] GetListCard()
    {
        string dataJson = fixJson(GetListPackIAPScene()[1].card_config);
        CARDTYPE[] card = JsonHelper.FromJson<CARDTYPE>(dataJson);

        return card;
    }

    public PackTabInfo[] GetListConfigTab(string json)
    {
        string dataJson = fixJson(json);
        PackTabInfo[] card = JsonHelper.FromJson<PackTabInfo>(dataJson);

        return card;
    }

    /// <summary>
    /// Shared by the shop getters below. Section "10" is the first-purchase pack, "20" holds chests
    /// and daily_bonus_display, "30" holds pack, "40" the daily gifts, "50" the string
    /// GetURLNapKoin returns, and "60" the card list.
    /// </summary>
    public string GetStringJsonPackShop(string key)
    {
       Dictionary<string, object> stringKey =
            JsonConvert.DeserializeObject<Dictionary<string, object>>(DataConfigShop.lstStringValue[2]);

        return stringKey[key].ToString();
    }

    //ChestInfo
    public ChestInfo[] GetLstChestShop(string jsValue = "")
    {
        // An empty jsValue reads section "20" of the shop config. Otherwise jsValue must have the
        // same shape with a "chests" array.
        string valuejs;
        if (jsValue == string.Empty)
        {
            string json = GetStringJsonPackShop("20");
            Dictionary<string, object> jsonMessage =
                JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
            valuejs = fixJson(jsonMessage["chests"].ToString());
            ChestInfo[] vlMess =
                JsonHelper.FromJson<ChestInfo>(valuejs);
            return vlMess;
        }

        Dictionary<string, object> jsonMessage1 =
            JsonConvert.DeserializeObject<Dictionary<string, object>>(jsValue);
        valuejs = fixJson(jsonMessage1["chests"].ToString());
        ChestInfo[] vlMes1 =
            JsonHelper.FromJson<ChestInfo>(valuejs);
        return vlMes1;
    }

    //FreeDaily
    public int GetStatusFreeKoin(string jsValue)
    {
        // The value is parsed with int.Parse, so a non-numeric daily_bonus_display throws
        // FormatException.
        if (jsValue == string.Empty)
        {
            string json = GetStringJsonPackShop("20");
            Dictionary<string, object> jsonMessage =
                JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
            return int.Parse(jsonMessage["daily_bonus_display"].ToString());
        }

        Dictionary<string, object> jsonMessage2 =
            JsonConvert.DeserializeObject<Dictionary<string, object>>(jsValue);
        return int.Parse(jsonMessage2["daily_bonus_display"].ToString());
    }

    //DailyBonusDay
    public DailyGiftInfo[] GetPackDailyBonusDay(string jsvalue = "")
    {
        // Section "40" must itself be a JSON array, since it is wrapped directly without a
        // dictionary step.
        if (jsvalue == string.Empty)
        {
            string json = GetStringJsonPackShop("40");
            string valuejs = fixJson(json);
            DailyGiftInfo[] dailyBonusDays =
                JsonHelper.FromJson<DailyGiftInfo>(valuejs);
            return dailyBonusDays;
        }

        string valuejsKT = fixJson(jsvalue);
        DailyGiftInfo[] dailyBonusDaysKT =
            JsonHelper.FromJson<DailyGiftInfo>(valuejsKT);
        return dailyBonusDaysKT;
    }

    //ThirstTheFirstPurchase
    public PackTheFirstTime GetPackTheFirstTimeDay(string jsvalue = "")
    {
        // Section "10" is a single JSON object, so JsonUtility reads it directly without fixJson.
        if (jsvalue == string.Empty)
        {
            string json = GetStringJsonPackShop("10");
            PackTheFirstTime theFirstTimes =
                new PackTheFirstTime();
            theFirstTimes = JsonUtility.FromJson<PackTheFirstTime>(json);
            return theFirstTimes;
        }

        PackTheFirstTime theFirstTimesKT =
            new PackTheFirstTime();
        theFirstTimesKT = JsonUtility.FromJson<PackTheFirstTime>(jsvalue);
        return theFirstTimesKT;
    }

    public CARDTYPESHOP[] GetListCardShop()
    {
        string dataJson = fixJson(DataConfigShop.lstStringValue[1]);
        CARDTYPESHOP[] card = JsonHelper.FromJson<CARDTYPESHOP>(dataJson);

        return card;
    }

    public string GetURLNapKoin()
    {
        return GetStringJsonPackShop("50");
    }

    //PackSpeaCial
    public InfoPackSpeacial[] GetpackSpeacials(string jsvalue = "")
    {
        string dt = GetStringJsonPackShop("60");
        Debug.LogError(dt);
        // With no argument the packs come from section "30". Otherwise jsvalue must be an object
        // with a "pack" array.
        if (jsvalue == string.Empty)
        {
            Dictionary<string, object> jsonMessage =
                JsonConvert.DeserializeObject<Dictionary<string, object>>(GetStringJsonPackShop("30"));
            string valuejs = fixJson(jsonMessage["pack"].ToString());
            Debug.LogError(valuejs);
            InfoPackSpeacial[] infoDay = JsonHelper.FromJson<InfoPackSpeacial>(valuejs);
            return infoDay;
        }

        Dictionary<string, object> jsonMessage2 =
            JsonConvert.DeserializeObject<Dictionary<string, object>>(jsvalue);
        string valuejs2 = fixJson(jsonMessage2["pack"].ToString());
        InfoPackSpeacial[] infoDay2 = JsonHelper.FromJson<InfoPackSpeacial>(valuejs2);
        return infoDay2;
    }

    //InfoCardInPack
    public InforCard[] GetLstCardInPackKOIN(string jsvalue = "")
    {
        // Section "60", or the supplied text, must be a JSON array of InforCard objects.
        if (jsvalue == string.Empty)
        {
            string json = GetStringJsonPackShop("60");
            string valuejs = fixJson(json);

            InforCard[] infoCard =
                JsonHelper.FromJson<InforCard>(valuejs);
            return infoCard;
        }

        string valuejsKT = fixJson(jsvalue);

        InforCard[] infoCardKT =
            JsonHelper.FromJson<InforCard>(valuejsKT);
        return infoCardKT;
    }
 
    /// <summary>
    /// Indexed by (int)BXHType, so the enum values must run 0 to 5 in this order. Any value outside
    /// that range throws.
    /// </summary>
    private string[] bxhTypeName = new[] {"today", "yesterday", "week", "data","prize_daily","prize_weekly"};

    /// <summary>
    /// Picks one named section out of DataConfigBXHNew.lstStringValue[0] and returns its JSON text.
    /// </summary>
    public string GetStringJsonBXHNew(BXHType type)
    {
        string json = bxhTypeName[((int) type)];
        Dictionary<string, object> jsonMessage =
            JsonConvert.DeserializeObject<Dictionary<string, object>>(DataConfigBXHNew.lstStringValue[0]);
        return jsonMessage[json].ToString();
    }

    /// <summary>
    /// Acts as getter with no argument and as setter with one. The setter returns null.
    /// </summary>
    public CommonVectorValue GetDataConfigBXHNew(CommonVectorValue value = null)
    {
        if (value == null)
        {
            return DataConfigBXHNew;
        }
        else
        {
            DataConfigBXHNew = value;
            return null;
        }
    }

    /// <summary>
    /// Reads the "data" array inside the chosen section.
    /// </summary>
    public UserTop[] GetListUserTop(BXHType type)
    {
        string json = GetStringJsonBXHNew(type);
        Dictionary<string, object> jsonMessage =
            JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
        var valueout = jsonMessage["data"].ToString();
        var valueFix = fixJson(valueout);
        UserTop[] data = JsonHelper.FromJson<UserTop>(valueFix);
        return data;
    }

    /// <summary>
    /// Parses the whole chosen section as a flat string-to-long map, so every value there must be
    /// an integer.
    /// </summary>
    public Dictionary<string, long> GetDailyKoinTop(BXHType type)
    {
        Dictionary<string, long> jsonMessage =
            JsonConvert.DeserializeObject<Dictionary<string, long>>(GetStringJsonBXHNew(type));
        return jsonMessage;
    }

    public void SetDataGameMenu(CommonVectorValue value)
    {
        DataIAPSceneMenu = new CommonVectorValue();
        DataIAPSceneMenu = value;
    }

    /// <summary>
    /// Returns null until SetDataGameMenu has stored a value. The first string must be a JSON array
    /// of packs.
    /// </summary>
    public InforPackSceneGame[] GetListPackIAPScene()
    {
        if (DataIAPSceneMenu != null)
        {
            string dataJson = fixJson(DataIAPSceneMenu.lstStringValue[0]);
            Debug.LogError("json pack  "+dataJson);
            InforPackSceneGame[] packIAP = JsonHelper.FromJson<InforPackSceneGame>(dataJson);

            return packIAP;
        }

        return null;
    }
}
