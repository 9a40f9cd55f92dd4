/*
 * Checks the remoting link between two windows over a loopback TCP channel. The first test sets up
 * the server side the way its dialog would and registers ZalleTraService as a singleton. It
 * connects a proxy and loads the game XML the proxy returns into a client window. It then passes a
 * move and a chat message in each direction and checks that every Has flag clears once its Get has
 * run. The second test checks two things about the server dialog: it refuses an empty port, and a
 * second press keeps the channel that is already listening.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Resources;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Windows.Forms;
using ChessApplication;
using Xunit;

namespace ZalleTra.Tests
{
	public class NetworkTests
	{
		static int FreePort()
		{
			// Binding to port 0 makes the system pick an unused port; the test reads that port
			// from LocalEndpoint and then releases it so the channel can take it.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		[Fact]
		public void ClientConnectsOverTcpAndMovesAndChatPassBothWays()
		{
			int port = FreePort();

			ChessWindow client = new ChessWindow();
			ChessWindow server = new ChessWindow();
			// What the server dialog's Start Listen does, listening on 127.0.0.1 only.
			server.MYColor = ChessPieceColor.Black;
			server.BlackPlayerType = ChessPlayerType.HumanIPNetworkServer;
			server.WhitePlayerType = ChessPlayerType.HumanIPNetworkClient;
			server.StartNewGame();
			Hashtable props = new Hashtable();
			props["port"] = port;
			props["bindTo"] = "127.0.0.1";
			// The bindTo entry keeps the channel on loopback; the null sink providers leave the
			// channel's default formatters in place.
			TcpChannel channel = new TcpChannel(props, null, null);
			ChannelServices.RegisterChannel(channel, false);
			try
			{
				// In singleton mode the proxy calls and the test's direct static calls meet in the
				// same state, so HasClientConnected sees the proxy's ConnectToGame.
				RemotingConfiguration.RegisterWellKnownServiceType(typeof(ZalleTraService), "ZalleTraService", WellKnownObjectMode.Singleton);
				Assert.False(ZalleTraService.HasClientConnected());

				ZalleTraService proxy = (ZalleTraService)Activator.GetObject(typeof(ZalleTraService), "tcp://127.0.0.1:" + port + "/ZalleTraService");
				Assert.False(proxy.HasMsg4Client());
				string game;
				// ConnectToGame hands back the server's game as XML. Loading it gives the client
				// the server's player types, with white as the network client.
				proxy.ConnectToGame(out game);
				Assert.True(ZalleTraService.HasClientConnected());
				client.LoadGameFromXMLString(game);
				Assert.Equal(ChessPlayerType.HumanIPNetworkClient, client.WhitePlayerType);

				ChessMove e2e4 = new ChessMove(new ChessPosition(5, 2), new ChessPosition(5, 4));
				proxy.SetClientMove(e2e4);
				Assert.True(ZalleTraService.HasClientMove());
				// Reading the move consumes it, and the flag then turns false, so each move is
				// delivered once; the same holds for the server move and both messages below.
				Assert.Equal(e2e4, ZalleTraService.GetClientMove());
				Assert.False(ZalleTraService.HasClientMove());

				ChessMove e7e5 = new ChessMove(new ChessPosition(5, 7), new ChessPosition(5, 5));
				ZalleTraService.SetServerMove(e7e5);
				Assert.True(proxy.HasServerMove());
				Assert.Equal(e7e5, proxy.GetServerMove());
				Assert.False(proxy.HasServerMove());

				proxy.SetMsg2Server("hello server");
				Assert.True(ZalleTraService.HasMsg4Server());
				Assert.Equal("hello server", ZalleTraService.GetMsg4Server());
				Assert.False(ZalleTraService.HasMsg4Server());
				ZalleTraService.SetMsg2Client("hello client");
				Assert.Equal("hello client", proxy.GetMsg4Client());
				Assert.False(proxy.HasMsg4Client());
			}
			finally
			{
				// Unregistering frees the port and the channel so that later tests can register
				// their own.
				ChannelServices.UnregisterChannel(channel);
			}
		}

		[Fact]
		public void TheServerDialogListensOnlyOnceAndOnlyOnAPortNumber()
		{
			ChessWindow window = new ChessWindow();
			// The dialog is given the window's ResourceManager, taken from the window's rm field.
			ChessAppNewGameAsServer dialog = new ChessAppNewGameAsServer(Ui.Get<ResourceManager>(window, "rm"), window, false, null);
			((TextBox)dialog.Controls["PortTB"]).Text = "";
			// The press with an empty port shows a form; the delegate closes it at once so the
			// test keeps running, and no channel is created.
			Ui.WhenShown<Form>(delegate(Form box) { box.Close(); });
			Ui.Call(dialog, "StartListenBtn_Click", null, EventArgs.Empty);
			Assert.Null(Ui.Get<TcpServerChannel>(dialog, "channel"));

			// The dialog already listens, here on 127.0.0.1 only; a second press must not listen again.
			int port = FreePort();
			Hashtable props = new Hashtable();
			props["port"] = port;
			props["bindTo"] = "127.0.0.1";
			TcpServerChannel listening = new TcpServerChannel(props, null);
			try
			{
				// A channel that is already listening is put in the dialog's field first; after
				// the second press the field must still hold that same instance.
				Ui.Set(dialog, "channel", listening);
				dialog.Port = port;
				Ui.Call(dialog, "StartListenBtn_Click", null, EventArgs.Empty);
				Assert.Same(listening, Ui.Get<TcpServerChannel>(dialog, "channel"));
			}
			finally
			{
				// StopListening releases the loopback port even when an assertion above fails.
				listening.StopListening(null);
			}
		}
	}
}
