using System.IO;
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
			return new ChessPosition(s[0] - 'a' + 1, s[1] - '0');
		}

		[Fact]
		public void MovesAreCheckedAndTheBoardSavesAndLoads()
		{
			ChessBoard board = NewBoard();
			Assert.Equal(ChessMoveErrorEnum.NoError, board.MovePiece(Sq("e2"), Sq("e4")));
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
			Assert.False(read == board);
		}
	}
}
