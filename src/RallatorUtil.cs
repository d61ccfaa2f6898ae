/*
 * Static helpers shared by the game screens. They cover list logging, VIP tier titles and star
 * images, avatar URLs, bet-level choice from a server list and the balance, dot-grouped numbers
 * with K/M/B suffixes, game titles and a seeded character rotation plus Base64. The rest are round
 * textures, random helpers and scene loading. Several helpers read shared state from
 * RallatorContext, StaticData and CommonPreference. The Android calls go through AndroidJavaClass
 * and return an empty string on any exception.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

public class RallatorUtil
{
	/// <summary>
	/// Adds a newline after every item and logs the result as one message; an empty list logs an
	/// empty string.
	/// </summary>
	public static void PrintListString (List<string> lstValue) 
	{
		string strValue = string.Empty;
		for (int i = 0; i < lstValue.Count; i++) {
			strValue = strValue + lstValue [i] + "\n";
		}
		Debug.Log (strValue);	
	}

	public static void PrintListLong(List<long> lstValue) 
	{
		string strValue = string.Empty;
		for (int i = 0; i < lstValue.Count; i++) {
			strValue = strValue + lstValue [i] + ",";
		}
		Debug.Log (strValue);	
	}

	public static void PrintListInt(List<int> lstValue) 
	{
		string strValue = string.Empty;
		for (int i = 0; i < lstValue.Count; i++) {
			strValue = strValue + lstValue [i] + ",";
		}
		Debug.Log (strValue);	
	}

	public static string GetVipTittleFromLevel(int vipLevel)
	{
		//0: Normal ,1: diamond, 2: gold, 3:silver
		string strVip = "Người chơi phổ thông";
		// Cases are matched by constant name, not by rank order of the numbers; 0 and any unlisted
		// level get the ordinary player title.
		switch (vipLevel) {
		case VIP_SILVER:
			strVip = "Vip Bạc";
			break;
		case VIP_GOLD:
			strVip = "Vip Vàng";
			break;
		case VIP_DIAMOND:
			strVip = "Vip Kim cương";
			break;			
		case VIP_BLACK_DIAMOND:
			strVip = "Vip Kim cương đen";
			break;
		case VIP_RUBY:
			strVip = "Vip Ruby";
			break;
        case VIP_JEWEL_RED:
            strVip = "Vip Hồng ngọc";
            break;
        case VIP_EMERALD_RED:
            strVip = "Vip Ngọc lục bảo đỏ";
            break;
        case VIP_EMERALD:
            strVip = "Vip Ngọc Bích";
            break;
        case VIP_QUEEN:
            strVip = "Vip Hoàng Hậu";
            break;
        case VIP_KING:
            strVip = "Vip Hoàng Đế";
            break;
		default:
			strVip = "Người chơi phổ thông";
			break;
		}
		return strVip;
	}

	public static string GetNetworkOperatorNameNative() {
		try
		{
			
			// Any failure here, for example when not running on Android, lands in the catch and
			// gives an empty string.
			AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");

			AndroidJavaObject javaClass = new AndroidJavaObject("com.weldarel.lib.GrepLib");

			string getCarrierName = javaClass.CallStatic<string>("getCarrierName", activity);

			// A null name from Java becomes an empty string, so this method never returns null.
			if (getCarrierName == null) {
				getCarrierName = string.Empty;
			}
			return getCarrierName;
		}
		catch(Exception)
		{
		}

		return string.Empty;

	}

	public static string GetDeviceId(UILabel lbl = null){

		string result = string.Empty;
		string gcmId = SystemInfo.deviceUniqueIdentifier;

		try
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
			// Asks Android for the telephony service and reads its device id; the Unity identifier
			// appears only in the optional label text. An exception returns an empty string and
			// leaves the label unchanged.
			AndroidJavaObject jo = activity.Call<AndroidJavaObject> ("getSystemService", "phone");

			var getDeviceId  = jo.Call<string> ("getDeviceId");

			result = getDeviceId;

			if (lbl != null) {
				lbl.text = string.Concat ("IMEI:", result, " - Unity ID: ", gcmId);
			}

			return getDeviceId;
		}
		catch(Exception)
		{
		}

		return string.Empty;

	}

	public static string GetVipImageNameFromLevel(int vipLevel)
	{
		// Star numbers follow tier rank: SILVER gives star1, GOLD star2, DIAMOND star3, and so on
		// up to KING star10. NORMAL gives an empty name, and any other value keeps star3.
		string strImageName = "star3";
		switch (vipLevel) {
		case VIP_NORMAL:
			strImageName = string.Empty;
			break;
		case VIP_SILVER:
			strImageName = "star1";
			break;
		case VIP_GOLD:
			strImageName = "star2";
			break;
		case VIP_DIAMOND:
			strImageName = "star3";
			break;
		case VIP_BLACK_DIAMOND:
			strImageName = "star4";
			break;
		case VIP_RUBY:
			strImageName = "star5";
			break;
		case VIP_JEWEL_RED:
			strImageName = "star6";
			break;
		case VIP_EMERALD_RED:
			strImageName = "star7";
			break;
		case VIP_EMERALD:
			strImageName = "star8";
			break;
		case VIP_QUEEN:
			strImageName = "star9";
			break;
		case VIP_KING:
			strImageName = "star10";
			break;
		}
		return strImageName;
	}

	public static int GetNextVipLevel(int vipLevel)
	{
		// Each tier maps to the next one up; KING and any unlisted value fall back to this SILVER
		// default.
		int intNextVipLevel = VIP_SILVER;
		switch (vipLevel) {
		case VIP_NORMAL:
			intNextVipLevel = VIP_SILVER;
			break;
		case VIP_SILVER:
			intNextVipLevel = VIP_GOLD;
			break;
		case VIP_GOLD:
			intNextVipLevel = VIP_DIAMOND;
			break;
		case VIP_DIAMOND:
			intNextVipLevel = VIP_BLACK_DIAMOND;
			break;
		case VIP_BLACK_DIAMOND:
			intNextVipLevel = VIP_RUBY;
			break;
		case VIP_RUBY:
            intNextVipLevel = VIP_JEWEL_RED;
			break;
		case VIP_JEWEL_RED:
			intNextVipLevel = VIP_EMERALD_RED;
			break;
		case VIP_EMERALD_RED:
			intNextVipLevel = VIP_EMERALD;
			break;
		case VIP_EMERALD:
			intNextVipLevel = VIP_QUEEN;
			break;
		case VIP_QUEEN:
			intNextVipLevel = VIP_KING;
			break;
		}
		return intNextVipLevel;
	}

	public static string GetNextVipImageNameFromLevel(int vipLevel)
	{
		// Returns the star image of the tier above, from star1 for NORMAL to star10 for QUEEN;
		// KING and unlisted values keep star0.
		string strImageName = "star0";
		switch (vipLevel) {
		case VIP_NORMAL:
			strImageName = "star1";
			break;
		case VIP_SILVER:
			strImageName = "star2";
			break;
		case VIP_GOLD:
			strImageName = "star3";
			break;
		case VIP_DIAMOND:
			strImageName = "star4";
			break;
		case VIP_BLACK_DIAMOND:
			strImageName = "star5";
			break;
		case VIP_RUBY:
			strImageName = "star6";
			break;
		case VIP_JEWEL_RED:
			strImageName = "star7";
			break;
		case VIP_EMERALD_RED:
			strImageName = "star8";
			break;
		case VIP_EMERALD:
			strImageName = "star9";
			break;
		case VIP_QUEEN:
			strImageName = "star10";
			break;
		}
		return strImageName;
	}

	public static string GenAvatarImageUrl(string avatarImageName, int w, int h)
	{
		if (avatarImageName == null || avatarImageName == string.Empty) {
			return string.Empty;
		}
        string strPrefixUrlAvatar = CommonPreference.GetInstance().GetPrefixUrlAvatar();
        // Rewrites one host name inside the configured prefix to another before the prefix is
        // used.
        strPrefixUrlAvatar = strPrefixUrlAvatar.Replace("legacy-avatar.example", "avatar-host.example");

		// Checked before the generic http test, because these addresses also start with http; they
		// get the large-size and redirect parameters.
		if (avatarImageName.Contains ("facebook.com")) {
			return string.Format("{0}?type=large&redirect=true&width={1}&height={2}", avatarImageName, w, h);
		} else if (avatarImageName.StartsWith ("http")) {
			return string.Format("{0}?width={1}&height={2}", avatarImageName, w, h);
		}

		// A bare image name is served from the prefix as width-height-name.jpg. Example: "abc" at
		// 100 by 100 gives prefix + "/100-100-abc.jpg".
		return string.Format(strPrefixUrlAvatar + "/{0}-{1}-{2}.jpg", w, h, avatarImageName);

	}

	public static string StretchListInt(List<int> lstInt)
	{
		// Every value is followed by ", ", so 1 and 2 give "1, 2, ", and an empty list gives an
		// empty string.
		string strListValue = string.Empty;

		foreach (int tempValue in lstInt) {
			strListValue = strListValue + tempValue + ", ";
		}	

		return strListValue;	
	}

	public static List<long> GetListBlind()
	{
		// Without server data, a fixed list of nine bet levels is returned whatever the balance.
		if(StaticData.lstblind == null)
		{
			List<long> listRes = new List<long>{ 500,2000, 5000,  10000, 30000,50000,100000, 150000,200000 };
			return listRes;
		}
		List<long> listBlind = null; //=> lst tra ve
		List<List<long>> lstListBlindRange = new List<List<long>>();
		List<long> lstI = new List<long>();

		int current = 0;
		// Splits the flat list into groups ended by -1. A group is either min, max, levels, or a
		// single value followed directly by -1, which marks a default group and stores -2 in place
		// of max. Example: 0, 100000, 500, 1000, -1, 7, -1, 2000, 5000, -1 gives [0, 100000, 500,
		// 1000] and [7, -2, 2000, 5000]. Values after the last -1 are dropped.
		while(current < StaticData.lstblind.Count)
		{
			if(StaticData.lstblind[current] != -1)
			{
				lstI.Add(StaticData.lstblind[current]);
				current += 1; 
			}
			else 
			{
				if(lstI.Count == 1) //Case don't have range
				{
					lstI.Add(-2);
					current += 1;
				}
				else
				{
					lstListBlindRange.Add(lstI);

					lstI = new List<long>();
					current += 1;// Mark end
				}
			}
		}	

		//Xet xem luoc cuoc nao nam trong range goc tien do => tra ve trong list nguoc lai
		for(int i = 0; i < lstListBlindRange.Count; i++)
		{
			// Groups are tried in order and the first hit wins. A default group returns its levels
			// at once, whatever the balance, so range groups after it are never reached. A range
			// group matches when the balance lies within min and max inclusive. With the example
			// above, a balance of 50000 gives 500, 1000 and 200000 gives 2000, 5000.
			if(lstListBlindRange[i][1] == -2)
			{
				// tra cuoc mac do
				listBlind = new List<long>();
				for(int j = 2; j < lstListBlindRange[i].Count; j++)
				{
					listBlind.Add(lstListBlindRange[i][j]);
				}
				return listBlind;
			}
			if(RallatorContext.GetInstance().balance >= lstListBlindRange[i][0] 
			   && RallatorContext.GetInstance().balance <= lstListBlindRange[i][1])
			{
				// tra cuoc theo dai tien
				listBlind = new List<long>();
				for(int j = 2; j < lstListBlindRange[i].Count; j++)
				{
					listBlind.Add(lstListBlindRange[i][j]);
				}
				return listBlind;
			}
		}

		// Stays null when no group matches, so callers must handle a missing list.
		return listBlind;
	}

	public static Texture2D old_CalculateRoundTexture(Texture2D sourceTex)
	{
		if (sourceTex == null) {
			return null;
		}
		
		int Wx, Hy;
		Wx = sourceTex.width;
		Hy = sourceTex.height;
		

		// Crops to a square whose side is the shorter dimension, reading pixels from the
		// bottom-left corner.
		int d = Wx;
		if (d > Hy) {
			d = Hy;
		}
		

		int r = d / 2;
		
		
		Texture2D target = new Texture2D(d, d, TextureFormat.ARGB32, false);
		
		float r2 = r * r;
		float cx = d / 2;
		float cy = d / 2;

		float fixedRange = 2;
		float fixedRange_2 = 3;
		float fixedRange_3 = 4;

		float x_2 = 0;

		// Squared radii for the rim band: pixels within 2, 3 or 4 units of the edge get alpha 0.8,
		// 0.85 or 0.9, and inner pixels keep their own alpha. Example: d = 100 gives r2 = 2500 and
		// thresholds 2304, 2209 and 2116, so a squared distance of 2400 gets 0.8.
		float range2 = (r - fixedRange) * (r - fixedRange);
		float range2_2 = (r - fixedRange_2) * (r - fixedRange_2);
		float range2_3 = (r - fixedRange_3) * (r - fixedRange_3);

		for (int y = 0; y < d; y++)
		{
			for (int x = 0; x < d; x++)
			{
				
				x_2 = (x - cx) * (x - cx) + (y - cy) * (y - cy);

				if (r2 >= x_2) {
					
					Color c = sourceTex.GetPixel(x, y);

					if (x_2 > range2) {
						c.a = 0.8f;
					} else if (x_2 > range2_2) {
						c.a = 0.85f;
					} else if (x_2 > range2_3) {
						c.a = 0.9f;
					}

					target.SetPixel(x, y, c);
					
				} else {
					// Corners outside the circle become fully transparent.
					target.SetPixel(x, y, Color.clear);
				}
				
			}
		}

		target.Apply();

		return target;

	}

	public static List<long> GetBlindFixedValue(long myBalance)
	{
		// Delegates to GetListBlind, where the range choice uses the balance held in
		// RallatorContext.
		return GetListBlind();
	}



	public static string FormatCurrencyToK (long value)
	{
		string result = string.Empty;

		// Integer division truncates, so 1999 gives "1K"; values below 1000, negatives included,
		// are printed unchanged.
		if (value >= 1000) {
			long temp = value / 1000;
			result = temp + "K";
		} else {
			result = value + string.Empty;
		}

		return result;

	}

	public static string FormatCurrency (long value)
	{
		// The digits are formatted without the sign and "-" is added afterwards, so the grouping
		// never sees the minus sign.
		string strValue = Math.Abs(value).ToString() + string.Empty;
		string prefix = value >= 0 ? string.Empty : "-";

		return prefix + FormatCurrency (strValue);
	}
	
	public static string FormatCurrency (string input)
	{
		string result = string.Empty;
		int count = 0;
		// Walks back from the last digit and emits a group every 3 digits or at the first
		// character. Example "1234567": "567", then "234.567", then "1.234.567". An empty input
		// gives an empty string.
		for (int i = input.Length-1; i >=0; i--) {
			count ++;
			
			if (count == 3 || i == 0) {
				string subStr = input.Substring (i, count);
				
				if (result == string.Empty) {
					result = subStr;
				} else {
					result = string.Format ("{0}.{1}", subStr, result);
				}
				
				count = 0;
			}
		}
		
		return result;
	}

	public static string FormatCurrency (string input, int num,int times)
	{
		string result = string.Empty;
		int count = 0;
		int countTimes = 0;
		for (int i = input.Length-1; i >=0; i--) {
			count ++;
			
			// Uses the same walk with groups of num digits, but only the first `times` separators
			// become dots and later groups are joined directly; times 0 puts a dot between every
			// group. Example: "12345" with num 2 and times 1 gives "45", then "23.45", then
			// "123.45".
			if (count == num || i == 0) {
				string subStr = input.Substring (i, count);
				
				if (result == string.Empty) {
					result = subStr;
				} else {

					if(countTimes < times || times == 0)
					{
						result = string.Format ("{0}.{1}", subStr, result);
					}
					else{
						result = string.Format ("{0}{1}", subStr, result);
					}

					
					countTimes++;
				}
				
				count = 0;
			}
		}
		
		return result;
	}




	public static string FormatCurrencyForBillion(string input)
	{
        string result;
        // Puts a dot before the last two characters, so "12345" becomes "123.45"; the input needs
        // at least two characters.
        result = input.Substring(0, input.Length - 2) + "." +  input.Substring(input.Length - 2, 2);
		
		return result;
	}

    public static string FormatCurrencyAndRoundUp (long value, long minRoundUp)
	{
		string prefix = string.Empty;

		if (value < 0) {
			prefix = "-";
		}
		string suffix = string.Empty;
		long checkedValue = Math.Abs (value);
		
		string strValue = string.Empty;
		int threeNumber = 3;
		bool isRoundUpBillion = false;

		// Values below minRoundUp are shown in full with dot grouping, so 12345678 gives
		// "12.345.678".
		if (checkedValue >= minRoundUp) {
			strValue = checkedValue.ToString ();
			
			//billion
			int length = strValue.Length;
			// Ten or more digits keep the leading length minus 7 digits, written with two decimals
			// as billions: 1234567890 keeps "123" and becomes "1.23B".
			if (length > 9) {
				threeNumber = 2;
				isRoundUpBillion = true;
				strValue = strValue.Substring (0, length - 7);
				suffix = "B";
			} else if (length == 9) {
				threeNumber = 2;
				isRoundUpBillion = true;
				strValue = strValue.Substring (0, length - 4);
				suffix = "M";
			} else if (length > 6) {
				threeNumber = 2;
				strValue = strValue.Substring (0, length - 4);
				suffix = "M";
			} else if (length > 3) {
				threeNumber = 3;
				strValue = strValue.Substring (0, length - 3);
				suffix = "K";
			}
			
		} else {
			strValue = checkedValue.ToString ();
			suffix = string.Empty;
		}

		return string.Format ("{0}{1}{2}", prefix, FormatCurrency (strValue, threeNumber, isRoundUpBillion ? 1 : 0), suffix);
	}

    public static string FormatCurrencyAndRoundUp(long value)
    {
        // With this default threshold, only values of nine or more digits are shortened.
        return RallatorUtil.FormatCurrencyAndRoundUp(value, 100000000);
    }


	public static List<int> ConvertListLongToInt(List<long> lstInput)
	{
		List<int> lstResult = new List<int>();

		foreach (long tempValue in lstInput) {
			// Long values outside the int range do not keep their value through this cast.
			lstResult.Add ((int)tempValue);
		}

		return lstResult;
	}

	public static List<long> ConvertListIntToLong(List<int> lstInput)
	{
		List<long> lstResult = new List<long>();
		
		foreach (int tempValue in lstInput) {
			lstResult.Add (tempValue);
		}
		
		return lstResult;
	}

	public static string GetGameTitleFromCode(string gameCode)
	{
		//Returntitle
		if (gameCode == "bacay") {
			return "Ba cây thường";
		} else if(gameCode == "phom"){
			return "Phỏm";
		}else if(gameCode == "tienlenmb"){
			return "Tiến lên miền Bắc";
		}else if(gameCode == "tienlenmn"){
			return "Tiến lên miền Nam";
		}else if(gameCode == "tienlenmnnhatantat"){
			return "TLMN nhất ăn tất";
		}else if(gameCode == "solotienlenmn"){
			return "TLMN SOLO";
		}  else if(gameCode == "tienlenmndc"){
			return "TLMN đếm lá";
		} else if(gameCode == "lieng"){
			return "Liêng";
		}else if(gameCode == "lieng9p"){
			return "Liêng 9 người";
		}else if(gameCode == "bing"){
			return "Mậu binh";
		}else if(gameCode == "sam"){
			return "Xâm";
		} else if(gameCode == "bacaychuong"){
			return "Ba cây chương";
		} else if(gameCode == "solotienlenmndc"){
			return "TLMN đếm lá SOLO";
		}else if(gameCode == "sololieng"){
			return "Liêng SOLO";
		}else if(gameCode == "solophom"){
			return "Phỏm SOLO";
		}else if(gameCode == "solosam"){
			return "Xâm SOLO";
		} else if(gameCode == "poker"){
			return "Poker";
		}else if(gameCode == "xocdia"){
			return "Xóc đĩa";
		}else if(gameCode == "xito"){
			return "Xì tố";
		}else if(gameCode == "baucua"){
			return "Bầu cua";
		}else if(gameCode == "catte"){
			return "Cát tê";
		}else if(gameCode == "taixiu"){
			return "Tài xỉu";
		}else if(gameCode == "bingnew"){
			return "Mb chi át";
		} else if(gameCode == "xoso"){
			return "Xổ số";
		}
		return "Unknown game";		
	}

	public static string GetShortGameTitleFromCode(string gameCode)
	{
		//Returntitle
		if (gameCode == "bacay") {
			return "Ba cây";
		} else if(gameCode == "phom"){
			return "Phỏm";
		}else if(gameCode == "tienlenmb"){
			return "TLMB";
		}else if(gameCode == "tienlenmn"){
			return "TLMN";
		}else if(gameCode == "tienlenmnnhatantat"){
			return "TLMN Nhất ăn tất";
		}else if(gameCode == "solotienlenmn"){
			return "TLMN Solo";
		}  else if(gameCode == "tienlenmndc"){
			return "TLMN DL";
		} else if(gameCode == "lieng"){
			return "Liêng";
		}else if(gameCode == "lieng9p"){
			return "Liêng 9 người";
		}else if(gameCode == "bing"){
			return "Mậu binh";
		}else if(gameCode == "sam"){
			return "Xâm";
		} else if(gameCode == "bacaychuong"){
			return "Ba cây chương";
		} else if(gameCode == "solotienlenmndc"){
			return "TLMN DL Solo";
		}else if(gameCode == "sololieng"){
			return "Liêng Solo";
		}else if(gameCode == "solophom"){
			return "Phỏm Solo";
		}else if(gameCode == "solosam"){
			return "Xâm Solo";
		} else if(gameCode == "poker"){
			return "Poker";
		}else if(gameCode == "xito"){
			return "Xì tố";
		}else if(gameCode == "xocdia"){
			return "Xóc đĩa";
		}else if(gameCode == "baucua"){
			return "Bầu cua";
		}else if(gameCode == "catte"){
			return "Cát tê";
		}else if(gameCode == "taixiu"){
			return "Tài xỉu";
		}else if(gameCode == "bingnew"){
			return "MB chi át";
		} else if(gameCode == "xoso"){
			return "Xổ số";
		}
		return "Unknown game";		
	}

	public static string EncryptNew (string password, int seedCode)
	{
		

		string strSeedCode = seedCode + string.Empty;
		// Only the first decimal digit of the seed sets the rotation, so seed 352 rotates by 3.
		int digitAt0 = int.Parse(strSeedCode[0] + string.Empty);
		string tempPass = password;
		
		// The password is rotated, Base64-encoded from UTF-8, and the encoded text is rotated
		// again by the same amount.
		tempPass = TransBase64String(tempPass, digitAt0);
		
		string encodedString = Base64Encode(tempPass);
		
		encodedString = TransBase64String(encodedString, digitAt0);
		
		return encodedString;
	}

	public static string TransBase64String (string input, int trans)
	{
		string output = input;
		
		if (input.Length != 4) {//With UDID
			// The last two characters stay in place and the rest rotate right by trans, so
			// "abcdef" with trans 1 gives "dabcef". Four-character inputs come back unchanged.
			int base64Length = input.Length - 2;
			
			char[] cResult = new char[base64Length];
			
			for (int i = 0; i < base64Length; i++) {
				char cTemp = output[i];
				int newIndex = (i + trans) % base64Length;
				
				if(newIndex < 0)
				{
					newIndex += base64Length;
				}
				cResult[newIndex] = cTemp;
			}
			
			output = new string(cResult) + input.Substring(base64Length);
		}
		
		return output;
	}
	
	public static string Base64Encode(string plainText) {      
		byte[] plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);     
		return System.Convert.ToBase64String(plainTextBytes);    
	}

	public static Texture2D CalculateTexture (int h, int w, float r, float cx, float cy, Texture2D sourceTex)
	{
		// Reads the source into one flat array; the loop treats entry i as row i / w and column i
		// % w, so the source must hold at least h * w pixels.
		Color[] c1 = sourceTex.GetPixels (0, 0, sourceTex.width, sourceTex.height);
		
		Texture2D outputTex = new Texture2D (h, w);
		
		
		for (int i = 0; i < h * w; i++) {
			
			int x = Mathf.FloorToInt (i / w);
			int y = Mathf.FloorToInt (i - x * w);
			
			
			// Pixels within radius r of (cx, cy) keep their colour, and all others become
			// transparent.
			if (r * r >= (y - cx) * (y - cx) + (x - cy) * (x - cy)) {
				
				outputTex.SetPixel (y, x, c1[i]);
				
			} else {
				outputTex.SetPixel (y, x, Color.clear);
			}
			
		}
		
		
		outputTex.Apply ();
		
		return outputTex;
	}

	public static bool DisableGame(string game) {
		// A missing list means nothing is disabled. Matching here is exact equality, unlike
		// IsContainInStupidList, which tests substrings.
		if (RallatorContext.GetInstance().lstDisableGame == null) {
			return false;
		}
		for (int i = 0; i < RallatorContext.GetInstance().lstDisableGame.Count; i++) {
			if (RallatorContext.GetInstance().lstDisableGame[i].Equals(game)) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Tier rank for stars and next-tier steps runs SILVER, GOLD, DIAMOND, BLACK_DIAMOND, RUBY,
	/// JEWEL_RED, EMERALD_RED, EMERALD, QUEEN, KING, which is not numeric order.
	/// </summary>
	private const int VIP_JEWEL_RED = 6;
	private const int VIP_RUBY = 5;
	private const int VIP_BLACK_DIAMOND = 4;
	private const int VIP_DIAMOND = 1;
	private const int VIP_GOLD = 2;
	private const int VIP_SILVER = 3;
	private const int VIP_NORMAL = 0;


    private const int VIP_EMERALD_RED = 7;
    private const int VIP_EMERALD = 8;
    private const int VIP_QUEEN = 9;
    private const int VIP_KING = 10;





	public static string FormatUsername(string username) {
		if (username.Length > 10) {
			return username.Substring(0, 10) + "...";
		}
		return username;
	}
	
	public static bool IsFacebookUser(string username) {
		// Requires at least 5 characters, the prefix "fb" and a third character from 0 to 8.
		if (username.Length < 5) {
			return false;
		}
		
		if (!username.StartsWith("fb")) {
			return false;
		}
		
		char[] cfullUsername = username.ToCharArray();
		char[] cCheck = "012345678".ToCharArray();
		
		char cTemp = cfullUsername[2];
		
		foreach (char tempChar in cCheck) {
			if (cTemp.Equals(tempChar)) {
				
				return true;
			}
		}
		
		return false;
		
	}

	public static float GenRandomFloat (float from , float to)
	{
		return UnityEngine.Random.Range (from, to);
	}

	public static int GetRandomInt (int from , int to)
	{
        if (to <= from)
        {
            return from;
        }
		// Unity's int Range leaves out its upper bound, so for 1 and 3 it draws 100 to 398, and
		// dividing by 100 gives 1, 2 or 3. When to is not above from, from is returned without
		// drawing.
		int fromInt = from * 100;
		int toInt = (to + 1) * 100 - 1;

		int result = UnityEngine.Random.Range (fromInt, toInt);

		int aa = result / 100;

		return aa;
	}

	public static bool GetAChance (int percent)
	{
		// The int overload draws 0 to 99, so percent 30 succeeds 30 times in 100; 0 or less never
		// succeeds and 100 or more always does.
		float rnd = UnityEngine.Random.Range (0, 100);
		
		if (rnd < percent) {
			return true;
		}
		return false;
	}


	public static void AddAlphaEffectToObject (GameObject go, float duration = 0.6f)
	{
		UITexture uiTexture = go.GetComponent<UITexture> ();
		UISprite uiSprite = go.GetComponent<UISprite> ();
		UI2DSprite ui2dSprite = go.GetComponent <UI2DSprite> ();

		// Objects with none of the three widget types are left untouched.
		if (uiTexture == null && uiSprite == null && ui2dSprite == null) {
			return;
		}

		
		// An existing TweenAlpha is rewound, so repeated calls restart the fade instead of adding
		// another tween.
		TweenAlpha tweenAlpha = go.GetComponent<TweenAlpha> ();
		
		if (tweenAlpha == null) {
			tweenAlpha = go.AddComponent<TweenAlpha> ();
		} else {
			tweenAlpha.ResetToBeginning ();
		}
		
		tweenAlpha.from = 0;
		tweenAlpha.to = 1;
		tweenAlpha.duration = duration;
		
		tweenAlpha.PlayForward ();
	}

	
	public static DateTime ConvertLongToDateTime(long value)
	{
		// AddHours(7) -> LocalTimeZone
		TimeSpan ts = TimeSpan.FromMilliseconds(value);
		
		// Milliseconds are added to the epoch moved forward seven hours, so 0 gives 07:00 on the
		// epoch day; the result's Kind is Unspecified.
		DateTime wrongDatetime = new DateTime(1970, 1, 1).AddHours(7) + ts;
		
		return wrongDatetime;
	}
	
	public static int [] GetDiceValueFromInt (int value)
	{
		// Splits a three-digit number into its digits, so 456 gives 4, 5, 6; for larger values,
		// everything above the tens lands in the first entry.
		int beginValue = value / 100;
		
		int endValue = (value % 100) / 10;
		
		int sapValue = (value % 100) % 10;
		
		
		return new int[] {beginValue, endValue, sapValue};
	} 

	public static bool IsHideKoinTransfer()
	{
		if(IsContainInStupidList("transferKoin", true))
		{
			return true;
		}
		return false;
	}

	public static bool IsHideSafeBox()
	{
		if(IsContainInStupidList("safeBox", true))
		{
			return true;
		}
		return false;
	}

	private static bool IsContainInStupidList(string game, bool debug = false)
	{
		System.Collections.Generic.List<string> lstStr = RallatorContext.GetInstance().lstDisableGame;
		if(lstStr == null || lstStr.Count == 0)
		{
			if(debug){
				Debug.Log("----- Null lst disable game");

			}
			return false;
		}
		for(int i = 0; i < lstStr.Count; i++)
		{
			string tmp = lstStr[i];
			// An entry matches when the searched name appears anywhere inside it.
			if(tmp.Contains(game))
			{
				return true;
			}
		}
		
		return false;
	}

	public static void LoadScene(string sceneName)
	{
	    if(RallatorContext.GetInstance().mCurrentScence != null)
		{
			// Flags the current scene object before Application.LoadLevel starts the new scene;
			// with no current scene, only the load happens.
			RallatorContext.GetInstance().mCurrentScence.mOnChangeScene = true;
		}
		
		Application.LoadLevel(sceneName);

    }



}
