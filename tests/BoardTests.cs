/*
 * Tests that the board enforces move rules and turn order and survives an XML round trip, and that
 * a drag released outside the grid is clamped to its corner cell.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ChessApplication;
using Xunit;

namespace ZalleTra.Tests
{
	public class BoardTests
	{
		static ChessBoard NewBoard()
		{
			return new ChessBoard(3, 3, 1, 9, 5);
		}

		static ChessPosition Sq(string s)
		{
			// Turns text like "e2" into (5, 2); only single-digit rows are read.
			return new ChessPosition(s[0] - 'a' + 1, s[1] - '0');
		}

		[Fact]
		public void MovesAreCheckedAndTheBoardSavesAndLoads()
		{
			ChessBoard board = NewBoard();
			Assert.Equal(ChessMoveErrorEnum.NoError, board.MovePiece(Sq("e2"), Sq("e4")));
			// After White's e2-e4 it is Black's turn, so Black's b8-b6 fails as illegal. A failed
			// move does not pass the turn, so White's d2-d4 then fails as WrongSide.
			Assert.Equal(ChessMoveErrorEnum.IllegalMove, board.MovePiece(Sq("b8"), Sq("b6")));
			Assert.Equal(ChessMoveErrorEnum.WrongSide, board.MovePiece(Sq("d2"), Sq("d4")));
			Assert.Equal("e4", board.GetPiece(Sq("e4")).Position.ToString());

			StringWriter text = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(text);
			board.SaveToXml(writer);
			writer.Flush();
			ChessBoard read = new ChessBoard(new XmlTextReader(new StringReader(text.ToString())));
			Assert.True(read == board);
			Assert.Equal(ChessMoveErrorEnum.NoError, read.MovePiece(Sq("e7"), Sq("e5")));
			// Moving only the copy makes the two boards differ, which shows the reloaded board is
			// independent of the original.
			Assert.False(read == board);
		}

		[Fact]
		public void ADragReleasedBesideTheBoardEndsOnItsEdgeSquare()
		{
			ImageGrid grid = Ui.Get<ImageGrid>(new ChessWindow(), "chessGrid2");
			Point to = new Point(-1, -1);
			grid.Dragged += delegate(object sender, Point from, Point target) { to = target; };
			Ui.Call(grid, "ImageGrid_MouseDown", grid, new MouseEventArgs(MouseButtons.Left, 1, grid.Width / 2, grid.Height / 2, 0));
			Ui.Call(grid, "ChessGrid_MouseUp", grid, new MouseEventArgs(MouseButtons.Left, 1, -grid.Width, -grid.Height, 0));
			Assert.Equal(new Point(0, 0), to);
		}
	}
}
