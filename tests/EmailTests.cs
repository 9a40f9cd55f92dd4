/*
 * End-to-end tests of a game played by e-mail, in which a window starts an e-mail game through its
 * dialogs and makes a move. One test captures the mail on a local SMTP receiver and loads the
 * attached game in a second window; the other makes sending fail and checks that the move is
 * undone. Dialog handlers are registered with Ui.WhenShown before the action that opens the
 * dialog.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using ChessApplication;
using Xunit;

namespace ZalleTra.Tests
{
	public class EmailTests
	{
		/// <summary>
		/// A one-mail SMTP receiver on 127.0.0.1:25, the port the program's mail class sends to.
		/// </summary>
		class SmtpReceiver
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 25);
			Thread thread;
			public string Mail;

			public SmtpReceiver()
			{
				// The listener starts in the constructor, so the receiver must be created before
				// the move that sends the mail.
				listener.Start();
				thread = new Thread(Receive);
				thread.IsBackground = true;
				thread.Start();
			}

			void Receive()
			{
				using (TcpClient client = listener.AcceptTcpClient())
				{
					StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII);
					StreamWriter writer = new StreamWriter(client.GetStream(), Encoding.ASCII);
					writer.AutoFlush = true;
					writer.Write("220 receiver\r\n");
					StringBuilder data = new StringBuilder();
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						// After the 354 reply the message lines are collected up to the lone "."
						// terminator; the 250 below then acknowledges the whole message, as it
						// does every other command.
						if (line.StartsWith("DATA"))
						{
							writer.Write("354 go on\r\n");
							while ((line = reader.ReadLine()) != ".")
							{
								data.AppendLine(line);
							}
							Mail = data.ToString();
						}
						else if (line.StartsWith("QUIT"))
						{
							writer.Write("221 bye\r\n");
							break;
						}
						writer.Write("250 ok\r\n");
					}
				}
				listener.Stop();
			}

			public string Wait()
			{
				// Waits at most 10 seconds; stopping the listener ends a receiver still waiting
				// for a connection, and Mail is then null.
				thread.Join(10000);
				listener.Stop();
				return Mail;
			}
		}

		static ChessWindow StartEmailGame(string smtpServer)
		{
			ChessWindow window = new ChessWindow();
			Ui.Set(window, "SMTPServer", smtpServer);
			Ui.WhenShown<ChessAppNewGameViaEmail>(delegate(ChessAppNewGameViaEmail dialog)
			{
				dialog.GameName = "g1";
				dialog.MyEmailAddress = "white@localhost";
				dialog.OpponentEmailAddress = "black@localhost";
				dialog.MyColor = ChessPieceColor.White;
				Ui.Press(dialog, "OKBtn");
			});
			Ui.Click(window, "FileNewGameViaEmailMI_Click");
			return window;
		}

		static ChessMove Move(int fromColumn, int fromRow, int toColumn, int toRow)
		{
			return new ChessMove(new ChessPosition(fromColumn, fromRow), new ChessPosition(toColumn, toRow));
		}

		[Fact]
		public void AMoveIsMailedWithTheGameThatHoldsIt()
		{
			ChessWindow white = StartEmailGame("127.0.0.1");
			SmtpReceiver receiver = new SmtpReceiver();
			Ui.WhenShown<ChessAppSendMail>(delegate(ChessAppSendMail dialog) { Ui.Press(dialog, "OKBtn"); });
			Ui.Call(white, "Moving", Move(5, 2, 5, 4));
			string mail = receiver.Wait();

			Assert.Contains("g1_001", mail);
			// Finds the part whose filename is g1_001.cgs, skips the rest of its header lines up
			// to the blank line, and captures the base64 body that follows.
			Match attachment = Regex.Match(mail, "filename=\"?g1_001.cgs\"?\\s*\\r?\\n(?:\\S.*\\r?\\n)*\\r?\\n([A-Za-z0-9+/=\\r\\n]+)");
			Assert.True(attachment.Success, mail);
			string game = Encoding.UTF8.GetString(Convert.FromBase64String(attachment.Groups[1].Value));
			ChessWindow black = new ChessWindow();
			black.LoadGameFromXMLString(game);
			Assert.Equal("<e2,e4>", Ui.Get<Stack>(black, "historyMove").Peek().ToString());
			// Loading White's mailed game is expected to make this window play Black.
			Assert.Equal(ChessPieceColor.Black, black.MYColor);
		}

		[Fact]
		public void AFailedSendTakesTheMoveBack()
		{
			ChessWindow white = StartEmailGame("");
			ChessBoard before = (ChessBoard)Ui.Get<ChessBoard>(white, "chessboard").Clone();
			Ui.WhenShown<ChessAppSendMail>(delegate(ChessAppSendMail dialog)
			{
				Ui.Press(dialog, "OKBtn");
				// Registered inside the first handler so that it catches the next form shown after
				// OK, which it closes.
				Ui.WhenShown<Form>(delegate(Form box) { box.Close(); });
			});
			Ui.Call(white, "Moving", Move(5, 2, 5, 4));

			ChessBoard board = Ui.Get<ChessBoard>(white, "chessboard");
			Assert.True(board == before);
			Assert.Same(board, Ui.Get<ChessEngine>(white, "engine").ForBoard);
			Assert.Empty(Ui.Get<Stack>(white, "historyMove"));
			Assert.Empty(Ui.Get<Stack>(white, "historyBoard"));
			Assert.False(Ui.Get<bool>(white, "ChangedSinceSaved"));
		}
	}
}
