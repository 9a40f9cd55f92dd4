/*
 * Drives ChessWindow games by calling their handlers and reading their fields by name, then checks
 * the history, the game state and the controls. The first test uses knight shuffles to reach a
 * threefold repetition and claims the draw. It saves the game to XML, loads it into a window that
 * already has moves, and steps back two moves. It also checks that a malformed engine element
 * makes the load throw within ten seconds. The second test checks that the back-move menu items
 * follow the history. It also checks that, when both sides are computer players, finishing one
 * search starts the next one.
 */
using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ChessApplication;
using Xunit;

namespace ZalleTra.Tests
{
	public class HistoryTests
	{
		/// <summary>
		/// Reads four characters such as "g1f3": the file letter a..h becomes column 1..8 and the
		/// digit is the row, so "g1f3" is (7,1) to (6,3).
		/// </summary>
		static ChessMove Mv(string s)
		{
			return new ChessMove(new ChessPosition(s[0] - 'a' + 1, s[1] - '0'), new ChessPosition(s[2] - 'a' + 1, s[3] - '0'));
		}

		static ChessWindow TwoHumans()
		{
			ChessWindow window = new ChessWindow();
			// Only black's player type is set here; white keeps the type the constructor gives it.
			window.BlackPlayerType = ChessPlayerType.Human;
			return window;
		}

		static void Shuffle(ChessWindow window, int moves)
		{
			// Each four-move cycle takes both knights out and back, so the starting position
			// returns every four moves; 20 moves reach it six times.
			string[] shuffle = { "g1f3", "g8f6", "f3g1", "f6g8" };
			for (int i = 0; i < moves; i++)
			{
				Ui.Call(window, "Moving", Mv(shuffle[i % 4]));
			}
		}

		[Fact]
		public void AGameEndedByAClaimSavesLoadsAndStepsBackToItsNewestBoards()
		{
			ChessWindow played = TwoHumans();
			Shuffle(played, 20);
			Ui.Click(played, "ClaimDraw3StateRepeatRuleMI_Click");
			Assert.Equal(ChessGameState.Draw, Ui.Get<ChessBoard>(played, "chessboard").GameState);
			string game = played.SaveGameToXMLString();

			ChessWindow loaded = TwoHumans();
			// These two moves are already on the board, so the assertion below shows that loading
			// replaces the history: 20 moves plus the claim give 21 entries.
			Shuffle(loaded, 2);
			loaded.LoadGameFromXMLString(game);
			Assert.Equal(21, Ui.Get<Stack>(loaded, "historyMove").Count);
			Assert.Equal(ChessGameState.Draw, Ui.Get<ChessBoard>(loaded, "chessboard").GameState);
			// Stepping back two entries from 21 leaves 19, so the draw claim counts as one of the
			// entries undone.
			Ui.Click(loaded, "CommandBaclward2MovesMI_Click");
			Assert.Equal(19, Ui.Get<ChessBoard>(loaded, "chessboard").NumberOfMovePlayed);
			Assert.Equal(19, Ui.Get<Stack>(loaded, "historyMove").Count);

			// An engine element without an end tag fails the load instead of hanging it.
			string noEngineEnd = game.Replace("<MoveHistory>", "<MoveEngine><AlphaBetaEngine /></MoveEngine><MoveHistory>");
			ChessWindow reloaded = TwoHumans();
			Exception failure = null;
			// The load runs on a background thread, so a hang ends at the 10-second Join instead
			// of blocking the test run; the load wraps the XmlException in the exception it
			// throws.
			Thread load = new Thread(delegate()
			{
				try { reloaded.LoadGameFromXMLString(noEngineEnd); }
				catch (Exception ex) { failure = ex; }
			});
			load.IsBackground = true;
			load.Start();
			Assert.True(load.Join(10000));
			Assert.IsType<XmlException>(failure.InnerException);
		}

		[Fact]
		public void NewGamesAndComputerMovesKeepControlsAndEngineInStep()
		{
			ChessWindow window = TwoHumans();
			window.ConfigureUI();
			MenuItem back1 = Ui.Get<MenuItem>(window, "CommandBackward1MoveMI");
			MenuItem back2 = Ui.Get<MenuItem>(window, "CommandBaclward2MovesMI");
			// With an empty history both items are off; after one move only the one-move item
			// turns on, because undoing two moves needs two entries.
			Assert.False(back1.Enabled);
			Assert.False(back2.Enabled);
			Shuffle(window, 1);
			Assert.True(back1.Enabled);
			Assert.False(back2.Enabled);

			window.StartNewGame();
			// A new game must give the engine the window's current board object, not the board of
			// the previous game.
			Assert.Same(Ui.Get<ChessBoard>(window, "chessboard"), Ui.Get<ChessEngine>(window, "engine").ForBoard);

			window.WhitePlayerType = ChessPlayerType.Computer;
			window.BlackPlayerType = ChessPlayerType.Computer;
			// A depth-1 engine keeps each search short.
			Ui.Set(window, "engine", new AlphaBetaEngine(Ui.Get<ChessBoard>(window, "chessboard"), Ui.Get<Stack>(window, "historyBoard"), 1));
			Ui.Call(window, "CallMoveGeneration", false);
			IAsyncResult search = Ui.Get<IAsyncResult>(window, "GenerateMoveAsyncResult");
			search.AsyncWaitHandle.WaitOne(30000);
			// The tick is invoked directly instead of waiting for the timer. It applies white's
			// finished move, and that move must at once start black's search and disable the
			// board.
			Ui.Click(window, "pollTimer_Tick");
			Assert.Equal(1, Ui.Get<ChessBoard>(window, "chessboard").NumberOfMovePlayed);
			Assert.True(Ui.Get<bool>(window, "isGenerating"));
			Assert.False(Ui.Get<Control>(window, "chessGrid2").Enabled);
			// Waits for black's search as well, so no search is still running when the test ends.
			Ui.Get<IAsyncResult>(window, "GenerateMoveAsyncResult").AsyncWaitHandle.WaitOne(30000);
		}
	}
}
