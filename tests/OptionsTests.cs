/*
 * Checks the options dialog. It must show the window's rook value and highlight time, OK must
 * write them to Data/Config.xml so that a new window starts with them, and Cancel must leave the
 * file unchanged. The original file text is written back at the end.
 */
using System.IO;
using System.Timers;
using ChessApplication;
using Xunit;

namespace ZalleTra.Tests
{
	public class OptionsTests
	{
		[Fact]
		public void SavedOptionsKeepTheRookValueAndTheHighlightSecondsApart()
		{
			string config = "Data/Config.xml";
			string before = File.ReadAllText(config);
			try
			{
				ChessWindow window = new ChessWindow();
				Ui.WhenShown<ChessAppOptions>(delegate(ChessAppOptions options)
				{
					Assert.Equal(Ui.Get<double>(window, "RookValue"), options.RookValue);
					// The dialog holds the highlight in seconds while the timer Interval is in
					// milliseconds.
					Assert.Equal(Ui.Get<Timer>(window, "highlightTimer").Interval, options.MoveHightlightSec * 1000.0);
					options.RookValue = 6;
					options.MoveHightlightSec = 2;
					Ui.Press(options, "OKBtn");
				});
				Ui.Click(window, "FileOptionsMI_Click");
				Assert.Contains("<ValueOfRook>6</ValueOfRook>", File.ReadAllText(config));

				ChessWindow restarted = new ChessWindow();
				Assert.Equal(6.0, Ui.Get<double>(restarted, "RookValue"));
				// The 2 seconds saved above read back as an Interval of 2000 ms.
				Assert.Equal(2000.0, Ui.Get<Timer>(restarted, "highlightTimer").Interval);

				Ui.WhenShown<ChessAppOptions>(delegate(ChessAppOptions options) { Ui.Press(options, "CancelBtn"); });
				string saved = File.ReadAllText(config);
				Ui.Click(restarted, "FileOptionsMI_Click");
				Assert.Equal(saved, File.ReadAllText(config));
			}
			finally
			{
				File.WriteAllText(config, before);
			}
		}
	}
}
