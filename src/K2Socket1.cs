/*
 * Frames and unframes the client's traffic over one socket. Each outgoing request is a 10-byte
 * header followed by an optional body; the header holds the UTF-8 bytes of "K2", a big-endian
 * service id and a big-endian body length, and incoming bytes are cut back into packets with the
 * same layout. The public request methods fill a CommonVectorValue, CommonInt, CommonString or
 * PhomListBo, or nothing, and hand it with a service id to SendProto. SendProto serializes it with
 * PbMethodSerializer and passes a K2Packet to SendPacket, which frames it and writes it to
 * mSocket. On the receive side, HandleReceivedData drains the reads the socket queued, puts any
 * partial packet kept in mByteLeftPrev in front of them, and ProcessReceiveData passes each whole
 * packet to mHandler.ProcessPacket. Connect must run before anything is sent, since SendPacket
 * drops packets while IsSocketConnected is false.
 */
using System;
using System.IO;
using UnityEngine;
using rallator.proto;
using System.Collections.Generic;

/// <summary>
/// Uses mHandler, mConnected and NextReceived from K2SocketHandler. This class adds the socket
/// object and the carry-over buffer for partial packets.
/// </summary>
public class K2Socket1 : K2SocketHandler
{
    /// <summary>
    /// Set by Connect and null until then. IsSocketConnected reports false while it is null,
    /// whatever mConnected holds.
    /// </summary>
    RawSocket mSocket;
    /// <summary>
    /// Holds bytes from the end of an earlier read that did not yet make a whole packet.
    /// HandleReceivedData puts them in front of the next read and then sets the field back to null.
    /// </summary>
    byte[] mByteLeftPrev;
    public K2Socket1() : base()
    {

    }

    public void Connect()
    {
        Debug.Log("Connect");
        Debug.Log("UniversalSocket");

        // Each call builds a new UniversalSocket and gives it this handler, so the socket's reads
        // and state come back through the base class members.
        mSocket = new UniversalSocket(this);

        Debug.Log("mSocket = new UniversalSocket(this);");

        // Until the socket reports a connection through mConnected, SendPacket drops every
        // request.
        mSocket.Connect();
    }

    /// <summary>
    /// Writes msg, prefixed by tag, between two pairs of separator lines so it stands out in the
    /// Unity log.
    /// </summary>
    void SuperLog(string tag, string msg)
    {
        Debug.Log("=============================================================");
        Debug.Log("=============================================================");
        Debug.Log(tag + "-------- ERROR SOCKET: " + msg);
        Debug.Log("=============================================================");
        Debug.Log("=============================================================");
    }


    /// <summary>
    /// Parses the packet that starts at offset in buffer. totalTransfered is the number of valid
    /// bytes in buffer and countRead is how many of them are already used. Both offset and
    /// countRead start at 0 from HandleReceivedData and move forward together by one packet per
    /// recursive call.
    /// </summary>
    void ProcessReceiveData(byte[] buffer, int offset, int countRead, int totalTransfered)
    {
        try
        {
            // The header is 2 magic bytes, 4 service-id bytes and 4 size bytes, in that order.
            int headerLength = 10;

            // Fewer bytes left than one header: they are kept in mByteLeftPrev for the next read.
            if (totalTransfered - countRead < headerLength)
            {
                Debug.Log("--------- Not enough header byte:" + (totalTransfered - countRead));
                // For example, with 25 valid bytes and 18 already used, 7 remain. That is fewer
                // than 10, so those 7 bytes are copied out and joined with the next read.
                mByteLeftPrev = new byte[totalTransfered - countRead];
                Buffer.BlockCopy(buffer, offset, mByteLeftPrev, 0, totalTransfered - countRead);
                return;
            }

            // read magic
            byte[] arrByteMagic = new byte[2];
            Buffer.BlockCopy(buffer, offset, arrByteMagic, 0, 2);
            offset += 2;

            // The two magic bytes are decoded as UTF-8 text so they can be compared with "K2"
            // below.
            string magic = System.Text.Encoding.UTF8.GetString(arrByteMagic, 0, 2);

            //read service id
            byte[] arrByteServiceId = new byte[4];
            Buffer.BlockCopy(buffer, offset, arrByteServiceId, 0, 4);
            offset += 4;

            //read size
            byte[] arrByteSize = new byte[4];
            Buffer.BlockCopy(buffer, offset, arrByteSize, 0, 4);
            offset += 4;

            // Both numbers arrive most significant byte first, which is how SendPacket writes
            // them. BitConverter reads in host order, so on little-endian hosts the bytes are
            // reversed first; for example 00 00 01 2C becomes 300.
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(arrByteServiceId);
                Array.Reverse(arrByteSize);
            }

            int service = BitConverter.ToInt32(arrByteServiceId, 0);
            int size = BitConverter.ToInt32(arrByteSize, 0);

            Debug.Log("================== RECEIVED PACKAGE:" + service + " =================");
            Debug.Log("[magic = " + magic + "; service = " + service + "; size = " + size + "]");

            // Only the exact text "K2" goes on. Any other value ends this call without writing to
            // mByteLeftPrev, so the rest of this read is not carried forward.
            if (!magic.Equals("K2"))
            {
                Debug.Log("=============================");
                Debug.Log("-------- Magic fail:" + magic);
                return;
            }

            // A declared size over 1,000,000 ends the call the same way, before any body array is
            // allocated.
            if (size > 1000000)
            {
                return;
            }


            // readCounted is the number of bytes after this packet's header. For example, 40 valid
            // bytes with 0 used leaves 30 bytes for the body.
            int readCounted = totalTransfered - (countRead + headerLength);

            // With 30 valid bytes, none used and a size of 25, readCounted is 20, which is less
            // than 25. All 30 bytes, header included, are kept so the packet is parsed again once
            // more data arrives.
            if (readCounted < size)
            {
                mByteLeftPrev = new byte[totalTransfered - countRead];
                // offset has already moved past the header, so offset - headerLength points back
                // at the magic bytes. The kept copy therefore starts with a full header.
                Buffer.BlockCopy(buffer, offset - headerLength, mByteLeftPrev, 0, totalTransfered - countRead);
                return;
            }

            byte[] bytesBody = new byte[size];
            Buffer.BlockCopy(buffer, offset, bytesBody, 0, size);
            offset += size;

            K2Packet packet = new K2Packet(service, bytesBody);
            // Runs on whichever thread calls HandleReceivedData, so packet handlers run there too.
            mHandler.ProcessPacket(packet);

            // Example: 40 bytes holding packets with bodies of 5 and 15. The first packet uses 15
            // bytes, so countRead and offset become 15. The second call finds readCounted = 40 -
            // 25 = 15, takes that body, and countRead reaches 40, which stops the recursion.
            countRead += headerLength + size;
            if (countRead < totalTransfered)
            {
                // Each further packet in the same read is handled by another nested call. The
                // leftover and size checks run again for that packet.
                ProcessReceiveData(buffer, offset, countRead, totalTransfered);
            }
            else
            {
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Called on the main thread every frame: each read the socket queued goes, behind any bytes
    /// kept in mByteLeftPrev, through ProcessReceiveData, so packets and their events are handled
    /// on the main thread.
    /// </summary>
    public void HandleReceivedData()
    {
        // NextReceived yields one queued read per call and null when none is left, so one call to
        // HandleReceivedData handles everything received so far.
        byte[] data;
        while ((data = NextReceived()) != null)
        {
            if (mByteLeftPrev != null)
            {
                // The kept bytes go first. For example, 6 leftover bytes and a 20-byte read make
                // one 26-byte buffer, so a header or body split across reads is parsed in one
                // piece.
                byte[] all = new byte[mByteLeftPrev.Length + data.Length];
                Buffer.BlockCopy(mByteLeftPrev, 0, all, 0, mByteLeftPrev.Length);
                Buffer.BlockCopy(data, 0, all, mByteLeftPrev.Length, data.Length);
                data = all;
                mByteLeftPrev = null;
            }
            // Every merged buffer is parsed from its start, with nothing used yet.
            ProcessReceiveData(data, 0, 0, data.Length);
        }
    }

    public void getIAP()
    {
        // Sent with no body, so the frame is only the 10-byte header.
        SendProto(20004);
    }

    public void VerifyIapAndroid(string strToken)
    {
        Debug.LogError("verry IAP");
        CommonVectorValue proto = new CommonVectorValue();
        // The purchase token is the only string in the list.
        proto.lstStringValue.Add(strToken);
        SendProto(3008, proto);
    }

    public void VerifyIapWeek(string strToken)
    {
        Debug.Log("veri iap7");
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstStringValue.Add(strToken);
        // Reads entries 9 and 6 of the remote config list, fetching it once for each, so that list
        // needs at least ten entries. The token goes first and the two entries follow in that
        // order.
        proto.lstStringValue.Add(SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GetValuedailyFirstWeek().lstStringValue[9]);
        proto.lstStringValue.Add(SingletionMonoBehaviour<RemoteConfigDataFake>.Instance.GetValuedailyFirstWeek().lstStringValue[6]);
        SendProto(3020, proto);
    }
    public void VerifyCardDay(string serial, string idCard, string price, string koin, string Typecard)
    {

        CommonVectorValue proto = new CommonVectorValue();
        proto.lstStringValue.Add(serial);
        proto.lstStringValue.Add(idCard);
        proto.lstStringValue.Add(price);
        proto.lstStringValue.Add(koin);
        proto.lstStringValue.Add(Typecard);
        // The five strings go in parameter order: serial, card id, price, koin, card type.
        SendProto(3029, proto);
    }
    public void VerifyIapDay(string productId, string token, string koin)
    {
        Debug.LogError("verry IAP DAY");
        // Builds a JSON object by string joining. clientId and clientSecret are fixed at "1",
        // packageName comes from RallatorConstants, and productId and token are inserted as given.
        string data = "{" + "\"clientId\":\"" + "1" + "\",\"clientSecret\":\"" + "1" +
                     "\",\"packageName\":\"" + RallatorConstants.PACKAGE_NAME + "\",\"productId\":\"" + productId + "\",\"purchaseToken\":\"" + token + "\"}";

        CommonVectorValue proto = new CommonVectorValue();
        // The JSON text goes first, then koin, then productId a second time.
        proto.lstStringValue.Add(data);
        proto.lstStringValue.Add(koin);
        proto.lstStringValue.Add(productId);
        SendProto(3028, proto);
    }
    /// <summary>
    /// Returns false before Connect. After that it reflects mConnected, which the base class and
    /// SendPacket keep.
    /// </summary>
    public bool IsSocketConnected()
    {
        if (mSocket == null)
        {
            return false;
        }
        return mConnected;
    }

    public void DisconnectSocket()
    {
        // Closes the socket but keeps the reference. From then on IsSocketConnected depends only
        // on mConnected.
        if (mSocket != null)
            mSocket.Close();
    }

    void SendPacket(K2Packet packet)
    {
        // There is no queue: a request made while not connected is logged and lost.
        if (!IsSocketConnected())
        {
            Debug.Log("Socket not connected");
            return;
        }
        try
        {
            List<byte> list = new List<byte>();
            // Frame assembly: the magic bytes, the service id, the body length and then the body,
            // in that order.
            byte[] arrMagic = System.Text.Encoding.UTF8.GetBytes("K2");
            list.AddRange(arrMagic);

            int svcId = packet.serviceId;
            // Writes the id most significant byte first. For example, 3008 is 0x00000BC0, which
            // becomes 00 0B C0 preceded by 00.
            byte[] bytesSvcId = new byte[] { (byte)((svcId >> 24) & 0xFF), (byte)((svcId >> 16) & 0xFF),
                (byte)((svcId >> 8) & 0xFF), (byte)(svcId & 0xFF) };
            list.AddRange(bytesSvcId);

            // A null body is sent as length 0 with nothing after it, making a 10-byte frame.
            // ProcessReceiveData then reads it as a body of 0 bytes.
            if (packet.body != null)
            {
                int bodyLength = packet.body.Length;
                byte[] bytesBodyLength = new byte[] { (byte)((bodyLength >> 24) & 0xFF), (byte)((bodyLength >> 16) & 0xFF),
                    (byte)((bodyLength >> 8) & 0xFF), (byte)(bodyLength & 0xFF) };
                list.AddRange(bytesBodyLength);
                list.AddRange(packet.body);
            }
            else
            {
                byte[] bytesBodyLength = new byte[] { 0, 0, 0, 0 };
                list.AddRange(bytesBodyLength);
            }
            byte[] bytesPackage = list.ToArray();

            Debug.Log("================== SENT PACKAGE:" + packet.serviceId + " =================");


            string connectCode = "Operation Timeout";
            if (mSocket != null)
            {
                mSocket.Send(bytesPackage);
            }
            else
            {
                connectCode = "Socket is not initialized";
                // Marks the connection as down so that later SendPacket calls stop at the
                // IsSocketConnected check.
                mConnected = false;
            }
        }
        catch (Exception ex)
        {
            Debug.Log("-------- Error when send data: " + ex.Message);
            Debug.Log("-------- " + ex.StackTrace);
            // Any exception while building or sending also marks the connection as down. Later
            // sends are then dropped for as long as mConnected stays false.
            mConnected = false;
        }
    }

    /// <summary>
    /// Used by every request that carries only a service id.
    /// </summary>
    void SendProto(int serviceId)
    {
        SendProto(serviceId, null);
    }

    void SendProto(int serviceId, object proto)
    {
        // The null path builds a packet from the id alone and never calls the serializer. A
        // non-null but empty message still goes through serialization.
        if (proto == null)
        {
            K2Packet packet = new K2Packet(serviceId);
            SendPacket(packet);
        }
        else
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                PbMethodSerializer pb = new PbMethodSerializer();
                // The message is written into a memory stream, and the resulting bytes become the
                // packet body unchanged.
                pb.Serialize(memoryStream, proto);
                byte[] bytesBody = memoryStream.ToArray();

                K2Packet packet = new K2Packet(serviceId, bytesBody);
                SendPacket(packet);
            }
        }
    }

    public void TransmitAuth(int seedCode)
    {
        // Reads the username and password stored in RallatorContext, for example by LoginNormal,
        // and encrypts the password with seedCode through RallatorUtil.EncryptNew. The plain
        // password itself is not sent.
        string password = RallatorUtil.EncryptNew(RallatorContext.GetInstance().password, seedCode);

        // The values go into the list by position, so their order, including the empty strings, is
        // the layout sent in the body.
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstStringValue.Add(RallatorContext.GetInstance().username);
        proto.lstStringValue.Add(password);
        proto.lstStringValue.Add("4.3.81");
        proto.lstStringValue.Add("android");
        proto.lstStringValue.Add("unity");
        proto.lstStringValue.Add(RallatorConstants.CP_CODE);
        proto.lstStringValue.Add(string.Empty);
        proto.lstStringValue.Add(RallatorContext.GetInstance().deviceId);
        proto.lstStringValue.Add(string.Empty);
        proto.lstStringValue.Add(RallatorContext.GetInstance().clientIp);
        proto.lstStringValue.Add(RallatorContext.GetInstance().operatorName);

        // Uses service 1, the same id LoginNormal sends without a body.
        SendProto(1, proto);
    }

    public void LoginByFaceBook(string fbId, string accessToken, int gender, string md5, string email, string userName)
    {
        CommonVectorValue proto = new CommonVectorValue();
        Debug.Log ("======> fbId: "+fbId);
        Debug.Log ("======> email: "+email);

        proto.lstStringValue.Add(fbId);
        proto.lstStringValue.Add(accessToken);
        // The int gender is sent as its decimal text.
        proto.lstStringValue.Add(gender + "");
        proto.lstStringValue.Add("android");
        proto.lstStringValue.Add("unity");
        proto.lstStringValue.Add("4.3.81");
        proto.lstStringValue.Add(RallatorConstants.CP_CODE);
        proto.lstStringValue.Add(string.Empty);
        proto.lstStringValue.Add(RallatorContext.GetInstance().deviceId);
        proto.lstStringValue.Add(string.Empty);
        proto.lstStringValue.Add(md5);
        proto.lstStringValue.Add(RallatorContext.GetInstance().clientIp);
        // A null email becomes an empty string so the list keeps the same number of entries.
        if (email == null)
        {
            email = string.Empty;
        }
        proto.lstStringValue.Add(email);
        proto.lstStringValue.Add(userName);
        proto.lstStringValue.Add(RallatorContext.GetInstance().operatorName);

        SendProto(101, proto);
    }

    /// <summary>
    /// Only stores the credentials and sends service 1 with an empty body. The credentials
    /// themselves go later through TransmitAuth, which reads them back from RallatorContext.
    /// </summary>
    public void LoginNormal(string usn, string pwd)
    {
        // Stored in the RallatorContext singleton so that TransmitAuth can read the credentials
        // back later.
        RallatorContext.GetInstance().username = usn;
        RallatorContext.GetInstance().password = pwd;
        SendProto(1);
    }

    public string getDeviceName()
    {
        // The value returned when the account lookup finds no accounts.
        string deviceName = "Android";
        try
        {
            // Reaches the Android AccountManager through JNI: first the current Unity activity,
            // then the manager for that activity, then the accounts of type "com.google".
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaClass accountManager = new AndroidJavaClass("android.accounts.AccountManager");
            AndroidJavaObject objInstance = accountManager.CallStatic<AndroidJavaObject>("get", activity);
            AndroidJavaObject arrAccounts = objInstance.Call<AndroidJavaObject>("getAccountsByType", "com.google");
            AndroidJavaObject[] ret = AndroidJNIHelper.ConvertFromJNIArray<AndroidJavaObject[]>(arrAccounts.GetRawObject());

            // Only the first account's name is used, if there is one.
            if (ret.Length > 0)
            {
                deviceName = ret[0].Get<string>("name");
            }
        }
        catch (Exception)
        {
            // If any step of the JNI chain throws, the name Unity reports for the device is used
            // instead.
            deviceName = SystemInfo.deviceName;
        }
        return deviceName;
    }

    public void LoginQuick(string deviceId)
    {
        // The looked-up name goes second in the list. The deviceId argument goes first, and
        // RallatorContext's deviceId is added again later in the list.
        string deviceName = getDeviceName();
        Debug.Log("------ Device name:" + deviceName);

        CommonVectorValue proto = new CommonVectorValue();
        proto.lstStringValue.Add(deviceId);
        proto.lstStringValue.Add(deviceName);
        proto.lstStringValue.Add("0");
        proto.lstStringValue.Add("android");
        proto.lstStringValue.Add("unity");
        proto.lstStringValue.Add("4.3.81");
        proto.lstStringValue.Add(RallatorConstants.CP_CODE);
        proto.lstStringValue.Add(string.Empty);
        proto.lstStringValue.Add(RallatorContext.GetInstance().deviceId);
        proto.lstStringValue.Add(RallatorContext.GetInstance().clientIp);
        proto.lstStringValue.Add(RallatorContext.GetInstance().operatorName);

        SendProto(357, proto);
    }

    public void SendFeedback(string feedback)
    {
        CommonString proto = new CommonString();
        proto.value = feedback;
        SendProto(151, proto);
    }

    public void RejectLinkAccount()
    {
        SendProto(3015);
    }

    public void LinkToRegisterAccount(string usn, string pwd, string phone)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstStringValue.Add(usn);
        proto.lstStringValue.Add(pwd);
        proto.lstStringValue.Add(phone);
        SendProto(3014, proto);
    }

    public void Register(string username, string password, string sessionId, string phone, string deviceId)
    {
        try
        {
            string email = string.Empty;
            string referralCode = string.Empty;
            // email is always empty here, so the hash input is "td13", then username, then
            // deviceId, then "31dt".
            string strToEncrypt = "td13" + username + deviceId + email + "31dt";

            byte[] md5Bytes = MD5.GetMd5Bytes(strToEncrypt);
            System.Text.StringBuilder tmp = new System.Text.StringBuilder();
            for (int i = 0; i < md5Bytes.Length; i++)
            {
                // Each digest byte becomes two lowercase hex digits ("x2"), so a 16-byte digest
                // becomes a 32-character string.
                tmp.Append(md5Bytes[i].ToString("x2"));
            }
            string md5Hash = tmp + "";

            CommonVectorValue proto = new CommonVectorValue();
            proto.lstStringValue.Add(username);
            proto.lstStringValue.Add(password);
            proto.lstStringValue.Add(sessionId);
            proto.lstStringValue.Add(email);
            proto.lstStringValue.Add(phone);
            proto.lstStringValue.Add("0");
            proto.lstStringValue.Add("4.3.81");
            proto.lstStringValue.Add("unity");
            proto.lstStringValue.Add(RallatorConstants.CP_CODE);
            proto.lstStringValue.Add(deviceId);
            proto.lstStringValue.Add(referralCode);
            proto.lstStringValue.Add(md5Hash);
            proto.lstStringValue.Add(RallatorContext.GetInstance().clientIp);
            // Register uses service id 0. Any exception thrown while building or sending ends the
            // call without a message.
            SendProto(0, proto);
        }
        catch (Exception)
        {
        }
    }

    public void UploadAvatarImage(byte[] arrByte)
    {
        // The image bytes are the body as given. They are not wrapped in a message and not run
        // through PbMethodSerializer.
        K2Packet packet = new K2Packet(3003, arrByte);
        SendPacket(packet);
    }

    public void SetAvatar(string avatarName)
    {
        CommonVectorValue proto = new CommonVectorValue();
        // An int 0 is sent alongside the avatar name.
        proto.lstIntValue.Add(0);
        proto.lstStringValue.Add(avatarName);
        SendProto(251, proto);
    }

    public void Logout()
    {
        SendProto(7);
    }

    public void RequestInitConfig()
    {
        CommonVectorValue proto = new CommonVectorValue();
        // Sends the same three values that the login methods include: the fixed version string,
        // CP_CODE and "unity".
        proto.lstStringValue.AddRange(new string[] { "4.3.81", RallatorConstants.CP_CODE, "unity" });
        SendProto(150, proto);
    }

    public void RequestTablePartByPart(string gameCode)
    {
        CommonString proto = new CommonString();
        proto.value = gameCode;
        SendProto(354, proto);
    }

    public void GetListTalbeName()
    {
        SendProto(3528);
    }

    public void SendPong()
    {
        SendProto(253);
    }

    public void LeaveRoom()
    {
        SendProto(4);
    }

    public void checkServerInfor(string ip, string port)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstStringValue.Add(ip);
        proto.lstStringValue.Add(port);
        SendProto(3502, proto);
    }

    public void JoinTable(int roomId, int tableId)
    {
        CommonVectorValue proto = new CommonVectorValue();
        // Same service 51 as the other JoinTable overloads, with an empty password.
        proto.lstStringValue.Add(string.Empty);
        proto.lstIntValue.Add(roomId);
        proto.lstIntValue.Add(tableId);
        SendProto(51, proto);
    }

    public void JoinTable(int roomId, int tableId, string pwd)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstStringValue.Add(pwd);
        proto.lstIntValue.Add(roomId);
        proto.lstIntValue.Add(tableId);
        SendProto(51, proto);
    }

    public void JoinTable(int tableId)
    {
        // Calls JoinTable(int, string) with an empty password, so no room id is sent.
        JoinTable(tableId, string.Empty);
    }

    public void JoinRandomTable()
    {
        CommonString proto = new CommonString();
        proto.value = RallatorContext.GetInstance().currentGameCode;
        SendProto(351, proto);
    }

    public void CreateGambTable(int numPlayer, long blind, string gameCode, string tblPwd, string tblName)
    {
        CommonVectorValue proto = new CommonVectorValue();
        if (tblName == null)
        {
            tblName = string.Empty;
        }
        // A null name becomes empty, and names over 25 characters are cut down. For example, a
        // 30-character name keeps its first 25 characters.
        if (tblName.Length > 25)
        {
            tblName = tblName.Substring(0, 25);
        }
        proto.lstIntValue.Add(numPlayer);
        // lstIntValue also takes the long blind, as it does the long lists from
        // RallatorUtil.ConvertListIntToLong.
        proto.lstIntValue.Add(blind);
        proto.lstStringValue.Add(gameCode);
        proto.lstStringValue.Add(tblPwd);
        proto.lstStringValue.Add(tblName);
        SendProto(350, proto);
    }

    public void SetTableName(string tblName)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstStringValue.Add(tblName);
        SendProto(3527, proto);
    }

    #region Poker

    public void PokerStandUp()
    {
        // Service 501 is also what GameStandUp sends.
        SendProto(501);
    }

    public void PokerPingToStart()
    {
        SendProto(517);
    }

    public void PokerCheck()
    {
        SendProto(506);
    }

    public void PokerCall()
    {
        SendProto(507);
    }

    public void PokerFold()
    {
        SendProto(510);
    }

    public void PokerBet(long bet)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstIntValue.Add((int)bet);
        SendProto(508, proto);
    }

    public void PokerRaise(long raise)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstIntValue.Add((int)raise);
        SendProto(509, proto);
    }

    public void PokerBuyIn(long buyin, int pos, int auto)
    {
        CommonVectorValue proto = new CommonVectorValue();
        // Service 500 is also used by GameSitDown, which sends only a seat position. This call
        // sends buy-in, position and auto, in that order.
        proto.lstIntValue.Add(buyin);
        proto.lstIntValue.Add(pos);
        proto.lstIntValue.Add(auto);
        SendProto(500, proto);
    }

	public void JoinTable(int tableId, string password)
    {
		Debug.LogError ("join table pass");
        CommonVectorValue proto = new CommonVectorValue();
        // Unlike JoinTable(int, int, string), only the table id goes into the int list and no room
        // id is sent.
        proto.lstStringValue.Add(password);
        proto.lstIntValue.Add(tableId);
        SendProto(51, proto);
    }

    #endregion

    public void LeaveTable()
    {
        SendProto(52);
    }

    public void ToggleReady()
    {
        SendProto(53);
    }

    public void StartGame()
    {
        SendProto(54);
    }

    public void SetBlind(long blind)
    {
        CommonInt proto = new CommonInt();
        // CommonInt.value also takes a long here, as it does in LiengTo.
        proto.value = blind;
        SendProto(70, proto);
    }

    public void RequestListInvite()
    {
        CommonInt proto = new CommonInt();
        // A 0 value is sent, so this request goes through serialization rather than the bodyless
        // path.
        proto.value = 0;
        SendProto(87, proto);
    }

    public void InvitePlayer(string username)
    {
        CommonString proto = new CommonString();
        proto.value = username;
        SendProto(67, proto);
    }

    public void SetNumPlayer(int numPlayer)
    {
        CommonInt proto = new CommonInt();
        proto.value = numPlayer;
        SendProto(74, proto);
    }

    public void SendChatMessage(string message)
    {
        CommonString proto = new CommonString();
        proto.value = message;
        SendProto(50, proto);
    }

    public void KickPlayer(string username)
    {
        CommonString proto = new CommonString();
        proto.value = username;
        SendProto(60, proto);
    }

    public void SetQuickPlayMode(bool quikPlay)
    {
        CommonInt proto = new CommonInt();
        // The bool is sent as 1 for true and 0 for false.
        proto.value = quikPlay ? 1 : 0;
        SendProto(91, proto);
    }

    public void SetTablePwd(string password)
    {
        CommonString proto = new CommonString();
        proto.value = password;
        SendProto(73, proto);
    }

    public void ResumeGame()
    {
        SendProto(222);
    }

    public void RequestResumeInfo()
    {
        SendProto(3007);
    }


    #region Tien Len

    public void TLSkipTurn()
    {
        SendProto(72);
    }

    /// <summary>
    /// Shares service 57 with PhomDropCard. This method sends a list of card ids, while
    /// PhomDropCard sends a single CommonInt.
    /// </summary>
    public void TLDropCard(List<int> arrCardId)
    {
        CommonVectorValue proto = new CommonVectorValue();
        // The int card ids are converted to longs before being added to lstIntValue.
        proto.lstIntValue.AddRange(RallatorUtil.ConvertListIntToLong(arrCardId));
        SendProto(57, proto);
    }

    public void SamBaoSam()
    {
        CommonInt proto = new CommonInt();
        // SamBaoSam and SamBoSam both use service 85, with value 2 and value 1 respectively.
        proto.value = 2;
        SendProto(85, proto);
    }

    public void SamBoSam()
    {
        CommonInt proto = new CommonInt();
        proto.value = 1;
        SendProto(85, proto);
    }

    #endregion

    #region Bacay

    public void BacayFlipCard(int cardId)
    {
        // A single card id is wrapped in a one-item list, so both overloads send the same layout
        // on service 200.
        BacayFlipCard(new List<int>(new int[] { cardId }));
    }

    public void BacayFlipCard(List<int> lstCardId)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstIntValue.AddRange(RallatorUtil.ConvertListIntToLong(lstCardId));
        SendProto(200, proto);
    }

    #endregion

    #region Lieng

    public void LiengUpBo()
    {
        SendProto(78);
    }

    public void LiengTo(long koin)
    {
        CommonInt proto = new CommonInt();
        // The long amount is sent directly in CommonInt.value.
        proto.value = koin;
        SendProto(76, proto);
    }

    #endregion

    #region Phom

    public void PhomDropCard(int cardId)
    {
        CommonInt proto = new CommonInt();
        proto.value = cardId;
        SendProto(57, proto);
    }

    public void PhomDrawCard()
    {
        SendProto(55);
    }

    public void PhomDenyGui()
    {
        CommonInt proto = new CommonInt();
        // Shares service 61 with PhomGui. This method sends a CommonInt of 0, while PhomGui sends
        // a list of card ids.
        proto.value = 0;
        SendProto(61, proto);
    }

    public void PhomU(List<List<int>> arrPhom)
    {
        PhomListBo proto = new PhomListBo();

        // Each inner list becomes its own CommonVectorValue in listPhom, in the same order as the
        // outer list.
        foreach (List<int> item in arrPhom)
        {
            CommonVectorValue phom = new CommonVectorValue();
            phom.lstIntValue.AddRange(RallatorUtil.ConvertListIntToLong(item));
            proto.listPhom.Add(phom);
        }
        SendProto(63, proto);
    }

    public void PhomGui(List<int> arrCardId)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstIntValue.AddRange(RallatorUtil.ConvertListIntToLong(arrCardId));
        SendProto(61, proto);
    }

    public void PhomCatchCard(List<int> arrCardId)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstIntValue.AddRange(RallatorUtil.ConvertListIntToLong(arrCardId));
        SendProto(56, proto);
    }

    public void PhomHa(List<List<int>> arrPhom)
    {
        PhomListBo proto = new PhomListBo();

        // Same nested layout as PhomU, sent on service 58.
        foreach (List<int> item in arrPhom)
        {
            CommonVectorValue phom = new CommonVectorValue();
            List<long> listLong = RallatorUtil.ConvertListIntToLong(item);
            phom.lstIntValue.AddRange(listLong);
            proto.listPhom.Add(phom);
        }
        SendProto(58, proto);
    }

    #endregion

    #region Binh

    public void BinhArrangeCardDone(List<int> arrCardId)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstIntValue.AddRange(RallatorUtil.ConvertListIntToLong(arrCardId));
        // The arranged card order is kept as given in the list.
        SendProto(98, proto);
    }

    #endregion

    public void GameStandUp()
    {
        SendProto(501);
    }

    public void GameSitDown(int serverPos)
    {
        CommonVectorValue proto = new CommonVectorValue();
        // Sends only the seat position, on the same service 500 that PokerBuyIn uses with three
        // values.
        proto.lstIntValue.Add(serverPos);
        SendProto(500, proto);
    }

    public void RequestTopRich()
    {
        CommonString proto = new CommonString();
        // RequestTopRich, RequestTopLevel and RequestTopVip all use service 45 and differ only in
        // the string: "rich", a game code, or "vip".
        proto.value = "rich";
        SendProto(45, proto);
    }

    public void RequestTopLevel(string gameCode)
    {
        CommonString proto = new CommonString();
        proto.value = gameCode;
        SendProto(45, proto);
    }

    public void RequestTopVip()
    {
        CommonString proto = new CommonString();
        proto.value = "vip";
        SendProto(45, proto);
    }
    public void ResquestTopNew()
    {
        CommonString proto = new CommonString();
        proto.value = "Bxh";
        SendProto(3624, proto);
    }
    public void NapTheCao(string issuer, string cardCode, string cardSerial)
    {
        CommonVectorValue proto = new CommonVectorValue();
        // The order is issuer, serial, code, so the serial goes before the code even though the
        // parameters are in the opposite order.
        proto.lstStringValue.Add(issuer);
        proto.lstStringValue.Add(cardSerial);
        proto.lstStringValue.Add(cardCode);
        SendProto(38, proto);
    }

    public void RequestUserInfo(string username)
    {
        CommonString proto = new CommonString();
        proto.value = username;
        SendProto(10, proto);
    }

    public void ChangePassword(string newPwd)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstStringValue.Add(newPwd);
        // Only the new password is sent.
        SendProto(33, proto);

    }

    public void SetPwdKet(string pass)
    {
        // The password is sent with "sPass" put in front of it. ChangePwdKet and
        // PutPullKoinSafeBox do the same.
        string pwd = "sPass" + pass;
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstStringValue.Add(pwd);
        SendProto(3513, proto);
    }
    public void ChangePwdKet(string pwdold, string pwdnew)
    {
        // Both the old and the new password get the "sPass" prefix, with the old one first.
        string pwd1 = "sPass" + pwdold;
        string pwd2 = "sPass" + pwdnew;
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstStringValue.Add(pwd1);
        proto.lstStringValue.Add(pwd2);
        SendProto(3514, proto);
    }

    public void hoidapSend(string messange)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstStringValue.Add(messange);
        SendProto(30000, proto);
    }
    public void hoidapRequest(int line, int size, string timeMax)
    {
        CommonVectorValue proto = new CommonVectorValue();
        // The two ints go first, then timeMax as the only string.
        proto.lstIntValue.Add(line);
        proto.lstIntValue.Add(size);
        proto.lstStringValue.Add(timeMax);

        SendProto(30001, proto);
    }
    public void UpdateSafeBox()
    {
        SendProto(3512);
    }

    public void PutPullKoinSafeBox(string pass, long koin, int type)
    {
        CommonVectorValue proto = new CommonVectorValue();
        // The prefixed password is the only string. koin and type follow in the int list.
        string p = "sPass" + pass;
        proto.lstStringValue.Add(p);
        proto.lstIntValue.Add(koin);
        proto.lstIntValue.Add(type);

        SendProto(3511, proto);
    }

    public void readMessage(int id)
    {
        CommonInt proto = new CommonInt();
        proto.value = id;
        SendProto(21, proto);
    }

    public void acceptOneFriendRequest(long user_id)
    {
        CommonInt proto = new CommonInt();
        // Accept and reject use different service ids, 3560 and 3562, with the user id as a long.
        proto.value = user_id;
        SendProto(3560, proto);
    }

    public void rejectOneFriendRequest(long user_id)
    {
        CommonInt proto = new CommonInt();
        proto.value = user_id;
        SendProto(3562, proto);
    }

    public void acceptAllFriendRequest()
    {
        CommonInt proto = new CommonInt();
        // The value 1 is sent on service 3561. rejectAllFriendRequest sends 0 on service 3563.
        proto.value = 1;
        SendProto(3561, proto);
    }

    public void rejectAllFriendRequest()
    {
        CommonInt proto = new CommonInt();
        proto.value = 0;
        SendProto(3563, proto);
    }

    public void getAllRequestFriend()
    {
        Debug.Log("socket -> getAllRequestFriend");
        // The message is empty but not null, so it is serialized and sent as a body.
        CommonVectorValue proto = new CommonVectorValue();
        SendProto(49, proto);
    }

    public void RequestListMessage()
    {
        // Sends page 0 and num 1 as two ints, in that order.
        int page = 0;
        int num = 1;

        CommonVectorValue proto = new CommonVectorValue();
        proto.lstIntValue.Add(page);
        proto.lstIntValue.Add(num);
        SendProto(12, proto);
    }

    public void SendRequestBonusMessage(int bonusID)
    {

        CommonVectorValue proto = new CommonVectorValue();
        proto.lstIntValue.Add(bonusID);
        SendProto(3625, proto);

    }

    public void RequestListFriend2(string username)
    {
        CommonString proto = new CommonString();
        proto.value = username;
        SendProto(30, proto);
    }

    public void RequestHelp(string gamecode)
    {
        // Stores the game code in StaticData before the request goes out, so it is already set
        // when the reply is handled.
        StaticData.lastRequestHelpGameCode = gamecode;
        CommonString proto = new CommonString();
        proto.value = gamecode;
        SendProto(332, proto);
    }

    public void UpdateGender(int gender)
    {
        CommonInt proto = new CommonInt();
        proto.value = gender;
        SendProto(41, proto);
    }

    #region Mission

    public void RequestMissionStatus()
    {
        SendProto(3500);
    }
    public void GetMissonNewStyle()
    {
        SendProto(3505);

    }
    public void GetMissionOnline5M()
    {
        SendProto(58005);
    }
    public void GetMissionDone5M()
    {
        SendProto(58006);
    }
    #endregion
    public void getForum()
    {
        SendProto(3507);
    }
    public void getTygia()
    {
        CommonVectorValue proto = new CommonVectorValue();
        string oper = RallatorContext.GetInstance().operatorName;
        proto.lstStringValue.Add(oper);
        proto.lstStringValue.Add(RallatorConstants.CP_CODE);
        proto.lstStringValue.Add(string.Empty);
        proto.lstStringValue.Add(RallatorConstants.PACKAGE_NAME);
        SendProto(3011, proto);
    }
    public void getLognap()
    {
        SendProto(30004);
    }
    public void getQuyenloi()
    {
        SendProto(30002);
    }
    public void SendMessage(string toUserName, string title, string message)
    {
        CommonVectorValue proto = new CommonVectorValue();
        // The order is message, recipient, title, which is not the order of the parameters.
        proto.lstStringValue.Add(message);
        proto.lstStringValue.Add(toUserName);
        proto.lstStringValue.Add(title);
        SendProto(11, proto);
    }

    public void DeleteMessage(int msgId)
    {
        CommonInt proto = new CommonInt();
        proto.value = msgId;
        SendProto(13, proto);
    }

    public void updateMobileNumber(string username, string mobile)
    {
        CommonVectorValue proto = new CommonVectorValue();
        // The mobile number goes first, then the username.
        proto.lstStringValue.Add(mobile);
        proto.lstStringValue.Add(username);
        SendProto(3031, proto);
    }
    public void SendGiftCode(string giftvalue)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstStringValue.Add(giftvalue);
        SendProto(3033, proto);
    }

    public void DeleteFriend(string username)
    {
        CommonString proto = new CommonString();
        proto.value = username;
        SendProto(17, proto);
    }

    public void MakeFriend(string username)
    {
        CommonString proto = new CommonString();
        proto.value = username;
        SendProto(15, proto);
    }

    public void AcceptFriend(string username)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstStringValue.Add(username);
        // AcceptFriend and DenyFriend share service 16 and differ only in this flag: 1 to accept,
        // 0 to deny.
        proto.lstIntValue.Add(1);
        SendProto(16, proto);
    }

    public void DenyFriend(string username)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstStringValue.Add(username);
        proto.lstIntValue.Add(0);
        SendProto(16, proto);
    }

    public void UpdateBalance()
    {
        SendProto(25);
    }

    public void RequestKmMessage()
    {
        SendProto(3006);
    }

    public void CheckTopUpType()
    {
        SendProto(3005);
    }

    public void GetLstBlind()
    {
        SendProto(152);
    }

    public void BlockMsg(int vl)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstIntValue.Add(vl);
        SendProto(35, proto);
    }

	public void FreeKoinWithFacebook1(String fbid){
		CommonVectorValue proto = new CommonVectorValue ();
		proto.lstStringValue.Add (fbid);
		SendProto (3605, proto);
	}

    public void MissionShareBattle(int idMission)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstIntValue.Add(idMission);
        SendProto(3606, proto);
    }

    public void MissionCompleted(List<long> lstLong)
    {
        CommonVectorValue proto = new CommonVectorValue();
        // The longs are added in the order given.
        proto.lstIntValue.AddRange(lstLong);
        SendProto(3504, proto);
    }

    public void MissionCompleted(int id, string fbid)
    {
        CommonVectorValue proto = new CommonVectorValue();
        // The id goes in the int list and fbid in the string list, both on service 3504.
        proto.lstIntValue.Add(id);
        proto.lstStringValue.Add(fbid);
        SendProto(3504, proto);
    }

    public void MissionCompleted(string action, int id = int.MinValue)
    {
        CommonVectorValue proto = new CommonVectorValue();
        // long.Parse throws if action is not a whole number. When id keeps its int.MinValue
        // default it is left out: "5" sends [5], and "5" with 3 sends [5, 3].
        proto.lstIntValue.Add(long.Parse(action));
        if (id != int.MinValue)
        {
            proto.lstIntValue.Add(id);
        }
        SendProto(3504, proto);
    }

    public void MissionFbInviteCompleted(List<string> toIds)
    {
        CommonVectorValue proto = new CommonVectorValue();
        // Every id goes into the string list in the order given, so an empty list sends an empty
        // message.
        foreach (string toId in toIds)
        {
            proto.lstStringValue.Add(toId);
        }
        SendProto(40000, proto);
    }

    #region ATM

    public void GetBitInfo()
    {
        SendProto(20005);
    }

    #endregion ATM

    #region IAP

    public void SendToTakeDataConfigShop()
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstStringValue.Add(RallatorConstants.PACKAGE_NAME);
        // Sends the package name and a fixed comma-separated list of names as two strings.
        proto.lstStringValue.Add("inaphone, mobifone, viettel, vietnamobile, tw mobile, vn mobifone, t-mobile, itelecom, cricket, singtel, eastone, celcom, unitel, telstra, ficaemcasa, verizon, 台湾大哥大, carrier");
        SendProto(3380, proto);
    }

    public void RequestDialyDealsShopNew(string typecard, string seri, string idcard, string valuecard, int idSend)
    {
        CommonVectorValue proto = new CommonVectorValue();

        proto.lstStringValue.Add(typecard);
        proto.lstStringValue.Add(seri);
        proto.lstStringValue.Add(idcard);
        proto.lstStringValue.Add(valuecard);

        // The service id comes from the caller, so this layout of four strings can go to any id.
        // RequestDialyBonusShopNew is built the same way.
        SendProto(idSend, proto);
    }
    public void RequestDialyBonusShopNew(string typecard, string seri, string idcard, string valuecard, int idSend)
    {
        CommonVectorValue proto = new CommonVectorValue();

        proto.lstStringValue.Add(typecard);
        proto.lstStringValue.Add(seri);
        proto.lstStringValue.Add(idcard);
        proto.lstStringValue.Add(valuecard);
        
        SendProto(idSend, proto);
    }
    public void ReceivedDialyBonusShopNew(long valuecard, int idSend)
    {
        CommonVectorValue proto = new CommonVectorValue();
        // Sends one long value to the service id the caller chose.
        proto.lstIntValue.Add(valuecard);
        SendProto(idSend, proto);
    }
    public void GetKoinFree()
    {
        SendProto(3383);
    }

    #endregion IAP

    #region User Bank

    public void GetStatusTransferKoin()
    {
        SendProto(3518);
    }

    public void TransferKoin(string toUser, long koin, string pwd2nd)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstIntValue.Add(koin);
        proto.lstStringValue.Add(toUser);
        // An empty string stands between the recipient and pwd2nd, so pwd2nd is the third string.
        string passwordSession = "";
        proto.lstStringValue.Add(passwordSession);
        proto.lstStringValue.Add(pwd2nd);
        SendProto(3515, proto);
    }

    public void RequestLogTransferKoin()
    {
        CommonVectorValue proto = new CommonVectorValue();
        // Service 3517 with 0. RequestLogReceiveKoin sends 1 on the same service.
        proto.lstIntValue.Add(0);
        SendProto(3517, proto);
    }
    public void RequestFirstWeekCardBIT(string serial, string idCard, string koinReceived, string day, string cartype)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstStringValue.Add(serial);
        proto.lstStringValue.Add(idCard);
        proto.lstStringValue.Add(koinReceived);
        proto.lstStringValue.Add(day);
        proto.lstStringValue.Add(cartype);
        SendProto(3023, proto);
    }
    public void RequestFirstWeekIAP()
    {
    }
    public void RequestLogReceiveKoin()
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstIntValue.Add(1);
        SendProto(3517, proto);
    }

    public void RecevieTransferKoin(int aID, long koin)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstIntValue.Add(aID);
        // aID and koin go as two ints, followed by one empty string.
        proto.lstIntValue.Add(koin);
        proto.lstStringValue.Add(string.Empty);
        SendProto(3516, proto);
    }

    public void ReportBadBehavior(string username, int violationId, string note)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstIntValue.Add(violationId);
        proto.lstStringValue.Add(username);
        proto.lstStringValue.Add(note);
        SendProto(3535, proto);
    }

    #endregion

    #region Game xocdia

    public void setXocdiaDeposit(int chanle, long deposit)
    {
        CommonVectorValue proto = new CommonVectorValue();
        // Same layout and service 202 as TaiXiuDatCua: the choice value first, then the amount.
        proto.lstIntValue.Add(chanle);
        proto.lstIntValue.Add(deposit);
        SendProto(202, proto);
    }

    public void lamcai()
    {
        SendProto(208);
    }

    public void getKetqua()
    {
        SendProto(209);
    }

    public void huycuoc()
    {
        // Services 199, 197 and 198 are shared by huycuoc, gapdoi and datlai and by
        // TaiXiuCancelBet, TaiXiuDoubleBet and TaiXiuReBet.
        SendProto(199);
    }

    public void gapdoi()
    {
        SendProto(197);
    }

    public void datlai()
    {
        SendProto(198);
    }

    public void setXocdiaDeposit2(int chanle, long deposit)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstIntValue.Add(chanle);
        proto.lstIntValue.Add(deposit);
        // Same layout as setXocdiaDeposit, but sent on service 204.
        SendProto(204, proto);
    }

    public void setCaiHo(int type)
    {
        SendProto(206, genIntProto(type));
    }

    /// <summary>
    /// Wraps one int in a CommonInt. setCaiHo and xitoChooseCard use it to build their bodies.
    /// </summary>
    protected CommonInt genIntProto(int value)
    {
        CommonInt proto = new CommonInt();
        proto.value = value;
        return proto;
    }

    #endregion

    #region Game X2

    public void getRewarded()
    {
        SendProto(3614);
    }

    public void getX2Rewarded()
    {
        SendProto(3612);
    }

    public void clickX2Reward(long value)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstIntValue.Add(value);
        SendProto(3613, proto);
    }

    #endregion

    #region Game xito

    public void xitoChooseCard(int cardId)
    {
        SendProto(518, genIntProto(cardId));
    }

    public void xitoUpdateState()
    {
        SendProto(519);
    }

    #endregion

    #region Game cat te

    public void catteThiep(int cardId)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstIntValue.Add(cardId);
        SendProto(243, proto);
    }

    #endregion

    #region Game bamachuong

    public void rallatorBaCayChuongSetBlind(long blind)
    {
        CommonInt proto = new CommonInt();
        proto.value = blind;
        SendProto(196, proto);
    }

    public void rallatorBaCayChuongPrivateBlind(long blind, int serverPos)
    {
        CommonVectorValue proto = new CommonVectorValue();
        // The seat position goes first and the blind second, the reverse of the parameter order.
        proto.lstIntValue.Add(serverPos);
        proto.lstIntValue.Add(blind);
        SendProto(86, proto);
    }

    public void rallatorBaCayChuongConfirmPrivateBlind(int svPos)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstIntValue.Add(svPos);
        SendProto(89, proto);
    }

    #endregion

    #region TaiXiu

    public void TaiXiuGetTopByDate(string date)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstStringValue.Add(date);
        SendProto(3539, proto);
    }

    public void TaiXiuCancelBet()
    {
        SendProto(199);
    }

    public void TaiXiuReBet()
    {
        SendProto(198);
    }

    public void TaiXiuDoubleBet()
    {
        SendProto(197);
    }

    public void TaiXiuDatCua(int gate, long koin)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstIntValue.Add(gate);
        proto.lstIntValue.Add(koin);
        SendProto(202, proto);
    }

    #endregion TaiXiu

    #region TaiXiuMini

    public void TaiXiuMiniGetTopKoinPlayer()
    {
        SendProto(3521);
    }

    public void TaiXiuMiniGetPlayerLog()
    {
        SendProto(23802);
    }

    public void TaiXiuMiniBetTai(long koin)
    {
        CommonVectorValue proto = new CommonVectorValue();
        // The first int is 1 for BetTai and 0 for BetXiu, both on service 246, with the amount
        // second.
        proto.lstIntValue.Add(1);
        proto.lstIntValue.Add(koin);
        SendProto(246, proto);
    }

    public void TaiXiuMiniBetXiu(long koin)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstIntValue.Add(0);
        proto.lstIntValue.Add(koin);
        SendProto(246, proto);
    }

    public void TaiXiuMiniRutKoin(long koin)
    {
        CommonVectorValue proto = new CommonVectorValue();
        // Service 3520 with the amount first. The second int is 0 for RutKoin and 1 for NhapKoin.
        proto.lstIntValue.Add(koin);
        proto.lstIntValue.Add(0);
        SendProto(3520, proto);
    }

    public void TaiXiuMiniNhapKoin(long koin)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstIntValue.Add(koin);
        proto.lstIntValue.Add(1);
        SendProto(3520, proto);
    }

    public void TaiXiuMiniGetPhienDetail(int idPhien)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstIntValue.Add(idPhien);
        SendProto(323, proto);
    }

    public void TaixiuMiniJoin()
    {
        SendProto(322);
    }

    public void TaiXiuMiniLeave()
    {
        SendProto(321);
    }

    #endregion TaiXiuMini

    #region Game xocdia, taixiu, baucua, jackpot

    public void TaiXiuXocDiaBauCuaGetHistoryDetail()
    {
        SendProto(23801);
    }

    public void JackpotGetStatus(string gameCode)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstStringValue.Add(gameCode);
        SendProto(3523, proto);
    }

    public void JackpotGetLogWinner(string gameCode)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstStringValue.Add(gameCode);
        SendProto(3525, proto);
    }

    #endregion

    #region Game Lottery

    /**
     * Ket qua ngay
     * */
    public void LotteryGetResult(string strDate)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstStringValue.Add(strDate);
        SendProto(1100, proto); // Lay thong tin ket  qua
    }

    public void LotteryGetTopAlltime()
    {
        CommonVectorValue proto = new CommonVectorValue();
        // Both top requests use service 1105: this one sends only the int 1, and LotteryGetTopDay
        // sends the date string with the int 0.
        proto.lstIntValue.Add(1);
        SendProto(1105, proto); // Lay thong tin top all time
    }

    public void LotteryGetTopDay(string strDate)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstStringValue.Add(strDate);
        proto.lstIntValue.Add(0);
        SendProto(1105, proto); // Lay thong tin top ngay
    }

    /**
     * Dat cuoc
     * */
    public void LotteryBetLo(long koin, List<string> lstNumber)
    {
        CommonVectorValue proto = new CommonVectorValue();
        // The first int is 0 here, 1 in LotteryBetDe and 2 in LotteryBetBacang, all on service
        // 1102, with koin next.
        proto.lstIntValue.Add(0);
        proto.lstIntValue.Add(koin);

        foreach (var strTmp in lstNumber)
        {
            int num = 0;
            // A number that does not parse is sent as 0. For example, ["12", "x"] gives [0, koin,
            // 12, 0].
            int.TryParse(strTmp, out num);
            proto.lstIntValue.Add(num);
        }

        SendProto(1102, proto);
    }

    public void LotteryBetDe(long koin, string strNumber)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstIntValue.Add(1);
        proto.lstIntValue.Add(koin);

        var num = 0;
        // Only one number is sent. A string that does not parse becomes 0, as in LotteryBetLo.
        int.TryParse(strNumber, out num);
        proto.lstIntValue.Add(num);
        SendProto(1102, proto);
    }

    public void LotteryBetBacang(long koin, string strNumber)
    {
        CommonVectorValue proto = new CommonVectorValue();
        proto.lstIntValue.Add(2);
        proto.lstIntValue.Add(koin);

        var num = 0;
        int.TryParse(strNumber, out num);
        proto.lstIntValue.Add(num);
        SendProto(1102, proto);
    }

    public void LotteryGetReward()
    {
        SendProto(1104);// Nhan thuong
    }

    public void LotteryGetHistory()
    {
        SendProto(1106);// Lay thong tin lich su
    }

    #endregion

    public void GetHistoryDetail()
    {
        // Sent with no body, like the other bodyless requests.
        SendProto(3526);
    }
}
