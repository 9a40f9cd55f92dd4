/*
 * Checks that the program's help file contains every topic its dialogs and menus request.
 */
using System.IO;
using System.Text;
using ChessApplication;
using Xunit;

namespace ZalleTra.Tests
{
	public class HelpTests
	{
		[Fact]
		public void TheHelpFileHoldsEveryPageTheProgramOpens()
		{
			string helpFilePath = Ui.Get<string>(new ChessWindow(), "HelpFilePath");
			// Help > Contents and Help > Index open DataDir + "/EmilChess_sv.chm".
			Assert.Equal("EmilChess_sv.chm", Path.GetFileName(helpFilePath));
			// ISO-8859-1 maps each byte to one character, so names stored in the binary can be
			// searched as text; "ITSF" is the CHM signature.
			string chm = Encoding.GetEncoding("iso-8859-1").GetString(File.ReadAllBytes(helpFilePath));
			Assert.StartsWith("ITSF", chm);
			foreach (string page in new string[] { "NewGame.htm", "NewGameEmail.htm", "NewGameServer.htm", "NewGameClient.htm", "Options.htm", "SendMail.htm", "Contents.hhc", "Index.hhk" })
			{
				Assert.Contains("/" + page, chm);
			}
		}
	}
}
