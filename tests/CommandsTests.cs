using System.Collections.Generic;
using System.Text;
using AsyncSocketLib;
using AsyncSocketLib.Command;
using Xunit;

namespace GalvoZa.Tests
{
    /// <summary>
    /// Enters Commands where WPF's dispatcher would, with the frame's group, type and payload.
    /// </summary>
    public class CommandsTests
    {
        private const string Client = "127.0.0.1:50000";
        private readonly Commands commands = new Commands();
        private readonly List<SocketSendMessageEventArgs> sent = new List<SocketSendMessageEventArgs>();
        private readonly List<string> debug = new List<string>();

        public CommandsTests()
        {
            commands.InitCommands();
            commands.SocketDebugEvent += (s, e) => debug.Add(e.Message);
            commands.InitConn.SocketSendMessageEvent += (s, e) => sent.Add(e);
            commands.SysTuner.SocketSendMessageEvent += (s, e) => sent.Add(e);
            commands.RemoteControlParam.SocketDebugEvent += (s, e) => debug.Add(e.Message);
        }

        [Fact]
        public void ServerInfoRequestIsAnsweredToThatClient()
        {
            var conn = new List<InitConnEventArgs>();
            commands.InitConn.InitConnEvent += (s, e) => conn.Add(e);

            commands.ProcessReceivedMessage(Client, 0, (byte)InitiateConnection.Type.SERVER_INFO_REQ, Encoding.UTF8.GetBytes("Phone;2.0"));

            var reply = Assert.Single(sent);
            Assert.True(reply.IsSendFromServer);
            Assert.Equal(Client, reply.ClientIP);
            Assert.Equal(0, reply.Group);
            Assert.Equal((byte)InitiateConnection.Type.SERVER_INFO_RST, reply.Type);
            Assert.Equal("PELRAVEL NB;1.1.1603.0901", Encoding.UTF8.GetString(reply.Data));
            Assert.Equal("Phone", Assert.Single(conn).ClientName);
        }

        [Fact]
        public void SystemTunerSettings()
        {
            var tuner = new List<SetUpSystemTunerEventArgs>();
            commands.SysTuner.SetUpSystemTunerEvent += (s, e) => tuner.Add(e);

            commands.ProcessReceivedMessage(Client, 2, (byte)SystemTuner.Type.ST_SET_SETTINGS_REQ, new byte[] { 1, 2, 3, 4, 5, 60 });
            commands.ProcessReceivedMessage(Client, 2, (byte)SystemTuner.Type.ST_SET_SETTINGS_REQ, new byte[] { 1, 2 });
            commands.ProcessReceivedMessage(Client, 2, (byte)SystemTuner.Type.ST_SET_SETTINGS_RST, new byte[0]);

            Assert.Equal(2, tuner.Count);
            var set = tuner[0];
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 60 }, new[] { set.ProfileIndex, set.ColorTheme, set.LEDTheme, set.ShiftMode, set.FanMode, set.Volume });
            Assert.Equal("ST_SET_SETTINGS_REQ", set.Message);
            Assert.Equal("Missing data", tuner[1].Message);
            var reply = Assert.Single(sent);
            Assert.True(reply.IsSendFromServer);
            Assert.Equal(Client, reply.ClientIP);
            Assert.Equal(2, reply.Group);
            Assert.Equal((byte)SystemTuner.Type.ST_SET_SETTINGS_RST, reply.Type);
            Assert.Equal(new byte[] { 0 }, reply.Data);
        }

        [Fact]
        public void RemoteControlPositions()
        {
            var events = new List<RemoteControlParamEventArgs>();
            commands.RemoteControlParam.RemoteControlParamEvent += (s, e) => events.Add(e);

            commands.ProcessReceivedMessage(Client, 5, 0, Position(0, "120;-45"));
            commands.ProcessReceivedMessage(Client, 5, 0, Position(3, "5;-3"));
            commands.ProcessReceivedMessage(Client, 5, 0, Position(0, "x;1"));

            Assert.Equal(2, events.Count);
            Assert.Equal(new[] { 120, -45 }, new[] { events[0].PositionX, events[0].PositionY });
            Assert.Equal(new[] { 10, -6 }, new[] { events[1].MovementX, events[1].MovementY });
            Assert.Equal(new[] { "Position data crashed." }, debug);
        }

        [Fact]
        public void UnknownGroupIsABadMessage()
        {
            commands.ProcessReceivedMessage(Client, 9, 0, new byte[0]);

            Assert.Equal(new[] { "Bad message format." }, debug);
        }

        private static byte[] Position(byte type, string text)
        {
            var data = new List<byte> { type };
            data.AddRange(Encoding.UTF8.GetBytes(text));
            return data.ToArray();
        }
    }
}
