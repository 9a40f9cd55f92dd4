/*
 * Plays moves directly on ChessBoard objects to check en passant timing, the fifty-move claim,
 * piece values and move types. It also tests engine helpers and the moves the engines choose. Play
 * pushes a clone of each earlier board onto the history, as the window does. Some tests call
 * private engine methods by name. The last test builds a lost position from XML and checks that
 * each engine answers with the same move.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using ChessApplication;
using Xunit;

namespace ZalleTra.Tests
{
	public class RulesTests
	{
		static ChessPosition Sq(string s)
		{
			// File letter a..h maps to column 1..8 and the digit to the row, so "e4" is (5,4).
			return new ChessPosition(s[0] - 'a' + 1, s[1] - '0');
		}

		static ChessMove Mv(string s)
		{
			return new ChessMove(Sq(s.Substring(0, 2)), Sq(s.Substring(2, 2)));
		}

		/// <summary>Plays the moves as the window does, each earlier board pushed on the history.</summary>
		static ChessMoveErrorEnum Play(ChessBoard board, Stack history, params string[] moves)
		{
			// Only the result of the last move is returned; a failing earlier move is just left
			// out of the history, and play goes on.
			ChessMoveErrorEnum err = ChessMoveErrorEnum.NoError;
			foreach (string move in moves)
			{
				// The clone is taken before MovePiece because the history must hold the position
				// each move started from.
				ChessBoard before = (ChessBoard)board.Clone();
				err = board.MovePiece(Mv(move), history);
				if (err == ChessMoveErrorEnum.NoError)
				{
					history.Push(before);
				}
			}
			return err;
		}

		[Fact]
		public void EnPassantOnlyRightAfterTheDoubleStep()
		{
			ChessBoard board = new ChessBoard(3, 3, 1, 9, 5);
			// The double step d7d5 lands beside the pawn on e5, so e5d6 takes it en passant and d5
			// must then be empty.
			Assert.Equal(ChessMoveErrorEnum.NoError, Play(board, new Stack(), "e2e4", "a7a6", "e4e5", "d7d5", "e5d6"));
			Assert.Null(board.GetPiece(Sq("d5")));

			board = new ChessBoard(3, 3, 1, 9, 5);
			// With the tempo pair h2h3 h7h6 in between, the same capture is no longer allowed.
			Assert.Equal(ChessMoveErrorEnum.IllegalMove, Play(board, new Stack(), "e2e4", "a7a6", "e4e5", "d7d5", "h2h3", "h7h6", "e5d6"));

			board = new ChessBoard(3, 3, 1, 9, 5);
			// Black captures en passant: d4e3 takes the pawn that has just double-stepped to e4.
			Assert.Equal(ChessMoveErrorEnum.NoError, Play(board, new Stack(), "a2a3", "d7d5", "a3a4", "d5d4", "e2e4", "d4e3"));
			Assert.Null(board.GetPiece(Sq("e4")));

			board = new ChessBoard(3, 3, 1, 9, 5);
			// The pawn reaches d5 by two single steps, so no en passant is allowed.
			Assert.Equal(ChessMoveErrorEnum.IllegalMove, Play(board, new Stack(), "e2e4", "d7d6", "e4e5", "d6d5", "e5d6"));
		}

		[Fact]
		public void FiftyMoveRuleNeedsFiftyMovesOfEachSide()
		{
			ChessBoard board = new ChessBoard(3, 3, 1, 9, 5);
			Stack history = new Stack();
			string[] shuffle = { "g1f3", "g8f6", "f3g1", "f6g8" };
			// Fifty half-moves are only 25 moves for each side, so the claim is refused; after 100
			// half-moves the claim is accepted.
			for (int i = 0; i < 50; i++)
			{
				Play(board, history, shuffle[i % 4]);
			}
			Assert.Equal(ChessMoveErrorEnum.IllegalDrawClaim, board.MovePiece(ChessMove.ClaimDrawRule50Move(), history));
			for (int i = 50; i < 100; i++)
			{
				Play(board, history, shuffle[i % 4]);
			}
			Assert.Equal(ChessMoveErrorEnum.NoError, board.MovePiece(ChessMove.ClaimDrawRule50Move(), history));
			Assert.Equal(ChessGameState.Draw, board.GameState);
		}

		[Fact]
		public void PiecesOfANewBoardAndTheirMoves()
		{
			ChessBoard board = new ChessBoard(3, 3, 2, 9, 5);
			Assert.Equal("Pawn", board.GetPiece(1, 2).GetType().Name);
			Assert.Equal(2.0, board.GetPiece(1, 2).RelativeValue);
			// The pawns on a2 and h7 belong to opposite sides but carry the same value.
			Assert.Equal(2.0, board.GetPiece(8, 7).RelativeValue);

			// e4 is empty, so the method throws and names otherPosition as the faulty argument.
			ArgumentException ex = Assert.Throws<ArgumentException>(() => board.GetPiece(Sq("e2")).HasOppositeColor(Sq("e4")));
			Assert.Equal("otherPosition", ex.ParamName);

			Play(board, new Stack(), "e2e4", "e7e5", "f1c4");
			// After the bishop reaches c4, every move to rows 1 to 3 goes back toward white's side
			// and must be typed Backward.
			foreach (ChessMove move in board.GetPiece(Sq("c4")).GenerateLegalMoves())
			{
				if (move.To.Row < 4)
				{
					Assert.Equal(ChessMoveType.Backward, move.MoveType);
				}
			}
		}

		[Fact]
		public void EngineHelpersNameTheWinnerAndTheMinimum()
		{
			ChessBoard board = new ChessBoard(3, 3, 1, 9, 5);
			// Fool's mate: after d8h4 white is mated, so black has won.
			Play(board, new Stack(), "f2f3", "e7e5", "g2g4", "d8h4");
			Assert.Equal(ChessGameState.BlackWon, board.GameState);
			ChessEngine engine = new SimpleEngine(board, new Stack(), 2);
			// The state is reset so that only TerminalCondition can set BlackWon again; with an
			// empty move array it must report a terminal node.
			board.GameState = ChessGameState.Ordinary;
			object[] args = { new ChessMove[0], board, 1, 0.0 };
			Assert.True((bool)Ui.Call(engine, "TerminalCondition", args));
			Assert.Equal(ChessGameState.BlackWon, board.GameState);

			// MinIndex gives the index of the smallest value: in {1, 5, 3} that is 0.
			Assert.Equal(0, Ui.Call(engine, "MinIndex", new object[] { new double[] { 1, 5, 3 } }));
		}

		[Fact]
		public void SearchNBestPicksAmongAllTiedBoards()
		{
			SearchNBestEngine engine = new SearchNBestEngine(new ChessBoard(3, 3, 1, 9, 5), new Stack(), 3, 3);
			ChessBoard[] boards = new ChessBoard[10];
			for (int i = 0; i < boards.Length; i++)
			{
				boards[i] = new ChessBoard(3, 3, 1, 9, 5);
			}
			bool beyondFirstThree = false;
			// The score array is all zeros, so all ten boards tie. Over at most 30 runs, some
			// board past the first three must be chosen, which shows ties are not broken by array
			// order.
			for (int run = 0; run < 30 && !beyondFirstThree; run++)
			{
				ChessBoard[] shuffled = (ChessBoard[])boards.Clone();
				object[] args = { shuffled, new double[10], null, null };
				Ui.Call(engine, "SelectBest", args);
				foreach (ChessBoard chosen in (ChessBoard[])args[2])
				{
					beyondFirstThree |= Array.FindIndex(boards, b => ReferenceEquals(b, chosen)) >= 3;
				}
			}
			Assert.True(beyondFirstThree);
		}

		/// <summary>
		/// Builds one piece element for ChessBoard's XML reader: the color, a column number from
		/// the file letter, the row, the value, and movementBonus and lastMove both set to 1.
		/// </summary>
		static string Piece(string type, int color, string square, double value)
		{
			return "<" + type + "><color>" + color + "</color><ChessPosition><Column>" + (square[0] - 'a' + 1)
				+ "</Column><Row>" + square[1] + "</Row></ChessPosition><relativeValue>" + value
				+ "</relativeValue><movementBonus>1</movementBonus><lastMove>1</lastMove></" + type + ">";
		}

		[Fact]
		public void EveryEngineTakesTheRepetitionDrawWhenLost()
		{
			// Color 1 owns the rank-2 pawns and moves first here (WhosTurn 1).
			StringBuilder xml = new StringBuilder("<ChessBoard><WhosTurn>1</WhosTurn>");
			xml.Append(Piece("King", 1, "h1", 104)).Append(Piece("Queen", 1, "e8", 9)).Append(Piece("Pawn", 1, "a2", 1)).Append(Piece("Pawn", 1, "c2", 1));
			xml.Append(Piece("King", 0, "h7", 104)).Append(Piece("Pawn", 0, "g7", 1)).Append(Piece("Rook", 0, "a8", 5)).Append(Piece("Bishop", 0, "b8", 3));
			xml.Append(Piece("Queen", 0, "b7", 9)).Append(Piece("Rook", 0, "g4", 5));
			for (int row = 3; row <= 7; row++)
			{
				xml.Append(Piece("Pawn", 0, "a" + row, 1)).Append(Piece("Pawn", 0, "c" + row, 1));
			}
			xml.Append("</ChessBoard>");

			Func<ChessBoard, Stack, ChessEngine>[] engines = {
				(b, h) => new SimpleEngine(b, h, 3),
				(b, h) => new AlphaBetaEngine(b, h, 3),
				(b, h) => new SearchNBestEngine(b, h, 3, 6) };
			foreach (Func<ChessBoard, Stack, ChessEngine> make in engines)
			{
				// Each engine gets a fresh board parsed from the same XML and its own history.
				ChessBoard board = new ChessBoard(new XmlTextReader(new StringReader(xml.ToString())));
				Stack history = new Stack();
				// The queen shuttles between e8 and h5 while the black king shuttles between h7
				// and g8, so positions repeat. The board is worth -22 for white, and each engine
				// must answer h5e8, which continues the repetition.
				Assert.Equal(ChessMoveErrorEnum.NoError, Play(board, history, "e8h5", "h7g8", "h5e8", "g8h7", "e8h5", "h7g8"));
				Assert.Equal(-22.0, board.GenerateBoardValue());
				ChessEngine engine = make(board, history);
				// BeginDecideBestMove starts the search and EndDecideBestMove waits for its
				// result.
				ChessMove move = engine.EndDecideBestMove(engine.BeginDecideBestMove());
				Assert.Equal("<h5,e8>", move.ToString());
			}
		}
	}
}
