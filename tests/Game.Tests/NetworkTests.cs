/*
 * Feeds hand-built K2 frames into K2Socket1 and checks the events that reach this class, which
 * BemContext has registered as its NetEventCallback. The frame tests cover one frame per read, two
 * frames in one read, a frame split over reads, and a bad magic header. The login tests check both
 * paths of a login reply: with a seed the client answers over a real loopback socket with an auth
 * frame and raises no event, and without one it raises event 2. xUnit makes a new instance for
 * each test, so mEvents always starts empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using ProtoBuf.Meta;
using rallator.proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The K2 framing through K2Socket1 and InputHandler, and the login seed step.
    /// </summary>
    public class NetworkTests : NetEventCallback
    {
        /// <summary>
        /// Events in the order BemContext delivers them; each test asserts on its contents.
        /// </summary>
        List<KEvent> mEvents = new List<KEvent>();

        public NetworkTests()
        {
            // Points the prefs store at a temp file unless one is already set, so the saved last
            // server in the login test does not touch a real prefs file.
            if (Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") == null)
            {
                Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-tests-prefs.json"));
            }
            BemContext.GetInstance().SetNetEventCallback(this);
        }

        void NetEventCallback.netEventCallback(KEvent kEvent)
        {
            mEvents.Add(kEvent);
        }

        // A frame as the server writes it: "K2", service id and body length big-endian, body.
        static byte[] Frame(int serviceId, object proto)
        {
            // Builds the 10-byte header described above: with service id 25 and a 3-byte body,
            // bytes 2–5 are 00 00 00 19 and bytes 6–9 are 00 00 00 03, the shift 24 − 8i taking
            // the highest byte first.
            MemoryStream body = new MemoryStream();
            new PbMethodSerializer().Serialize(body, proto);
            byte[] b = body.ToArray();
            byte[] frame = new byte[10 + b.Length];
            frame[0] = (byte)'K';
            frame[1] = (byte)'2';
            for (int i = 0; i < 4; i++)
            {
                frame[2 + i] = (byte)(serviceId >> (24 - 8 * i));
                frame[6 + i] = (byte)(b.Length >> (24 - 8 * i));
            }
            Buffer.BlockCopy(b, 0, frame, 10, b.Length);
            return frame;
        }

        static byte[] Balance(long value)
        {
            CommonInt proto = new CommonInt();
            proto.value = value;
            // Service 25 with a CommonInt body; the tests expect it to arrive as event id 32, so
            // service ids and event ids are not the same numbers.
            return Frame(25, proto);
        }

        /// <summary>
        /// Passes each array to OnReceive as a separate read, and only then asks the socket to
        /// parse what it has buffered.
        /// </summary>
        void Receive(K2Socket1 socket, params byte[][] reads)
        {
            foreach (byte[] read in reads)
            {
                socket.OnReceive(read);
            }
            socket.HandleReceivedData();
        }

        [Fact]
        public void OneFrameRaisesItsEvent()
        {
            Receive(new K2Socket1(), Balance(500));

            Assert.Single(mEvents);
            Assert.Equal(32, mEvents[0].eventId);
            Assert.Equal(500, ((CommonInt)mEvents[0].dataObject).value);
        }

        [Fact]
        public void TwoFramesInOneReadRaiseTwoEvents()
        {
            byte[] a = Balance(1);
            byte[] b = Balance(2);
            byte[] both = new byte[a.Length + b.Length];
            a.CopyTo(both, 0);
            b.CopyTo(both, a.Length);

            Receive(new K2Socket1(), both);

            Assert.Equal(new long[] { 1, 2 }, mEvents.ConvertAll(e => ((CommonInt)e.dataObject).value));
        }

        [Fact]
        public void FrameSplitAcrossReadsIsJoined()
        {
            K2Socket1 socket = new K2Socket1();
            byte[] frame = Balance(300);

            // The first 4 bytes are not even a full header, so no event can come yet; the rest
            // completes the same frame.
            Receive(socket, frame[..4]);
            Assert.Empty(mEvents);
            Receive(socket, frame[4..]);

            Assert.Equal(300, ((CommonInt)Assert.Single(mEvents).dataObject).value);
        }

        [Fact]
        public void BadMagicRaisesNothing()
        {
            byte[] frame = Balance(300);
            // Changing '2' to '3' breaks the magic, so the frame is dropped without any event.
            frame[1] = (byte)'3';

            Receive(new K2Socket1(), frame);

            Assert.Empty(mEvents);
        }

        [Fact]
        public void LoginReplyWithSeedSendsAuth()
        {
            // Port 0 lets the OS pick a free port; saving it as the last connected server makes
            // ConnectSocket dial this listener.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            CommonPreference.GetInstance().SaveLastConnectedServer("127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            ServerManager.GetInstance().SetDefaultConfig();
            BemContext ctx = BemContext.GetInstance();
            ctx.ConnectSocket();
            using (TcpClient server = listener.AcceptTcpClient())
            {
                server.ReceiveTimeout = 5000;
                ctx.username = "bob";
                ctx.password = "secret";
                LoginResponse seed = new LoginResponse();
                seed.genSeed = true;
                seed.seedCode = 1234;

                Receive(ctx.session, Frame(1, seed));

                BinaryReader reader = new BinaryReader(server.GetStream());
                byte[] header = reader.ReadBytes(10);
                Assert.Equal("K2", System.Text.Encoding.ASCII.GetString(header, 0, 2));
                // With service id 1, header byte 5 is its lowest byte; the body length is taken
                // from bytes 8 and 9 only, which is enough for a body under 65536 bytes.
                Assert.Equal(1, header[5]);
                byte[] body = reader.ReadBytes((header[8] << 8) | header[9]);
                // The auth body holds the username, then the password encrypted with the seed from
                // the reply.
                CommonVectorValue auth = (CommonVectorValue)((TypeModel)new PbMethodSerializer()).Deserialize(new MemoryStream(body), null, typeof(CommonVectorValue));
                Assert.Equal("bob", auth.lstStringValue[0]);
                Assert.Equal(RallatorUtil.EncryptNew("secret", 1234), auth.lstStringValue[1]);
                Assert.Empty(mEvents);
            }
            ctx.DisconnectSocket();
            listener.Stop();
        }

        [Fact]
        public void LoginReplyWithoutSeedRaisesEvent2()
        {
            Receive(new K2Socket1(), Frame(1, new LoginResponse()));

            // Without genSeed, the reply is not answered but handed on as event 2 carrying the
            // LoginResponse.
            Assert.Equal(2, Assert.Single(mEvents).eventId);
            Assert.IsType<LoginResponse>(mEvents[0].dataObject);
        }
    }
}
