/*
 * Decodes incoming K2Packet messages by service id and writes the results into the shared
 * RallatorContext singleton or into StaticData. ProcessPacket handles a handful of ids itself:
 * pong replies, login responses, bit flags, blind ranges, and payment and price tables. For these
 * it deserializes the body with PbMethodSerializer and reads flat CommonVectorValue lists by
 * position. Every other id goes to GetKEventFromData, which combines GetTypeOfProtoFromServiceId
 * (which proto to decode) with GetEventIdFromServiceId (which event id to raise), and the
 * resulting KEvent is passed to RallatorContext.ProcessKEvent. An exception that escapes the
 * dispatch is logged and disconnects the session socket.
 */
using rallator.proto;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Holds no fields. Every result is written to RallatorContext or StaticData, so one instance can
/// serve any number of packets.
/// </summary>
public class InputHandler
{
	public InputHandler()
	{
	}

	/// <summary>
	/// The switch is checked before the generic mapping. Ids such as 1, 91 and 152 are handled here
	/// even though GetTypeOfProtoFromServiceId also lists them. Packets built with the one-argument
	/// K2Packet constructor have a null body, and new MemoryStream(null) throws. So only ids that
	/// never reach a MemoryStream here (253 and the generic path) can arrive without a body.
	/// </summary>
	public void ProcessPacket(K2Packet packet)
	{
		// Any exception inside the switch counts as fatal for the connection. This includes an
		// index on a list too short for the expected layout, or a failed cast. Parse methods with
		// their own try/catch swallow their errors instead.
		try
		{
            switch (packet.serviceId)
            {
                // Reads the first int and the first string of the vector. Both lists need at least
                // one element, or indexing throws and the outer catch disconnects.
                case 20005:
                    {
                        using (MemoryStream memoryStream = new MemoryStream(packet.body))
                        {
                            PbMethodSerializer pbMethodSerializer = new PbMethodSerializer();
                            CommonVectorValue commonVectorValue = (CommonVectorValue)pbMethodSerializer.Deserialize(memoryStream, null, typeof(CommonVectorValue));
                            // The value arrives as a long. The unchecked cast keeps only its low
                            // 32 bits.
                            int bitOn = (int)commonVectorValue.lstIntValue[0];
                            RallatorContext.GetInstance().bitOn = bitOn;
                            string bitHelp = commonVectorValue.lstStringValue[0];
                            RallatorContext.GetInstance().bitHelp = bitHelp;
                            Debug.Log("bit on = " + bitOn);
                        }

                        break;
                    }
                // Carries no payload to decode. It is answered at once with a pong through the
                // current session.
                case 253:
                    RallatorContext.GetInstance().session.SendPong();
                    break;
                // hasKM is copied before branching, so isKoinOnSale is updated whether or not a
                // seed is present. When genSeed is set, the seed code is sent back through
                // TransmitAuth and no login event is raised from this packet.
                case 3007:
                    {
                        using (MemoryStream memoryStream = new MemoryStream(packet.body))
                        {
                            PbMethodSerializer pbMethodSerializer = new PbMethodSerializer();
                            LoginResponse loginResponse = (LoginResponse)pbMethodSerializer.Deserialize(memoryStream, null, typeof(LoginResponse));
                            RallatorContext.GetInstance().isKoinOnSale = loginResponse.hasKM;
                            // Unlike the else branch, this branch assigns and iterates
                            // lstDisableGame without checking it for null first.
                            if (loginResponse.genSeed)
                            {
                                Debug.Log("-------- Login with seed code: SERVICE_GET_RESUME_INFO " + loginResponse.seedCode);
                                RallatorContext.GetInstance().session.TransmitAuth(loginResponse.seedCode);
                                RallatorContext.GetInstance().lstDisableGame = loginResponse.lstDisableGame;
                                List<string> lstDisableGame = loginResponse.lstDisableGame;
                                foreach (string disabledGame in lstDisableGame)
                                {
                                    Debug.Log("----- disable game:" + disabledGame + " <<<<<<<<< ????? <<<<<<<<< ????? <<<<<<<<< ????? ");
                                }
                            }
                            else
                            {
                                Debug.Log("----- SEVICE GET RESUME 2");
                                if (loginResponse.lstDisableGame != null)
                                {
                                    RallatorContext.GetInstance().lstDisableGame = loginResponse.lstDisableGame;
                                    List<string> lstDisableGame = loginResponse.lstDisableGame;
                                    foreach (string disabledGame in lstDisableGame)
                                    {
                                        Debug.Log("----- disable game:" + disabledGame + " <<<<<<<<< ????? <<<<<<<<< ????? <<<<<<<<< ????? ");
                                    }
                                }
                            }
                        }

                        break;
                    }
                // The string list must hold at least three entries, because indexes 1 and 2 are
                // read.
                case 3006:
                    {
                        using (MemoryStream memoryStream = new MemoryStream(packet.body))
                        {
                            PbMethodSerializer pbMethodSerializer = new PbMethodSerializer();
                            CommonVectorValue commonVectorValue = (CommonVectorValue)pbMethodSerializer.Deserialize(memoryStream, null, typeof(CommonVectorValue));
                            List<string> lstStringValue = commonVectorValue.lstStringValue;
                            string text = lstStringValue[1];
                            string text2 = lstStringValue[2];
                        }

                        break;
                    }
                // With genSeed set, the client answers with TransmitAuth and stops there. Without
                // it, the disabled-game list is stored when present, and the response is raised as
                // a login event. Unlike 3007, this case never touches isKoinOnSale.
                case 1:
                    {
                        using (MemoryStream memoryStream = new MemoryStream(packet.body))
                        {
                            PbMethodSerializer pbMethodSerializer = new PbMethodSerializer();
                            LoginResponse loginResponse = (LoginResponse)pbMethodSerializer.Deserialize(memoryStream, null, typeof(LoginResponse));
                            if (loginResponse.genSeed)
                            {
                                Debug.Log("-------- Login with seed code: SERVICE_LOGIN " + loginResponse.seedCode);
                                RallatorContext.GetInstance().session.TransmitAuth(loginResponse.seedCode);
                                if (loginResponse.lstDisableGame != null)
                                {
                                    RallatorContext.GetInstance().lstDisableGame = loginResponse.lstDisableGame;
                                    List<string> lstDisableGame = loginResponse.lstDisableGame;
                                    foreach (string disabledGame in lstDisableGame)
                                    {
                                        Debug.Log("----- disable game:" + disabledGame + " <<<<<<<<< ????? <<<<<<<<< ????? <<<<<<<<< ????? ");
                                    }
                                }
                            }
                            else
                            {
                                if (loginResponse.lstDisableGame != null)
                                {
                                    RallatorContext.GetInstance().lstDisableGame = loginResponse.lstDisableGame;
                                    List<string> lstDisableGame = loginResponse.lstDisableGame;
                                    foreach (string disabledGame in lstDisableGame)
                                    {
                                        Debug.Log("----- disable game:" + disabledGame + " <<<<<<<<< ????? <<<<<<<<< ????? <<<<<<<<< ????? ");
                                    }
                                }

                                Debug.Log("-------- Received login event");
                                // Arguments follow the (eventId, proto, serviceId) order used in
                                // GetKEventFromData: event id 2 with the decoded response, tagged
                                // with service id 1.
                                KEvent kEvent = new KEvent(2, loginResponse, 1);
                                RallatorContext.GetInstance().ProcessKEvent(kEvent);
                            }
                        }

                        break;
                    }
                // The raw list goes to StaticData.lstblind unchanged. It is also split into
                // groups, each ended by -1 and laid out as min, max, then fixed values. Example:
                // [100, 500, 10, 20, -1, 500, 2000, 50, -1] gives {100..500, [10, 20]} and
                // {500..2000, [50]}.
                case 152:
                    {
                        using (MemoryStream memoryStream = new MemoryStream(packet.body))
                        {
                            PbMethodSerializer pbMethodSerializer = new PbMethodSerializer();
                            CommonVectorValue commonVectorValue = (CommonVectorValue)pbMethodSerializer.Deserialize(memoryStream, null, typeof(CommonVectorValue));
                            List<long> lstIntValue = commonVectorValue.lstIntValue;
                            StaticData.lstblind = lstIntValue;
                            List<BlindRange> blindRanges = new List<BlindRange>();
                            List<long> buffer = new List<long>();
                            for (int i = 0; i < lstIntValue.Count; i++)
                            {
                                long value = lstIntValue[i];
                                // A -1 closes a group only once at least three values are buffered
                                // (min, max and one fixed value). An earlier -1 is kept as an
                                // ordinary value. Values after the last closing -1 are never
                                // turned into a range.
                                if (buffer.Count >= 3 && value == -1)
                                {
                                    BlindRange blindRange = new BlindRange();
                                    blindRange.minBalance = buffer[0];
                                    blindRange.maxBalance = buffer[1];
                                    // Drops min and max so that only the fixed values remain to be
                                    // copied into lstFixedValue.
                                    buffer.RemoveRange(0, 2);
                                    List<long> lstFixedValue = blindRange.lstFixedValue;
                                    lstFixedValue.AddRange(buffer);
                                    blindRanges.Add(blindRange);
                                    // Starts the next group with an empty buffer. The finished
                                    // range already holds its own copy of the fixed values through
                                    // AddRange.
                                    buffer = new List<long>();
                                }
                                else
                                {
                                    buffer.Add(value);
                                }
                            }

                            // Replaces the whole list each time. An empty or unterminated input
                            // therefore leaves an empty list.
                            RallatorContext.GetInstance().mLstBlindRange = blindRanges;
                        }

                        break;
                    }
                // This case and the four after it share one pattern: decode a CommonVectorValue
                // and hand it to a dedicated parser that stores the result in RallatorContext.
                case 20001:
                {
                    using (MemoryStream memoryStream = new MemoryStream(packet.body))
                    {
                        PbMethodSerializer pbMethodSerializer = new PbMethodSerializer();
                        CommonVectorValue proto = (CommonVectorValue)pbMethodSerializer.Deserialize(memoryStream, null, typeof(CommonVectorValue));
                        this.ParsePriceLegend(proto);
                    }

                    break;
                }
                // ParsePaymentData has no try/catch of its own. A short list here reaches the
                // outer catch and disconnects, unlike the other parsers, which log and carry on.
                case 3011:
                {
                    using (MemoryStream memoryStream = new MemoryStream(packet.body))
                    {
                        PbMethodSerializer pbMethodSerializer = new PbMethodSerializer();
                        CommonVectorValue proto = (CommonVectorValue)pbMethodSerializer.Deserialize(memoryStream, null, typeof(CommonVectorValue));
                        this.ParsePaymentData(proto);
                    }

                    break;
                }
                case 20004:
                {
                    using (MemoryStream memoryStream = new MemoryStream(packet.body))
                    {
                        PbMethodSerializer pbMethodSerializer = new PbMethodSerializer();
                        CommonVectorValue proto = (CommonVectorValue)pbMethodSerializer.Deserialize(memoryStream, null, typeof(CommonVectorValue));
                        this.ParseIAP(proto);
                    }

                    break;
                }
                case 30004:
                {
                    using (MemoryStream memoryStream = new MemoryStream(packet.body))
                    {
                        PbMethodSerializer pbMethodSerializer = new PbMethodSerializer();
                        CommonVectorValue proto = (CommonVectorValue)pbMethodSerializer.Deserialize(memoryStream, null, typeof(CommonVectorValue));
                        this.ParseLogNap(proto);
                    }

                    break;
                }
                case 30002:
                {
                    using (MemoryStream memoryStream = new MemoryStream(packet.body))
                    {
                        PbMethodSerializer pbMethodSerializer = new PbMethodSerializer();
                        CommonVectorValue proto = (CommonVectorValue)pbMethodSerializer.Deserialize(memoryStream, null, typeof(CommonVectorValue));
                        this.ParseQuyenLoi(proto);
                    }

                    break;
                }
                // Goes through the generic mapping (type CommonVectorValue, event 29). The
                // resulting event is also stored in StaticData.kEventTimePlay, and that assignment
                // runs whether or not the event is null.
                case 91:
                    {
                        int serviceId = packet.serviceId;
                        KEvent kEventFromData = this.GetKEventFromData(serviceId, packet.body);
                        if (kEventFromData != null)
                        {
                            RallatorContext.GetInstance().ProcessKEvent(kEventFromData);
                        }

                        StaticData.kEventTimePlay = kEventFromData;
                        break;
                    }
                // Every id not listed above is turned into a KEvent through the two mapping
                // tables. Id 63994 only adds a log line before the same dispatch.
                default:
                    {
                        int serviceId = packet.serviceId;
                        KEvent kEventFromData = this.GetKEventFromData(serviceId, packet.body);
                        if (kEventFromData != null)
                        {
                            if (serviceId == 63994)
                            {
                                Debug.Log("------------ Send event msg popup to scene");
                            }

                            RallatorContext.GetInstance().ProcessKEvent(kEventFromData);
                        }
                        else
                        {
                            Debug.Log("----------- Not parse service package:  " + packet.serviceId);
                        }

                        break;
                    }
            }
		}
		catch (Exception ex)
		{
			Debug.Log("------ Error process packet: " + ex.Message + "\\n" + ex.StackTrace);
			// Any failure while handling a single packet ends the socket connection.
			RallatorContext.GetInstance().session.DisconnectSocket();
		}
	}

	/// <summary>
	/// Builds one IapLegend per int entry. The string at the same index is a multiplier, and the
	/// second value is the int times that multiplier. Example: ints [10000, 20000] with strings
	/// ["2"] gives (10000, 20000) and (20000, 20000). The second entry has no string, so it
	/// defaults to "1". Errors are logged, and the previous list is kept because the assignment
	/// comes last.
	/// </summary>
	private void ParseIAP(CommonVectorValue proto)
	{
		try
		{
			List<long> lstIntValue = proto.lstIntValue;
			List<string> lstStringValue = proto.lstStringValue;
			List<IapLegend> iapLegends = new List<IapLegend>();
			for (int i = 0; i < lstIntValue.Count; i++)
			{
				long baseAmount = lstIntValue[i];
				long bonus = baseAmount;
				int multiplier = 1;
				string str = "1";
				// Equivalent to i < Count: the string list may be shorter than the int list.
				if (lstStringValue.Count - 1 >= i)
				{
					str = lstStringValue[i];
				}
				// A failed TryParse writes 0 to multiplier and overrides the initial 1, so a
				// non-numeric string gives a second value of 0.
				int.TryParse(str, out multiplier);
				bonus = baseAmount * multiplier;
				Debug.Log("------- Ty gia iap: " + baseAmount + " - km:" + bonus);
				iapLegends.Add(new IapLegend(baseAmount, bonus));
			}
			RallatorContext.GetInstance().mLstIapLegend = iapLegends;
		}
		catch (Exception ex)
		{
			Debug.Log(ex.Message);
		}
	}

	/// <summary>
	/// Expected layout: ints are [theCao, mobi, xsolla, iap] followed by (cash, step) pairs, and
	/// strings are [html] followed by (syntax, target, simTypes) triples. With n = (intCount - 4) /
	/// 2 entries, the string list needs at least 1 + 3n items. Example: 9 ints give n = 2, the odd
	/// last int is ignored, and 7 strings are required.
	/// </summary>
	private void ParsePaymentData(CommonVectorValue proto)
	{
		List<long> lstIntValue = proto.lstIntValue;
		List<string> lstStringValue = proto.lstStringValue;
		PaymentInfo paymentInfo = new PaymentInfo();
		paymentInfo.mHtmlTyGia = lstStringValue[0];
		// htmlTygia is set before the rest is parsed. If a later index fails, the context holds
		// the new html alongside the old mPaymentInfo.
		RallatorContext.GetInstance().htmlTygia = paymentInfo.mHtmlTyGia;
		int theCaoStatus = (int)lstIntValue[0];
		int mobiStatus = (int)lstIntValue[1];
		int isXsollaActive = (int)lstIntValue[2];
		int iapStatus = (int)lstIntValue[3];
		Debug.Log("------- Mobi status:" + mobiStatus);
		Debug.Log("------ iap status: " + iapStatus);
		// The arguments are passed in a different order than they were read: xsolla first, then
		// mobi, then theCao.
		paymentInfo.SetTheCaoStatus(isXsollaActive, mobiStatus, theCaoStatus);
		paymentInfo.mIapStatus = iapStatus;
		Debug.Log("------ Num sms = :" + (lstIntValue.Count - 4) / 2);
		for (int i = 0; i < (lstIntValue.Count - 4) / 2; i++)
		{
			// Int pairs start after the four status values, so entry i reads indexes 4 + 2i and 5
			// + 2i. String triples start after the html, at 1 + 3i.
			int cashToak = (int)lstIntValue[4 + i * 2];
			int step = (int)lstIntValue[4 + i * 2 + 1];
			string syntax = lstStringValue[1 + i * 3];
			string smsTarget = lstStringValue[1 + i * 3 + 1];
			string simTypes = lstStringValue[1 + i * 3 + 2];
			PaymentInfo.SmsInfo smsInfo = new PaymentInfo.SmsInfo(syntax, cashToak, smsTarget, simTypes, step);
			Debug.Log("------- SMS syntax: " + syntax + " , " + cashToak);
			paymentInfo.AddSmsInfo(smsInfo);
		}
		RallatorContext.GetInstance().mPaymentInfo = paymentInfo;
	}

	/// <summary>
	/// Stores the first string as htmlLognap. An empty list throws, and the error is logged,
	/// leaving the previous value in place.
	/// </summary>
	private void ParseLogNap(CommonVectorValue proto)
	{
		try
		{
			List<string> lstStringValue = proto.lstStringValue;
			RallatorContext.GetInstance().htmlLognap = lstStringValue[0];

			Debug.Log("================> log nap" + RallatorContext.GetInstance().htmlLognap);
		}
		catch (Exception ex)
		{
			Debug.Log(ex.Message);
		}
	}

	/// <summary>
	/// strings[0] is an intro text, and strings[1..] holds one benefit per VIP level, in the same
	/// order as the int list. Each level becomes a line "title: benefit". Example: ints [1, 2] with
	/// strings [intro, A, B] give intro, a fixed header, then "title1: A" and "title2: B". The
	/// string list needs at least ints.Count + 1 items.
	/// </summary>
	private void ParseQuyenLoi(CommonVectorValue proto)
	{
		try
		{
			List<string> lstStringValue = proto.lstStringValue;
			List<long> lstIntValue = proto.lstIntValue;
			string benefitLines = string.Empty;
			int index = 1;
			foreach (long vipLevel in lstIntValue)
			{
				string vipTittleFromLevel = RallatorUtil.GetVipTittleFromLevel((int)vipLevel);
				string vipImageNameFromLevel = RallatorUtil.GetVipImageNameFromLevel((int)vipLevel);
				// index starts at 1 to skip the intro text at position 0, and it advances once per
				// VIP level.
				string benefit = lstStringValue[index];
				index++;
				string previousLines = benefitLines;
				benefitLines = previousLines + string.Empty + vipTittleFromLevel + ": " + benefit + "\n";
			}
			string text = lstStringValue[0] + "\n\nBảng mô tả quyền lợi các VIP khi nạp tiền (Sắp xếp từ thấp lên cao)\n\n" + benefitLines + string.Empty;
			RallatorContext.GetInstance().htmlQuyenloi = text;
			Debug.Log("================> log quyen loi" + text);
		}
		catch (Exception ex)
		{
			Debug.Log(ex.Message);
		}
	}

	/// <summary>
	/// Reads a list with index 0 skipped, then numeric (price, koin) pairs up to a "card" marker,
	/// then card pairs to the end of the list. Separately, the last "xsolla" entry anchors three
	/// html strings that follow it. On any error the message is logged, and the legends not yet
	/// assigned keep their previous values.
	/// </summary>
	private void ParsePriceLegend(CommonVectorValue proto)
	{
		try
		{
			List<string> lstStringValue = proto.lstStringValue;
			int num = 0;
			int cardIndex = -1;
			int afterXsollaIndex = -1;
			// The loop does not stop at a match, so the last "xsolla" entry wins. If there is
			// none, afterXsollaIndex stays -1 and the reads below use indexes 0, 1 and 2.
			for (int i = num + 1; i < lstStringValue.Count; i++)
			{
				if (lstStringValue[i].Equals("xsolla"))
				{
					afterXsollaIndex = i + 1;
				}
			}
            // These read the entries two, three and four places after "xsolla". Only the fourth,
            // htmlNewCard, is stored.
            string htmlTyGia = lstStringValue[afterXsollaIndex + 1];
            string htmlLogNapAll = lstStringValue[afterXsollaIndex + 2];
            string htmlNewCard = lstStringValue[afterXsollaIndex + 3];
            RallatorContext.GetInstance().htmlNewCard = htmlNewCard;
			List<long> smsLegend = new List<long>();
			// Example: [x, 10000, 100, 20000, 200, card, ...]. j = 1 adds (10000, 100). j = 3 adds
			// (20000, 200), then sees "card" at 5, so cardIndex becomes 5. A pair must be followed
			// by a marker entry, or reading j + 2 runs past the end.
			for (int j = num + 1; j < lstStringValue.Count; j += 2)
			{
				string priceText = lstStringValue[j];
				string koinText = lstStringValue[j + 1];
				long price = long.Parse(priceText);
				long koin = long.Parse(koinText);
				smsLegend.Add(price);
				smsLegend.Add(koin);
				string marker = lstStringValue[j + 2];
				if (marker == "card")
				{
					cardIndex = j + 2;
					break;
				}
			}
			RallatorContext.GetInstance().lstSmsLegend = smsLegend;
			List<long> cardLegend = new List<long>();
			// Parses every remaining pair up to the end of the list. A non-numeric entry makes
			// long.Parse throw, and an odd leftover makes k + 1 out of range. Either one leaves
			// lstCardLegend unchanged, while lstSmsLegend has already been assigned.
			for (int k = cardIndex + 1; k < lstStringValue.Count; k += 2)
			{
				string value3 = lstStringValue[k];
				string value4 = lstStringValue[k + 1];
				long item3 = long.Parse(value3);
				long item4 = long.Parse(value4);
				cardLegend.Add(item3);
				cardLegend.Add(item4);
			}
			RallatorContext.GetInstance().lstCardLegend = cardLegend;
		}
		catch (Exception ex)
		{
			Debug.Log(ex.Message);
		}
	}

	/// <summary>
	/// With no body, or when no proto type is mapped, the event carries only the event id and the
	/// service id. Otherwise the body is deserialized into the mapped type. An id missing from the
	/// event table gets event id -1.
	/// </summary>
	private KEvent GetKEventFromData(int serviceId, byte[] data)
	{
		if (data == null)
		{
			int eventIdFromServiceId = this.GetEventIdFromServiceId(serviceId);
			return new KEvent(eventIdFromServiceId, serviceId);
		}
		using (MemoryStream memoryStream = new MemoryStream(data))
		{
			PbMethodSerializer pbMethodSerializer = new PbMethodSerializer();
			int eventIdFromServiceId = this.GetEventIdFromServiceId(serviceId);
			Type typeOfProtoFromServiceId = this.GetTypeOfProtoFromServiceId(serviceId);
			// A null type comes from ids mapped explicitly to null (249, 58931), from id 4 and
			// from unknown ids. In these cases the body bytes are not decoded.
			if (typeOfProtoFromServiceId == null)
			{
				return new KEvent(eventIdFromServiceId, serviceId);
			}
			object proto = pbMethodSerializer.Deserialize(memoryStream, null, typeOfProtoFromServiceId);
			KEvent result = new KEvent(eventIdFromServiceId, proto, serviceId);
			return result;
		}
	}

	/// <summary>
	/// The returned type must match what PbMethodSerializer expects for that service's body. This
	/// table is independent of GetEventIdFromServiceId, so a new service needs an entry in both.
	/// For example, 90 has a type but no event id, and 3016 has an event id but no type.
	/// </summary>
	private Type GetTypeOfProtoFromServiceId(int serviceId)
	{
		Type result = null;
		switch (serviceId)
		{
		case 45:
			return typeof(GameTopUser);
		case 150:
			return typeof(InitInfoResponse);
		case 90:
		case 1:
			return typeof(LoginResponse);
		case 5:
		case 354:
			return typeof(ListGambTableResponse);
		case 4:
			break;
		case 51:
			return typeof(JoinTableResponse);
		case 62:
			return typeof(GambResultResponse);
		case 58:
			return typeof(PhomListBo);
		case 61:
			// The proto type for 61 depends on the game selected in the context when the packet
			// arrives: CommonVectorValue for "catte", PhomSendCardResponse otherwise.
			if (RallatorContext.GetInstance().currentGameCode == "catte")
			{
				return typeof(CommonVectorValue);
			}
			return typeof(PhomSendCardResponse);
		case 10:
			return typeof(User);
		case 30:
			return typeof(ListUserResponse);
		case 3517:
		case 12:
			return typeof(ListMessageResponse);
		case 247:
			return typeof(GambPlayerResult);
		case 3611:
			return typeof(CommonString);
		case 3615:
			return typeof(CommonVectorValue);
		case 3616:
			return typeof(CommonVectorValue);
		case 63000:
			return typeof(CommonString);
		case 50:
		case 52:
		case 53:
		case 54:
		case 55:
		case 56:
		case 57:
		case 69:
		case 70:
		case 72:
		case 76:
		case 78:
		case 85:
		case 86:
		case 87:
		case 88:
		case 89:
		case 91:
		case 96:
		case 97:
		case 98:
		case 99:
		case 3500:
		case 3504:
		case 3505:
		case 3507:
		case 3508:
		case 3509:
		case 3510:
		case 3511:
		case 3512:
		case 3513:
		case 3514:
		case 3518:
		case 3520:
		case 3521:
		case 3522:
		case 3527:
		case 3528:
		case 3539:
		case 0:
		case 15:
		case 16:
		case 17:
		case 22:
		case 29:
		case 33:
		case 35:
		case 38:
		case 41:
		case 501:
		case 506:
		case 507:
		case 508:
		case 510:
		case 511:
		case 516:
		case 518:
		case 519:
		case 197:
		case 198:
		case 199:
		case 200:
		case 201:
		case 202:
		case 205:
		case 206:
		case 208:
		case 209:
		case 243:
		case 244:
		case 245:
		case 246:
		case 248:
		case 255:
		case 3009:
		case 63999:
		case 152:
		case 319:
		case 320:
		case 323:
		case 23801:
		case 23802:
		case 58005:
		case 58006:
		case 3380:
		case 3381:
		case 3605:
		case 3606:
		case 30000:
		case 30001:
		case 222:
		case 3014:
		case 3030:
			return typeof(CommonVectorValue);
		case 3555:
			return typeof(CommonVectorValue);
		case 58007:
		case 58930:
		case 3624:
			return typeof(CommonVectorValue);
		case 49:
		case 3523:
		case 3525:
		case 3526:
		case 3529:
		case 1100:
		case 1102:
		case 1104:
		case 1105:
		case 1106:
		case 23804:
		case 58932:
		case 63334:
		case 63335:
			return typeof(CommonVectorValue);
		case 73:
		case 74:
		case 7:
		case 8:
		case 11:
		case 3003:
		case 63994:
		case 63995:
		case 64000:
		case 151:
		case 332:
			return typeof(CommonString);
		case 68:
		case 3502:
		case 25:
		case 36:
		case 3004:
		case 3005:
			return typeof(CommonInt);
		case 500:
			return typeof(GambPlayer);
		case 504:
			return typeof(DealHoleCards);
		case 512:
			return typeof(CommonPokerProto);
		case 513:
			return typeof(ListSmallPotProto);
		case 249:
			return null;
		case 58931:
			return null;
		default:
			Debug.Log("============== Unparsing proto - service id:" + serviceId);
			break;
		}
		return result;
	}

	/// <summary>
	/// Many ids map to themselves, others to a separate event number, and 97 and 85 share 263. An
	/// unknown id is logged and returns -1.
	/// </summary>
	private int GetEventIdFromServiceId(int serviceId)
	{
		switch (serviceId)
		{
		case 1100:
			return 411;
		case 1105:
			return 412;
		case 1102:
			return 413;
		case 1104:
			return 414;
		case 1106:
			return 415;
		case 23804:
			return 23804;
		case 3525:
			return 402;
		case 3523:
			return 401;
		case 3529:
			return 403;
		case 3539:
			return 3539;
		case 3521:
			return 38;
		case 23802:
			return 381;
		case 248:
			return 382;
		case 249:
			return 383;
		case 320:
			return 384;
		case 247:
			return 385;
		case 319:
			return 386;
		case 3520:
			return 387;
		case 246:
			return 388;
		case 323:
			return 389;
		case 23801:
			return 390;
		case 255:
			return 3891;
		case 197:
			return 197;
		case 199:
			return 199;
		case 209:
			return 209;
		case 201:
			return 201;
		case 202:
			return 202;
		case 198:
			return 198;
		case 3555:
			return 3555;
		case 3605:
			return 3605;
		case 3606:
			return 3606;
		case 35:
			return 35;
		case 3510:
			return 3510;
		case 63999:
			return 903;
		case 63995:
			return 904;
		case 63335:
			return 63335;
		case 63334:
			return 63334;
		case 63994:
			return 905;
		case 30:
			return 1311;
		case 12:
			return 1322;
		case 10:
			return 133;
		case 45:
			return 1321;
		case 3624:
			return 3624;
		case 51:
			return 7;
		case 62:
			return 14;
		case 64000:
			return 901;
		case 150:
			return 1;
		case 354:
			return 51;
		case 3528:
			return 52;
		case 8:
			return 902;
		case 222:
			return 33;
		case 25:
			return 32;
		case 3522:
			return 321;
		case 3500:
			return 31;
		case 41:
			return 30;
		case 11:
			return 28;
		case 7:
			return 3;
		case 52:
			return 8;
		case 74:
			return 9;
		case 73:
			return 10;
		case 53:
			return 11;
		case 70:
			return 12;
		case 54:
			return 13;
		case 3526:
			return 391;
		case 3014:
			return 1471;
		case 3016:
			return 1472;
		case 3030:
			return 3030;
		case 200:
			return 15;
		case 50:
			return 16;
		case 72:
			return 17;
		case 57:
			return 18;
		case 55:
			return 19;
		case 56:
			return 20;
		case 58:
			return 22;
		case 61:
			return 24;
		case 64:
			return 23;
		case 59:
			return 21;
		case 76:
			return 25;
		case 78:
			return 26;
		case 91:
			return 29;
		case 98:
			return 261;
		case 99:
			return 262;
		case 97:
			return 263;
		case 85:
			return 263;
		case 88:
			return 264;
		case 86:
			return 265;
		case 89:
			return 266;
		case 516:
			return 274;
		case 501:
			return 267;
		case 500:
			return 268;
		case 504:
			return 269;
		case 511:
			return 270;
		case 512:
			return 271;
		case 514:
			return 272;
		case 513:
			return 273;
		case 243:
			return 359;
		case 3518:
			return 37;
		case 3517:
			return 371;
		case 3527:
			return 53;
		case 0:
			return 135;
		case 33:
			return 136;
		case 38:
			return 137;
		case 36:
			return 134;
		case 68:
			return 138;
		case 22:
			return 139;
		case 87:
			return 141;
		case 69:
			return 142;
		case 49:
			return 49;
		case 17:
			return 143;
		case 16:
			return 144;
		case 15:
			return 1441;
		case 151:
			return 146;
		case 20000:
			return 147;
		case 3004:
			return 148;
		case 3005:
			return 149;
		case 3003:
			return 1331;
		case 96:
			return 34;
		case 332:
			// The event id for 332 depends on the game code of the last help request kept in
			// StaticData: 3451 for "taixiusv", 345 otherwise.
			if (StaticData.lastRequestHelpGameCode == "taixiusv")
			{
				return 3451;
			}
			return 345;
		case 3507:
			return 346;
		case 3009:
			return 347;
		case 3502:
			return 348;
		case 3505:
			return 349;
		case 58005:
			return 58005;
		case 58006:
			return 58006;
		case 3508:
			return 350;
		case 3509:
			return 351;
		case 29:
			return 352;
		case 518:
			return 353;
		case 507:
			return 275;
		case 510:
			return 276;
		case 508:
			return 278;
		case 506:
			return 277;
		case 208:
			return 354;
		case 206:
			return 357;
		case 205:
			return 356;
		case 519:
			return 358;
		case 3513:
			return 35130;
		case 3511:
			return 35110;
		case 3512:
			return 35120;
		case 3514:
			return 35140;
		case 30001:
			return 3001;
		case 4:
			return 6;
		case 244:
			return 360;
		case 245:
			return 361;
		case 3504:
			return 3504;
		case 3611:
			return 3611;
		case 3615:
			return 3615;
		case 3616:
			return 3616;
		case 63000:
			return 63000;
		case 58007:
			return 58007;
		case 58930:
			return 58930;
		case 58931:
			return 58931;
		case 3380:
			return 3380;
		case 3381:
			return 3381;
		case 58932:
			return 58932;
		default:
			Debug.Log("= Un mapping event of service id:" + serviceId);
			break;
		}
		return -1;
	}
}
