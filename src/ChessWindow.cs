/*
 * Runs the main chess window: it draws a ChessBoard on an 8x8 ImageGrid with a captured-piece
 * strip above and below, turns grid drags into ChessMove objects, and handles each accepted move
 * according to the type of the player who moves next. A computer turn starts an asynchronous
 * engine search that pollTimer polls. An e-mail turn mails a saved game. A network turn hands the
 * move to ZalleTraService or ChessService, and NetworkTimer polls for the opponent's moves and
 * chat. Undo state lives in the historyBoard and historyMove stacks, which Moving pushes together
 * and stepBack pops together. Configuration, skin and saved games are XML files.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Collections;
using System.Xml;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Threading;
using System.Web.Mail;

using System.ComponentModel;
using System.Windows.Forms;

using System.Timers;


namespace ChessApplication
{

	/// <summary>
	/// All game state lives in this form: the current board, the engine bound to it, both history
	/// stacks and the player types. Any method that replaces chessboard must also set
	/// engine.ForBoard, as Moving, stepBack, StartNewGame and LoadGame do.
	/// </summary>
	public class ChessWindow : System.Windows.Forms.Form
	{

		delegate ChessMove GenerateMoveDelegate();       

		/// <summary>
		/// Main sets this from the first command-line argument before the window is built, and the
		/// constructor loads it as a saved game when it is non-empty.
		/// </summary>
		private static string FileToOpen=null;

		private System.Windows.Forms.StatusBar statusBar1;

		private ImageGrid chessGrid2;

		private MainMenu mainMenu1;

		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// The player types of both colors choose the branch in Moving, the commands enableControls
		/// offers and the block SaveGame writes. A game counts as a network game wherever either
		/// side is a network client or a network server.
		/// </summary>
		ChessPlayerType BlackPlayer;
		ChessPlayerType WhitePlayer;

		/// <summary>
		/// The color of the person at this window. Network games refuse drags of the other color's
		/// pieces, e-mail games enable the board only when this color is to move, and ConfigureUI
		/// labels this side with MeStr.
		/// </summary>
		ChessPieceColor MyColor;
		string BlackEmailAddress;
		string WhiteEmailAddress;
		/// <summary>
		/// Together with the move count, this names the e-mailed save file and the mail subject.
		/// </summary>
		string GameName;

		/// <summary>
		/// Written to and read from the NetworkGameInfo block of a game file, and passed to the
		/// server dialog when such a game is reloaded.
		/// </summary>
		int ListenPort;

		/// <summary>
		/// Tells pollTimer_Tick whether the finished search was only a suggestion, which is
		/// highlighted, or a computer move, which is played.
		/// </summary>
		bool hintGeneration;
		/// <summary>
		/// True while a search runs. The drag and selection handlers ignore input while it is set.
		/// </summary>
		bool isGenerating;

		ChessBoard chessboard;

		/// <summary>
		/// Boards as they were before each accepted move, newest on top, so popping one restores
		/// the position before that move. The engine is given this same Stack object.
		/// </summary>
		Stack historyBoard;
		/// <summary>
		/// The moves that match historyBoard, newest on top. After a game is loaded it can hold
		/// more entries than historyBoard, which keeps at most eight.
		/// </summary>
		Stack historyMove;

		/// <summary>
		/// Closing asks for confirmation only while this is false. Moving sets it false after each
		/// accepted move; saving, loading and a successful e-mail send set it true.
		/// </summary>
		bool ChangedSinceSaved;

		/// <summary>
		/// The connection to a remote server. It is set only when this window joins a game as a
		/// client; the server side uses the static members of ZalleTraService instead.
		/// </summary>
		ZalleTraService ChessService;

		/// <summary>
		/// While this is true, statusBar1_DrawItem paints the search progress bar under the status
		/// text.
		/// </summary>
		bool ShowProgress;
		/// <summary>
		/// Which color is drawn at the bottom of the grid. Both coordinate conversions, the axis
		/// labels and the captured strips depend on it, so after construction it is changed through
		/// SetColorAtBottom, which also redraws.
		/// </summary>
		ChessPieceColor ColorAtBottom;

		/// <summary>
		/// The piece images are first loaded from the Original skin folder and are replaced by
		/// LoadSkin when the configured skin loads.
		/// </summary>
		Image BlackBishopImage;
		Image BlackKingImage;
		Image BlackKnightImage;
		Image BlackPawnImage;
		Image BlackQueenImage;
		Image BlackRookImage;
		Image WhiteBishopImage;
		Image WhiteKingImage;
		Image WhiteKnightImage;
		Image WhitePawnImage;
		Image WhiteQueenImage;
		Image WhiteRookImage;

		/// <summary>
		/// Taken from the form's own colors until a skin supplies its own.
		/// </summary>
		Color WindowBack;
		Color WindowFore;
		Color StatusBarFontColor;
		Color StatusBarProgressBarColor;

		/// <summary>
		/// Brushes for the dark and light squares. Each captured strip is filled with the brush
		/// opposite to the color of the pieces it shows: captured white pieces lie on BlackBrush
		/// and captured black pieces on WhiteBrush.
		/// </summary>
		Brush BlackBrush;
		Brush WhiteBrush;

		/// <summary>
		/// Config.xml as loaded, kept so that SaveConfig can write changed values into the same
		/// tree and save it back.
		/// </summary>
		XmlDocument ConfigXmlDoc;
		/// <summary>
		/// Piece values passed to each new ChessBoard. The constructor sets defaults and LoadConfig
		/// replaces them from Config.xml.
		/// </summary>
		double BishopValue;
		double KnightValue;
		double PawnValue;
		double QueenValue;
		double RookValue;
		/// <summary>
		/// A path to a skin XML file. A value that starts with Skins is taken relative to
		/// ProgramDir.
		/// </summary>
		string SkinPath;
		int ServicePort;
		string EmailAddress;
		string SMTPServer;
		string LanguageCode;

		/// <summary>
		/// The executable's folder, derived in the constructor. Skins and the temporary e-mail
		/// files are placed relative to it.
		/// </summary>
		string ProgramDir;
		/// <summary>
		/// ProgramDir plus /Data. It holds Config.xml, the two schemas and the help files.
		/// </summary>
		string DataDir;

		string HelpFilePath;

		/// <summary>
		/// The move search in use. It is rebuilt for each new or loaded game, and its ForBoard and
		/// BoardHistoryStack must point at the current board and history.
		/// </summary>
		ChessEngine engine;
		/// <summary>
		/// The handle of the running search. CallMoveGeneration starts it and pollTimer_Tick
		/// finishes it once IsCompleted is set.
		/// </summary>
		IAsyncResult GenerateMoveAsyncResult;
		
		/// <summary>
		/// Localized strings. GetString follows the current UI culture, so texts read before the
		/// culture is set come in the default language.
		/// </summary>
		ResourceManager rm;

		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ListBox historyListBox;
        private Label nextPlayerLabel;

		private System.Windows.Forms.Timer pollTimer;
		private System.Windows.Forms.MenuItem FileMI;
		private System.Windows.Forms.MenuItem HelpMI;
		private System.Windows.Forms.MenuItem HelpAboutMI;
		private System.Windows.Forms.MenuItem FileExitMI;
		private System.Windows.Forms.MenuItem CommandMI;
		private System.Windows.Forms.MenuItem FileSaveGameMI;
		private System.Windows.Forms.MenuItem FileLoadGameMI;
		private System.Windows.Forms.MenuItem CommandBackward1MoveMI;
		private System.Windows.Forms.MenuItem CommandBaclward2MovesMI;
		private System.Windows.Forms.MenuItem CommandSuggestMoveMI;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.Label BlackPlayerColorLabel;
		private System.Windows.Forms.Label WhitePlayerColorLabel;
		private System.Windows.Forms.MenuItem Claim50MovesRuleMI;
		private System.Windows.Forms.MenuItem ClaimDraw3StateRepeatRuleMI;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Timers.Timer highlightTimer;
		private System.Windows.Forms.MenuItem ShowPossibleMovesForPieceMI;
		private System.Windows.Forms.Label MoveHistoryLabel;
		private System.Windows.Forms.Label PlayerToMoveLabel;
		private System.Windows.Forms.Label BlackPlayerLabel;
		private System.Windows.Forms.Label WhitePlayerLabel;
		private System.Windows.Forms.MenuItem FileOptionsMI;
		private System.Windows.Forms.MenuItem FileNewGameMI;
        /// <summary>
        /// Created once and reused, so the new-game dialog keeps its last settings from one game to
        /// the next.
        /// </summary>
        private ChessAppNewGameDlg ngd;

		string BlackInCheckStr;
		string WhiteInCheckStr;
		string GameEndedInDrawStr;
		string BlackWonStr;
		string WhiteWonStr;
		string BlackStr;
		string WhiteStr;
		string ComputerStr;
		string HumanStr;
		string HumanIPNetworkClientStr;
		string HumanIPNetworkServerStr;
		string HumanEmailStr;
		/// <summary>
		/// Display names that ConfigureUI indexes by (int)ChessPlayerType, so the order filled in
		/// the constructor must follow the enum's numeric values.
		/// </summary>
		string[] ChessPlayerTypeStrings;
		string MeStr;
		string NoPieceSelectedStr;
		string ChooseBlackInsteadStr;
		string ChooseWhiteInsteadStr;
		string WouldPutBlackInCheckStr;
		string WouldPutWhiteInCheckStr;
		string IllegalMoveStr;
		string IllegalDrawClaimStr;
		string NrMovesStr;
		string SureOfQuitingStr;
		string SureOfQuiting_titleStr;
		string Illegal_move_not_my_turnStr;
		string Sending_mail_failed_becauseStr;
		string Invalid_smtp_serverStr;
		string Change_smtp_server_withStr;
		string Error_loading_skinStr;
		string Error_loading_configuration_fileStr;
		string Error_saving_configuration_fileStr;
		string Error_loading_gameStr;
		string Error_saving_gameStr;
		string Lost_connectionStr;

		private System.Windows.Forms.MenuItem FileNewGameServerMI;
        private System.Windows.Forms.MenuItem FileNewGameClientMI;
		private System.Windows.Forms.Timer NetworkTimer;
		private System.Windows.Forms.TextBox SendMsgTB;
		private System.Windows.Forms.TextBox MessagesTB;
		string UnableToStepBackStr;
		private System.Windows.Forms.MenuItem ViewMI;
		private System.Windows.Forms.MenuItem ViewBlackAtBottomMI;
		private System.Windows.Forms.MenuItem ViewWhiteAtBottomMI;
		private System.Windows.Forms.MenuItem FileNewGameViaEmailMI;
		private System.Windows.Forms.MenuItem menuItem3;
		private ImageGrid Captured1IG;
		private ImageGrid Captured2IG;
		private System.Windows.Forms.MenuItem HelpContentsMI;
		private System.Windows.Forms.MenuItem HelpIndexMI;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.StatusBarPanel StatusBarPanel1;




		/// <summary>
		/// Builds the controls, loads the default images and brushes, reads the configuration and
		/// skin, and localizes every text. It then creates an empty board and a depth-4
		/// AlphaBetaEngine, with the computer playing Black. A file given on the command line is
		/// loaded near the end and replaces that default game.
		/// </summary>
		public ChessWindow()
		{
			InitializeComponent();
            StatusBarFontColor = Color.Black;
			Assembly executable=System.Reflection.Assembly.GetExecutingAssembly();
			ProgramDir = executable.Location;
			// Strips the trailing "\" + assembly name + ".exe" (4 characters) from the executable
			// path, leaving its folder. For example, "C:\Games\ZalleTra.exe" with name "ZalleTra"
			// gives 1+8+4 = 13, which leaves "C:\Games". This assumes the file extension is
			// exactly four characters long.
			int length=1+executable.GetName().Name.Length+4;
			ProgramDir = ProgramDir.Remove(ProgramDir.Length-length, length);
			DataDir = ProgramDir + @"/Data";

			ShowProgress = false;

			ColorAtBottom = ChessPieceColor.White;

			// These defaults remain for any value LoadConfig cannot read.
			BishopValue = 3.0;
			KnightValue = 3.0;
			PawnValue = 1.0;
			QueenValue = 9.0;
			RookValue = 5.0;

			// These files must exist beside the executable. A missing one throws out of the
			// constructor.
			BlackBishopImage = new Bitmap(ProgramDir+@"/Skins/Original/BlackBishop.bmp");
			BlackKingImage = new Bitmap(ProgramDir+@"/Skins/Original/BlackKing.bmp");
			BlackKnightImage = new Bitmap(ProgramDir+@"/Skins/Original/BlackKnight.bmp");
			BlackPawnImage = new Bitmap(ProgramDir+@"/Skins/Original/BlackPawn.bmp");
			BlackQueenImage = new Bitmap(ProgramDir+@"/Skins/Original/BlackQueen.bmp");
			BlackRookImage = new Bitmap(ProgramDir+@"/Skins/Original/BlackRook.bmp");

			WhiteBishopImage = new Bitmap(ProgramDir+@"/Skins/Original/WhiteBishop.bmp");
			WhiteKingImage = new Bitmap(ProgramDir+@"/Skins/Original/WhiteKing.bmp");
			WhiteKnightImage = new Bitmap(ProgramDir+@"/Skins/Original/WhiteKnight.bmp");
			WhitePawnImage = new Bitmap(ProgramDir+@"/Skins/Original/WhitePawn.bmp");
			WhiteQueenImage = new Bitmap(ProgramDir+@"/Skins/Original/WhiteQueen.bmp");
			WhiteRookImage = new Bitmap(ProgramDir+@"/Skins/Original/WhiteRook.bmp");

			// Pure blue pixels in the default bitmaps become transparent, so the square color
			// shows around each piece.
			Color TransparentColor = Color.Blue;
			((Bitmap)BlackBishopImage).MakeTransparent(TransparentColor);
			((Bitmap)BlackKingImage).MakeTransparent(TransparentColor);
			((Bitmap)BlackKnightImage).MakeTransparent(TransparentColor);
			((Bitmap)BlackPawnImage).MakeTransparent(TransparentColor);
			((Bitmap)BlackQueenImage).MakeTransparent(TransparentColor);
			((Bitmap)BlackRookImage).MakeTransparent(TransparentColor);

			((Bitmap)WhiteBishopImage).MakeTransparent(TransparentColor);
			((Bitmap)WhiteKingImage).MakeTransparent(TransparentColor);
			((Bitmap)WhiteKnightImage).MakeTransparent(TransparentColor);
			((Bitmap)WhitePawnImage).MakeTransparent(TransparentColor);
			((Bitmap)WhiteQueenImage).MakeTransparent(TransparentColor);
			((Bitmap)WhiteRookImage).MakeTransparent(TransparentColor);
			
			WindowBack = this.BackColor;
			WindowFore = this.ForeColor;

			// Default brushes. LoadSkin replaces both and also gives them to the board squares.
			BlackBrush = new SolidBrush(Color.Red);
			WhiteBrush = new SolidBrush(Color.White);

			// Picks the strip backgrounds for the starting orientation, following the same pattern
			// as SetColorAtBottom.
			if (ColorAtBottom == ChessPieceColor.Black)
			{
				Captured2IG.DarkBackBrush = BlackBrush;
				Captured2IG.LightBackBrush = BlackBrush;
				Captured1IG.DarkBackBrush = WhiteBrush;
				Captured1IG.LightBackBrush = WhiteBrush;
			}
			else
			{
				Captured1IG.DarkBackBrush = BlackBrush;
				Captured1IG.LightBackBrush = BlackBrush;
				Captured2IG.DarkBackBrush = WhiteBrush;
				Captured2IG.LightBackBrush = WhiteBrush;
			}


			
			// The errors that loading the config and the skin can show need their texts first.
			rm = new ResourceManager("ChessApplication.Strings", this.GetType().Assembly);
			Error_loading_skinStr=rm.GetString("Error_loading_skin");
			Error_loading_configuration_fileStr=rm.GetString("Error_loading_configuration_file");
			// LoadConfig also loads the skin, so the piece images and colors are final after this
			// call. It reports its own errors, and any value it does not reach keeps the default
			// set above.
			LoadConfig();
			// An empty or missing LanguageCode leaves the system UI culture in place. A name that
			// CultureInfo does not recognize throws here.
			if (LanguageCode != null && LanguageCode != "")
			{
				Thread.CurrentThread.CurrentUICulture = new CultureInfo(LanguageCode);
			}
			// Every text from here on is read after the culture switch, so it comes in the
			// configured language.
			this.Text = rm.GetString("ChessWindow");
            FileMI.Text = rm.GetString("FileMI");
            FileNewGameMI.Text = rm.GetString("FileNewGameMI");
			FileNewGameClientMI.Text = rm.GetString("FileNewGameClientMI");
			FileNewGameServerMI.Text = rm.GetString("FileNewGameServerMI");
			FileNewGameViaEmailMI.Text=rm.GetString("FileNewGameViaEmailMI");
			FileSaveGameMI.Text=rm.GetString("FileSaveGameMI");
			FileLoadGameMI.Text=rm.GetString("FileLoadGameMI");
			FileOptionsMI.Text=rm.GetString("FileOptionsMI");
			FileExitMI.Text=rm.GetString("FileExitMI");
			ViewMI.Text=rm.GetString("ViewMI");
			ViewBlackAtBottomMI.Text=rm.GetString("ViewBlackAtBottomMI");
			ViewWhiteAtBottomMI.Text=rm.GetString("ViewWhiteAtBottomMI");
			CommandMI.Text=rm.GetString("CommandMI");
			CommandBackward1MoveMI.Text=rm.GetString("CommandBackward1MoveMI");
			CommandBaclward2MovesMI.Text=rm.GetString("CommandBaclward2MovesMI");
			Claim50MovesRuleMI.Text=rm.GetString("Claim50MovesRuleMI");
			ClaimDraw3StateRepeatRuleMI.Text=rm.GetString("ClaimDraw3StateRepeatRuleMI");
			CommandSuggestMoveMI.Text=rm.GetString("CommandSuggestMoveMI");
			ShowPossibleMovesForPieceMI.Text=rm.GetString("ShowPossibleMovesForPieceMI");
			HelpMI.Text=rm.GetString("HelpMI");
			HelpContentsMI.Text=rm.GetString("HelpContentsMI");
			HelpIndexMI.Text=rm.GetString("HelpIndexMI");
			HelpAboutMI.Text=rm.GetString("HelpAboutMI");
			MoveHistoryLabel.Text = rm.GetString("MoveHistoryLabel");
			PlayerToMoveLabel.Text = rm.GetString("PlayerToMoveLabel");
			BlackPlayerColorLabel.Text = rm.GetString("BlackPlayerColorLabel");
			WhitePlayerColorLabel.Text = rm.GetString("WhitePlayerColorLabel");
			BlackPlayerLabel.Text = rm.GetString("BlackPlayerLabel");
			WhitePlayerLabel.Text = rm.GetString("WhitePlayerLabel");
            // A new game starts with White to move.
            nextPlayerLabel.Text = rm.GetString("White");
			BlackInCheckStr=rm.GetString("BlackInCheck");
			WhiteInCheckStr=rm.GetString("WhiteInCheck");
			GameEndedInDrawStr=rm.GetString("GameEndedInDraw");
			BlackWonStr=rm.GetString("BlackWon");
			WhiteWonStr=rm.GetString("WhiteWon");
			BlackStr=rm.GetString("Black");
			WhiteStr=rm.GetString("White");
			ComputerStr=rm.GetString("Computer");
			HumanStr=rm.GetString("Human");
			HumanIPNetworkClientStr=rm.GetString("HumanIPNetworkClient");
			HumanIPNetworkServerStr=rm.GetString("HumanIPNetworkServer");
			HumanEmailStr=rm.GetString("HumanEmail");
			ChessPlayerTypeStrings = new string[5];
			ChessPlayerTypeStrings[0]=HumanStr;
			ChessPlayerTypeStrings[1]=ComputerStr;
			ChessPlayerTypeStrings[2]=HumanIPNetworkClientStr;
			ChessPlayerTypeStrings[3]=HumanIPNetworkServerStr;
			ChessPlayerTypeStrings[4]=HumanEmailStr;
			MeStr=rm.GetString("Me");
			NoPieceSelectedStr=rm.GetString("NoPieceSelected");
			ChooseBlackInsteadStr=rm.GetString("ChooseBlackInstead");
			ChooseWhiteInsteadStr=rm.GetString("ChooseWhiteInstead");
			WouldPutBlackInCheckStr=rm.GetString("WouldPutBlackInCheck");
			WouldPutWhiteInCheckStr=rm.GetString("WouldPutWhiteInCheck");
			IllegalMoveStr=rm.GetString("IllegalMove");
			IllegalDrawClaimStr=rm.GetString("IllegalDrawClaim");
			NrMovesStr=rm.GetString("NrMoves");
			SureOfQuitingStr=rm.GetString("SureOfQuiting");
			SureOfQuiting_titleStr=rm.GetString("SureOfQuiting_title");
			UnableToStepBackStr = rm.GetString("UnableToStepBack");
			Illegal_move_not_my_turnStr=rm.GetString("Illegal_move_not_my_turn");
			Sending_mail_failed_becauseStr=rm.GetString("Sending_mail_failed_because");
			Invalid_smtp_serverStr=rm.GetString("Invalid_smtp_server");
			Change_smtp_server_withStr=rm.GetString("Change_smtp_server_with");
			// Read again now that the culture is set, replacing the texts read before LoadConfig.
			Error_loading_skinStr=rm.GetString("Error_loading_skin");
			Error_loading_configuration_fileStr=rm.GetString("Error_loading_configuration_file");
			Error_saving_configuration_fileStr=rm.GetString("Error_saving_configuration_file");
			Error_loading_gameStr=rm.GetString("Error_loading_game");
			Error_saving_gameStr=rm.GetString("Error_saving_game");
			Lost_connectionStr=rm.GetString("Lost_connection");

			// The help file name is itself a localized string, so each language can name its own
			// file. The dialogs receive this path.
			HelpFilePath = DataDir + @"/" + rm.GetString("HelpFileName");
			
			// An owner-drawn panel that fills the bar, so statusBar1_DrawItem can paint the text
			// over the progress bar.
			StatusBarPanel1 = new StatusBarPanel();
			StatusBarPanel1.AutoSize = StatusBarPanelAutoSize.Spring;
			StatusBarPanel1.Style = StatusBarPanelStyle.OwnerDraw;
			statusBar1.Panels.Add(StatusBarPanel1);
			statusBar1.ShowPanels = true;
			
			// A fresh board with the configured piece values. LoadGame below replaces it when a
			// file was given.
			chessboard = new ChessBoard(BishopValue, KnightValue, PawnValue, QueenValue, RookValue);
			historyBoard=new Stack();
			historyMove=new Stack();

			hintGeneration = false;
			isGenerating = false;

			// Starts true, so closing the window before any move asks nothing.
			ChangedSinceSaved = true;

			// The engine works on the same board object and history stack as the window, so
			// replacing either one means updating the engine.
			engine = new AlphaBetaEngine(chessboard, historyBoard, 4);

			// Default game: a human plays White against the computer, and the window waits for
			// White's drag.
			BlackPlayer = ChessPlayerType.Computer;
			WhitePlayer = ChessPlayerType.Human;

			MyColor = ChessPieceColor.White;

			// Passes this window to the static ZalleTraService before any game is loaded.
			ZalleTraService.SetChessWindow(this);
			// This load runs before the window is shown. LoadGame(string) reports a failure in a
			// message box instead of throwing.
			if (ChessWindow.FileToOpen != null && ChessWindow.FileToOpen != "")
			{
				LoadGame(ChessWindow.FileToOpen);
			}

			ngd = new ChessAppNewGameDlg(rm, HelpFilePath);
        
        }


		/// <summary>
		/// Public access to the player types, color and port. Setting them changes no label or
		/// layout until ConfigureUI runs.
		/// </summary>
		public ChessPlayerType BlackPlayerType
		{
			get
			{
				return BlackPlayer;	
			}
			set
			{
				BlackPlayer=value;
			}
		}
		public ChessPlayerType WhitePlayerType
		{
			get
			{
				return WhitePlayer;	
			}
			set
			{
				WhitePlayer=value;
			}			
		}
		public ChessPieceColor MYColor
		{
			get
			{
				return MyColor;
			}
			set
			{
				MyColor=value;
			}
		}		
		public int Port
		{
			get
			{
				return ListenPort;
			}
			set
			{
				ListenPort = value;
			}
		}






		/// <summary>
		/// Converts a 0-based grid cell, with its origin at the top left, into a 1-based column and
		/// row. With White at the bottom, cell (0,7) gives column 1, row 1, and cell (7,0) gives
		/// column 8, row 8. With Black at the bottom both axes flip, so cell (0,7) gives column 8,
		/// row 8.
		/// </summary>
		ChessPosition GridPoint2ChessPosition(Point gridPoint)
		{
			if (ColorAtBottom == ChessPieceColor.Black)
			{
				return new ChessPosition(8 - gridPoint.X, gridPoint.Y + 1);
			}
			else
			{
				return new ChessPosition(gridPoint.X + 1, 8 - gridPoint.Y);
			}
		}


        /// <summary>
        /// The inverse of GridPoint2ChessPosition for the same ColorAtBottom. With Black at the
        /// bottom, column 1, row 1 maps to cell (7,0) at the top right; with White at the bottom it
        /// maps to (0,7).
        /// </summary>
        Point ChessPositionGridPoint(ChessPosition position)
		{
			

			if (ColorAtBottom == ChessPieceColor.Black)
			{
				return new Point(8 - position.Column, position.Row - 1);
			}
			else
			{
				return new Point(position.Column - 1, 8 - position.Row);
			}
		}

		
		
		
		/// <summary>
		/// Sets the image of one square from the type and color of the piece found there. An empty
		/// square gets null, which clears any image left by an earlier position.
		/// </summary>
		void DisplayPiece(ChessPosition position)
		{
			
			if(chessboard.IsSqareOccupied(position)){
				if(chessboard.GetPiece(position).IsColorBlack())
				{
					if(chessboard.GetPiece(position) is Bishop)
					{
						chessGrid2.SetImage(ChessPositionGridPoint(position), BlackBishopImage);
					}
					else if(chessboard.GetPiece(position) is King)
					{
						chessGrid2.SetImage(ChessPositionGridPoint(position), BlackKingImage);
					}
					else if(chessboard.GetPiece(position) is Knight)
					{
						chessGrid2.SetImage(ChessPositionGridPoint(position), BlackKnightImage);
					}
					else if(chessboard.GetPiece(position) is Pawn)
					{
						chessGrid2.SetImage(ChessPositionGridPoint(position), BlackPawnImage);
					}
					else if(chessboard.GetPiece(position) is Queen)
					{
						chessGrid2.SetImage(ChessPositionGridPoint(position), BlackQueenImage);
					}
					else if(chessboard.GetPiece(position) is Rook)
					{
						chessGrid2.SetImage(ChessPositionGridPoint(position), BlackRookImage);
					}
					
				}else{
					
					if(chessboard.GetPiece(position) is Bishop)
					{
						chessGrid2.SetImage(ChessPositionGridPoint(position), WhiteBishopImage);
					}
					else if(chessboard.GetPiece(position) is King)
					{
						chessGrid2.SetImage(ChessPositionGridPoint(position), WhiteKingImage);
					}
					else if(chessboard.GetPiece(position) is Knight)
					{
						chessGrid2.SetImage(ChessPositionGridPoint(position), WhiteKnightImage);
					}
					else if(chessboard.GetPiece(position) is Pawn)
					{
						chessGrid2.SetImage(ChessPositionGridPoint(position), WhitePawnImage);
					}
					else if(chessboard.GetPiece(position) is Queen)
					{
						chessGrid2.SetImage(ChessPositionGridPoint(position), WhiteQueenImage);
					}
					else if(chessboard.GetPiece(position) is Rook)
					{
						chessGrid2.SetImage(ChessPositionGridPoint(position), WhiteRookImage);
					}
				}
			}else{
				chessGrid2.SetImage(ChessPositionGridPoint(position), null);
			}
		}
		
		
		/// <summary>
		/// Brings the grid in line with chessboard: it sets the side-to-move label, all 64 squares
		/// through DisplayPiece, and both captured strips. Moving, stepBack, StartNewGame and
		/// LoadGame each call it after changing chessboard.
		/// </summary>
		void DisplayChessBoard()
		{
			if (chessboard.ColorToMove == ChessPieceColor.Black)
			{
                nextPlayerLabel.Text = BlackStr;
			}
			else
			{
                nextPlayerLabel.Text = WhiteStr;
			}
			// y is the row and x the column, both from 1 to 8.
			for(int y=1;y<9;y++){
				for(int x=1;x<9;x++){
					DisplayPiece(new ChessPosition(x, y));
				}
			}
			DisplayCapturedPieces();
		}


		/// <summary>
		/// Rebuilds both strips from the counts that chessboard.CapturedPieces returns. Each strip
		/// is cleared and then filled from the left in the order queens, rooks, bishops, knights,
		/// pawns. For example, two captured white pawns and a white rook fill cells 0 to 2 as rook,
		/// pawn, pawn.
		/// </summary>
		void DisplayCapturedPieces()
		{
			Captured1IG.ClearImages();
			Captured2IG.ClearImages();


			int nrBlackBishops;
			int nrBlackKnights;
			int nrBlackPawns;
			int nrBlackQueens;
			int nrBlackRooks;

			int nrWhiteBishops;
			int nrWhiteKnights;
			int nrWhitePawns;
			int nrWhiteQueens;
			int nrWhiteRooks;

			ImageGrid ig1;
			ImageGrid ig2;


			// ig1 receives the black pieces and ig2 the white ones. With White at the bottom, the
			// black pieces go to Captured2IG under the board and the white ones to Captured1IG
			// above it.
			if (ColorAtBottom == ChessPieceColor.Black)
			{
				ig1 = this.Captured1IG;
				ig2 = this.Captured2IG;
			}
			else
			{
				ig1 = Captured2IG;
				ig2 = Captured1IG;
			}

			chessboard.CapturedPieces(out nrBlackBishops, out nrBlackKnights, out nrBlackPawns, out nrBlackQueens, out nrBlackRooks, out nrWhiteBishops, out nrWhiteKnights, out nrWhitePawns, out nrWhiteQueens, out nrWhiteRooks);


			int i;

			// The next free cell, reset to 0 for the second strip.
			int sqr = 0;

			for (i=0 ; i<nrBlackQueens ; i++ )
			{
				ig1.SetImage(new Point(sqr, 0), BlackQueenImage);
				sqr++;
			}
			for (i=0 ; i<nrBlackRooks ; i++ )
			{
				ig1.SetImage(new Point(sqr, 0), BlackRookImage);
				sqr++;
			}
			for (i=0 ; i<nrBlackBishops ; i++ )
			{
				ig1.SetImage(new Point(sqr, 0), BlackBishopImage);
				sqr++;
			}
			for (i=0 ; i<nrBlackKnights ; i++ )
			{
				ig1.SetImage(new Point(sqr, 0), BlackKnightImage);
				sqr++;
			}
			for (i=0 ; i<nrBlackPawns ; i++ )
			{
				ig1.SetImage(new Point(sqr, 0), BlackPawnImage);
				sqr++;
			}

			sqr = 0;
			for (i=0 ; i<nrWhiteQueens ; i++ )
			{
				ig2.SetImage(new Point(sqr, 0), WhiteQueenImage);
				sqr++;
			}
			for (i=0 ; i<nrWhiteRooks ; i++ )
			{
				ig2.SetImage(new Point(sqr, 0), WhiteRookImage);
				sqr++;
			}
			for (i=0 ; i<nrWhiteBishops ; i++ )
			{
				ig2.SetImage(new Point(sqr, 0), WhiteBishopImage);
				sqr++;
			}
			for (i=0 ; i<nrWhiteKnights ; i++ )
			{
				ig2.SetImage(new Point(sqr, 0), WhiteKnightImage);
				sqr++;
			}
			for (i=0 ; i<nrWhitePawns ; i++ )
			{
				ig2.SetImage(new Point(sqr, 0), WhitePawnImage);
				sqr++;
			}

			Captured1IG.Refresh();
			Captured2IG.Refresh();
		}




		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChessWindow));
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.FileMI = new System.Windows.Forms.MenuItem();
			this.FileNewGameMI = new System.Windows.Forms.MenuItem();
			this.FileNewGameClientMI = new System.Windows.Forms.MenuItem();
			this.FileNewGameServerMI = new System.Windows.Forms.MenuItem();
			this.FileNewGameViaEmailMI = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.FileSaveGameMI = new System.Windows.Forms.MenuItem();
			this.FileLoadGameMI = new System.Windows.Forms.MenuItem();
			this.FileOptionsMI = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.FileExitMI = new System.Windows.Forms.MenuItem();
			this.ViewMI = new System.Windows.Forms.MenuItem();
			this.ViewBlackAtBottomMI = new System.Windows.Forms.MenuItem();
			this.ViewWhiteAtBottomMI = new System.Windows.Forms.MenuItem();
			this.CommandMI = new System.Windows.Forms.MenuItem();
			this.CommandBackward1MoveMI = new System.Windows.Forms.MenuItem();
			this.CommandBaclward2MovesMI = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.Claim50MovesRuleMI = new System.Windows.Forms.MenuItem();
			this.ClaimDraw3StateRepeatRuleMI = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.CommandSuggestMoveMI = new System.Windows.Forms.MenuItem();
			this.ShowPossibleMovesForPieceMI = new System.Windows.Forms.MenuItem();
			this.HelpMI = new System.Windows.Forms.MenuItem();
			this.HelpContentsMI = new System.Windows.Forms.MenuItem();
			this.HelpIndexMI = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.HelpAboutMI = new System.Windows.Forms.MenuItem();
			this.panel1 = new System.Windows.Forms.Panel();
			this.MessagesTB = new System.Windows.Forms.TextBox();
			this.SendMsgTB = new System.Windows.Forms.TextBox();
            this.nextPlayerLabel = new System.Windows.Forms.Label();
			this.PlayerToMoveLabel = new System.Windows.Forms.Label();
			this.BlackPlayerColorLabel = new System.Windows.Forms.Label();
			this.WhitePlayerColorLabel = new System.Windows.Forms.Label();
			this.BlackPlayerLabel = new System.Windows.Forms.Label();
			this.WhitePlayerLabel = new System.Windows.Forms.Label();
			this.historyListBox = new System.Windows.Forms.ListBox();
			this.MoveHistoryLabel = new System.Windows.Forms.Label();
			this.pollTimer = new System.Windows.Forms.Timer(this.components);
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.highlightTimer = new System.Timers.Timer();
			this.NetworkTimer = new System.Windows.Forms.Timer(this.components);
			this.Captured2IG = new ImageGrid();
			this.Captured1IG = new ImageGrid();
            this.chessGrid2 = new ImageGrid();
			this.panel1.SuspendLayout();
            this.highlightTimer.BeginInit();
			this.SuspendLayout();

			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 304);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Size = new System.Drawing.Size(504, 16);
			this.statusBar1.TabIndex = 0;
			this.statusBar1.TextChanged += new System.EventHandler(this.statusBar1_TextChanged);
			this.statusBar1.PanelClick += new System.Windows.Forms.StatusBarPanelClickEventHandler(this.statusBar1_PanelClick);
			this.statusBar1.DrawItem += new System.Windows.Forms.StatusBarDrawItemEventHandler(this.statusBar1_DrawItem);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.FileMI,
                                                                                      this.ViewMI,
                                                                                      this.CommandMI,
                                                                                      this.HelpMI});
			// 
			// FileMI
			// 
			this.FileMI.Index = 0;
			this.FileMI.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                   this.FileNewGameMI,
                                                                                   this.FileNewGameClientMI,
                                                                                   this.FileNewGameServerMI,
                                                                                   this.FileNewGameViaEmailMI,
                                                                                   this.menuItem3,
                                                                                   this.FileSaveGameMI,
                                                                                   this.FileLoadGameMI,
                                                                                   this.FileOptionsMI,
                                                                                   this.menuItem1,
                                                                                   this.FileExitMI});
			this.FileMI.Text = "File";
			// 
			// FileNewGameMI
			// 
			this.FileNewGameMI.Index = 0;
			this.FileNewGameMI.Text = "New Game";
            this.FileNewGameMI.Click += new System.EventHandler(this.FileNewGameMI_Click);
            // 
			// FileNewGameClientMI
			// 
			this.FileNewGameClientMI.Index = 1;
			this.FileNewGameClientMI.Text = "New Game Client";
			this.FileNewGameClientMI.Click += new System.EventHandler(this.FileNewGameClientMI_Click);
			// 
			// FileNewGameServerMI
			// 
			this.FileNewGameServerMI.Index = 2;
			this.FileNewGameServerMI.Text = "New Game Server";
			this.FileNewGameServerMI.Click += new System.EventHandler(this.NewNetworkGameMI_Click);
			// 
			// FileNewGameViaEmailMI
			// 
			this.FileNewGameViaEmailMI.Index = 3;
			this.FileNewGameViaEmailMI.Text = "New Game via E-mail";
			this.FileNewGameViaEmailMI.Click += new System.EventHandler(this.FileNewGameViaEmailMI_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 4;
			this.menuItem3.Text = "-";
			// 
			// FileSaveGameMI
			// 
			this.FileSaveGameMI.Index = 5;
			this.FileSaveGameMI.Text = "Save Game";
			this.FileSaveGameMI.Click += new System.EventHandler(this.FileSaveGameMI_Click);
			// 
			// FileLoadGameMI
			// 
			this.FileLoadGameMI.Index = 6;
			this.FileLoadGameMI.Text = "Load Game";
			this.FileLoadGameMI.Click += new System.EventHandler(this.FileLoadGameMI_Click);
			// 
			// FileOptionsMI
			// 
			this.FileOptionsMI.Index = 7;
			this.FileOptionsMI.Text = "Options";
			this.FileOptionsMI.Click += new System.EventHandler(this.FileOptionsMI_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 8;
			this.menuItem1.Text = "-";
			// 
			// FileExitMI
			// 
			this.FileExitMI.Index = 9;
			this.FileExitMI.Text = "Exit";
			this.FileExitMI.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// ViewMI
			// 
			this.ViewMI.Index = 1;
			this.ViewMI.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                   this.ViewBlackAtBottomMI,
                                                                                   this.ViewWhiteAtBottomMI});
			this.ViewMI.Text = "View";
			// 
			// ViewBlackAtBottomMI
			// 
			this.ViewBlackAtBottomMI.Index = 0;
			this.ViewBlackAtBottomMI.Text = "Black at bottom";
			this.ViewBlackAtBottomMI.Click += new System.EventHandler(this.ViewBlackAtBottomMI_Click);
			// 
			// ViewWhiteAtBottomMI
			// 
			this.ViewWhiteAtBottomMI.Checked = true;
			this.ViewWhiteAtBottomMI.Index = 1;
			this.ViewWhiteAtBottomMI.Text = "White at bottom";
			this.ViewWhiteAtBottomMI.Click += new System.EventHandler(this.ViewWhiteAtBottomMI_Click);
			// 
			// CommandMI
			// 
			this.CommandMI.Index = 2;
			this.CommandMI.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.CommandBackward1MoveMI,
                                                                                      this.CommandBaclward2MovesMI,
                                                                                      this.menuItem2,
                                                                                      this.Claim50MovesRuleMI,
                                                                                      this.ClaimDraw3StateRepeatRuleMI,
                                                                                      this.menuItem4,
                                                                                      this.CommandSuggestMoveMI,
                                                                                      this.ShowPossibleMovesForPieceMI});
            this.CommandMI.Text = "Command";
            // 
            // CommandBackward1MoveMI
			// 
			this.CommandBackward1MoveMI.Enabled = false;
			this.CommandBackward1MoveMI.Index = 0;
			this.CommandBackward1MoveMI.Text = "Backward 1 move";
			this.CommandBackward1MoveMI.Click += new System.EventHandler(this.CommandBackward1MoveMI_Click);
			// 
			// CommandBaclward2MovesMI
			// 
			this.CommandBaclward2MovesMI.Enabled = false;
			this.CommandBaclward2MovesMI.Index = 1;
			this.CommandBaclward2MovesMI.Text = "Backward 2 moves";
			this.CommandBaclward2MovesMI.Click += new System.EventHandler(this.CommandBaclward2MovesMI_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 2;
			this.menuItem2.Text = "-";
			// 
			// Claim50MovesRuleMI
			//
			this.Claim50MovesRuleMI.Index = 3;
			this.Claim50MovesRuleMI.Text = "Claim draw because 50 moves rule";
			this.Claim50MovesRuleMI.Click += new System.EventHandler(this.Claim50MovesRuleMI_Click);
			// 
			// ClaimDraw3StateRepeatRuleMI
			// 
			this.ClaimDraw3StateRepeatRuleMI.Index = 4;
			this.ClaimDraw3StateRepeatRuleMI.Text = "Claim draw because state repeated 3 times";
			this.ClaimDraw3StateRepeatRuleMI.Click += new System.EventHandler(this.ClaimDraw3StateRepeatRuleMI_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 5;
			this.menuItem4.Text = "-";
			// 
			// CommandSuggestMoveMI
			// 
			this.CommandSuggestMoveMI.Index = 6;
			this.CommandSuggestMoveMI.Text = "Suggest move";
			this.CommandSuggestMoveMI.Click += new System.EventHandler(this.CommandSuggestMoveMI_Click);
			// 
			// ShowPossibleMovesForPieceMI
			// 
			this.ShowPossibleMovesForPieceMI.Index = 7;
			this.ShowPossibleMovesForPieceMI.Text = "Show Possible Moves For Piece";
			this.ShowPossibleMovesForPieceMI.Click += new System.EventHandler(this.ShowPossibleMovesForPieceMI_Click);
			// 
			// HelpMI
			// 
			this.HelpMI.Index = 3;
			this.HelpMI.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                   this.HelpContentsMI,
                                                                                   this.HelpIndexMI,
                                                                                   this.menuItem5,
                                                                                   this.HelpAboutMI});
			this.HelpMI.Text = "Help";
			// 
			// HelpContentsMI
			// 
			this.HelpContentsMI.Index = 0;
			this.HelpContentsMI.Text = "Contents";
			this.HelpContentsMI.Click += new System.EventHandler(this.HelpContentsMI_Click);
			// 
			// HelpIndexMI
			// 
			this.HelpIndexMI.Index = 1;
			this.HelpIndexMI.Text = "Index";
			this.HelpIndexMI.Click += new System.EventHandler(this.HelpIndexMI_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 2;
			this.menuItem5.Text = "-";
			// 
			// HelpAboutMI
			// 
			this.HelpAboutMI.Index = 3;
			this.HelpAboutMI.Text = "About";
			this.HelpAboutMI.Click += new System.EventHandler(this.HelpAboutMI_Click);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.Control;
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                this.MessagesTB,
                                                                                this.SendMsgTB,
																				this.nextPlayerLabel,
																				this.PlayerToMoveLabel,
																				this.BlackPlayerColorLabel,
																				this.WhitePlayerColorLabel,
																				this.BlackPlayerLabel,
																				this.WhitePlayerLabel,
																				this.historyListBox,
																				this.MoveHistoryLabel});
			this.panel1.Location = new System.Drawing.Point(344, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(160, 240);
			this.panel1.TabIndex = 2;
			// 
			// MessagesTB
			// 
			this.MessagesTB.Location = new System.Drawing.Point(0, 136);
			this.MessagesTB.Multiline = true;
			this.MessagesTB.Name = "MessagesTB";
			this.MessagesTB.Size = new System.Drawing.Size(152, 72);
			this.MessagesTB.TabIndex = 12;
			this.MessagesTB.Visible = false;
			// 
			// SendMsgTB
			// 
			this.SendMsgTB.Location = new System.Drawing.Point(0, 216);
			this.SendMsgTB.Name = "SendMsgTB";
			this.SendMsgTB.Size = new System.Drawing.Size(136, 20);
			this.SendMsgTB.TabIndex = 11;
			this.SendMsgTB.Visible = false;
			this.SendMsgTB.TextChanged += new System.EventHandler(this.SendMsgTB_TextChanged);
			this.SendMsgTB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SendMsgTB_KeyPress);
			// 
			// nextPlayerLabel
			// 
			this.nextPlayerLabel.Location = new System.Drawing.Point(96, 40);
            this.nextPlayerLabel.Name = "nextPlayerLabel";
			this.nextPlayerLabel.Size = new System.Drawing.Size(56, 16);
            this.nextPlayerLabel.TabIndex = 6;
            this.nextPlayerLabel.Text = "White";
            // 
			// PlayerToMoveLabel
			// 
			this.PlayerToMoveLabel.Location = new System.Drawing.Point(8, 40);
			this.PlayerToMoveLabel.Name = "PlayerToMoveLabel";
			this.PlayerToMoveLabel.Size = new System.Drawing.Size(88, 16);
			this.PlayerToMoveLabel.TabIndex = 5;
			this.PlayerToMoveLabel.Text = "Player to move:";
			// 
			// BlackPlayerColorLabel
			// 
			this.BlackPlayerColorLabel.Location = new System.Drawing.Point(96, 24);
			this.BlackPlayerColorLabel.Name = "BlackPlayerColorLabel";
			this.BlackPlayerColorLabel.Size = new System.Drawing.Size(64, 16);
			this.BlackPlayerColorLabel.TabIndex = 4;
			this.BlackPlayerColorLabel.Text = "Computer";
			// 
			// WhitePlayerColorLabel
			// 
			this.WhitePlayerColorLabel.Location = new System.Drawing.Point(96, 8);
			this.WhitePlayerColorLabel.Name = "WhitePlayerColorLabel";
			this.WhitePlayerColorLabel.Size = new System.Drawing.Size(64, 16);
			this.WhitePlayerColorLabel.TabIndex = 3;
			this.WhitePlayerColorLabel.Text = "Human";
			// 
			// BlackPlayerLabel
			// 
			this.BlackPlayerLabel.Location = new System.Drawing.Point(8, 24);
			this.BlackPlayerLabel.Name = "BlackPlayerLabel";
			this.BlackPlayerLabel.Size = new System.Drawing.Size(88, 16);
			this.BlackPlayerLabel.TabIndex = 2;
			this.BlackPlayerLabel.Text = "Black player:";
			// 
			// WhitePlayerLabel
			// 
			this.WhitePlayerLabel.Location = new System.Drawing.Point(8, 8);
			this.WhitePlayerLabel.Name = "WhitePlayerLabel";
			this.WhitePlayerLabel.Size = new System.Drawing.Size(88, 16);
			this.WhitePlayerLabel.TabIndex = 1;
			this.WhitePlayerLabel.Text = "White player:";
			this.WhitePlayerLabel.Click += new System.EventHandler(this.label1_Click);
			// 
			// historyListBox
			//
			this.historyListBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.historyListBox.Location = new System.Drawing.Point(0, 80);
			this.historyListBox.Name = "historyListBox";
			this.historyListBox.Size = new System.Drawing.Size(144, 108);
			this.historyListBox.TabIndex = 0;
			// 
			// MoveHistoryLabel
			// 
			this.MoveHistoryLabel.Location = new System.Drawing.Point(8, 64);
			this.MoveHistoryLabel.Name = "MoveHistoryLabel";
			this.MoveHistoryLabel.Size = new System.Drawing.Size(136, 23);
			this.MoveHistoryLabel.TabIndex = 7;
			this.MoveHistoryLabel.Text = "Move history:";
			// 
			// pollTimer
			// 
			this.pollTimer.Tick += new System.EventHandler(this.pollTimer_Tick);
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.DefaultExt = "cgs";
			this.saveFileDialog1.FileName = "ChessGame1";
			this.saveFileDialog1.Filter = "\"Chess Game Saves (*.cgs)|*.cgs";
			this.saveFileDialog1.Title = "Save Chess game";
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.DefaultExt = "cgs";
			this.openFileDialog1.Filter = "Chess Game Saves (*.cgs)|*.cgs";
			this.openFileDialog1.Title = "Open Chess Game Saves";
			// 
			// highlightTimer
			// 
			this.highlightTimer.Interval = 3000;
			this.highlightTimer.SynchronizingObject = this;
			this.highlightTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.highlightTimer_Elapsed);
			// 
			// NetworkTimer
			// 
			this.NetworkTimer.Tick += new System.EventHandler(this.NetworkTimer_Tick);
			// 
			// Captured2IG
			// 
			this.Captured2IG.GridSize = new System.Drawing.Size(17, 1);
			this.Captured2IG.HasGridLabels = false;
			this.Captured2IG.HighlightingColor = System.Drawing.Color.Green;
			this.Captured2IG.Location = new System.Drawing.Point(0, 232);
			this.Captured2IG.Name = "Captured2IG";
			this.Captured2IG.SelectedImage = new System.Drawing.Point(-1, -1);
			this.Captured2IG.SelectionColor = System.Drawing.Color.Purple;
			this.Captured2IG.SelectionLineWidth = 0.1F;
			this.Captured2IG.Size = new System.Drawing.Size(344, 32);
			this.Captured2IG.TabIndex = 4;
			// 
			// Captured1IG
			// 
			this.Captured1IG.GridSize = new System.Drawing.Size(17, 1);
			this.Captured1IG.HasGridLabels = false;
			this.Captured1IG.HighlightingColor = System.Drawing.Color.Green;
			this.Captured1IG.Location = new System.Drawing.Point(0, 0);
			this.Captured1IG.Name = "Captured1IG";
			this.Captured1IG.SelectedImage = new System.Drawing.Point(-1, -1);
			this.Captured1IG.SelectionColor = System.Drawing.Color.Purple;
			this.Captured1IG.SelectionLineWidth = 0.1F;
			this.Captured1IG.Size = new System.Drawing.Size(344, 32);
			this.Captured1IG.TabIndex = 3;
			// 
			// chessGrid2
			// 
			this.chessGrid2.GridSize = new System.Drawing.Size(8, 8);
			this.chessGrid2.HasGridLabels = true;
			this.chessGrid2.HighlightingColor = System.Drawing.Color.Lime;
			this.chessGrid2.Location = new System.Drawing.Point(0, 40);
			this.chessGrid2.Name = "chessGrid2";
			this.chessGrid2.SelectedImage = new System.Drawing.Point(-1, -1);
			this.chessGrid2.SelectionColor = System.Drawing.Color.Purple;
			this.chessGrid2.SelectionLineWidth = 0.1F;
			this.chessGrid2.Size = new System.Drawing.Size(344, 192);
			this.chessGrid2.TabIndex = 1;
			this.chessGrid2.Selected += new ImageGridEventHandler(this.chessGrid2_Selected);
			this.chessGrid2.SelectionChanged += new ImageGridSelectionChangeEventHandler(this.chessGrid2_SelectionChanged);
			this.chessGrid2.SquareClick += new ImageGridEventHandler(this.chessGrid2_SquareClick);
			this.chessGrid2.Dragged += new ImageGridSelectionChangeEventHandler(this.chessGrid2_Dragged);
			this.chessGrid2.UnSelected += new ImageGridEventHandler(this.chessGrid2_UnSelected);
			// 
			// ChessWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(504, 320);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.Captured2IG,
                                                                          this.Captured1IG,
                                                                          this.panel1,
                                                                          this.chessGrid2,
                                                                          this.statusBar1});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Name = "ChessWindow";
			this.Text = "ZalleTra";
			this.Load += new System.EventHandler(this.ChessWindow_Load);
			this.Activated += new System.EventHandler(this.ChessWindow_Activated);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ChessWindow_Closing);
			this.Resize += new System.EventHandler(this.ChessWindow_Resize);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.highlightTimer.EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args) 
		{
			// The first argument, if there is one, is opened as a saved game; any further
			// arguments are ignored.
			if (args.Length>0)
			{
				ChessWindow.FileToOpen = args[0];
			}
			else
			{
				ChessWindow.FileToOpen = null;
			}
			// Runs the message loop until the window closes.
			System.Windows.Forms.Application.Run(new ChessWindow());
		}

		private void statusBar1_PanelClick(object sender, System.Windows.Forms.StatusBarPanelClickEventArgs e)
		{
		}

		private void chessGrid1_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Lays out the board, the two strips and the side panel in the client area above the
		/// status bar. The board column is the square grid plus two strips, each a seventeenth of
		/// the grid's size, so its height is 19/17 of the grid. The grid is sized by whichever of
		/// width or height is tighter, and the panel keeps at least 175 pixels.
		/// </summary>
		private void ResizeWindow()
		{
			int actWidth;
			int actHeight;

			Size size = this.ClientSize;
			actWidth = size.Width ;
			actHeight = this.ClientSize.Height - this.statusBar1.Height;
			int actPanelWidth = 175;
			int gridSizeInPixels;
			int captured2IGySqrSize;
			int panelWidth = 175;

			// For the form's starting size of 504x320 with a 16-pixel bar, actHeight is 304. Since
			// 304*17 = 5168 is not above (504-175)*19 = 6251, height limits: the grid is 304*17/19
			// = 272, the strips are 304/19 = 16 and the panel is 504-272 = 232.
			if (actHeight*17 > (actWidth-actPanelWidth)*19)
			{
				// Width limits here: the panel keeps exactly 175 pixels, the strips get a
				// seventeenth of the grid, and the leftover height stays unused.
				gridSizeInPixels = actWidth - actPanelWidth;
				panelWidth = actPanelWidth;
				captured2IGySqrSize = gridSizeInPixels/17;
			}
			else
			{
				gridSizeInPixels = actHeight*17/19;
				captured2IGySqrSize = actHeight/19;
				panelWidth = actWidth - gridSizeInPixels;
			}
			this.chessGrid2.Size = new Size(gridSizeInPixels, gridSizeInPixels);
			// The strips are as wide as the grid and have 17 cells, so each cell is about as tall
			// as it is wide.
			this.Captured1IG.Size = new Size(gridSizeInPixels, captured2IGySqrSize);
			this.Captured2IG.Size = new Size(gridSizeInPixels, captured2IGySqrSize);

			// From the top down the order is Captured1IG, chessGrid2, Captured2IG, and the panel
			// sits to the right of all three.
			this.Captured1IG.Location = new Point(0,0);
			this.chessGrid2.Location = new Point(0,this.Captured1IG.Height);
			this.Captured2IG.Location = new Point(0,this.Captured1IG.Height+this.chessGrid2.Height);
			this.panel1.Location = new System.Drawing.Point(gridSizeInPixels, 0);
			this.panel1.Width = panelWidth;
			this.panel1.Height = actHeight;

			this.WhitePlayerColorLabel.Width = panelWidth - this.WhitePlayerColorLabel.Location.X;
			this.BlackPlayerColorLabel.Width = panelWidth - this.BlackPlayerColorLabel.Location.X;
			this.nextPlayerLabel.Width =  panelWidth - this.nextPlayerLabel.Location.X;
			this.historyListBox.Width = panelWidth;
			this.SendMsgTB.Width = panelWidth;
			this.MessagesTB.Width = panelWidth;
			// Network games show the chat boxes, and the history list and the message log share
			// the space above the send box equally. With a 304-pixel panel, a 20-pixel send box
			// and the list starting at 80, each gets (304-20-80)/2 = 102 pixels.
			if (BlackPlayer==ChessPlayerType.HumanIPNetworkClient || BlackPlayer==ChessPlayerType.HumanIPNetworkServer || WhitePlayer==ChessPlayerType.HumanIPNetworkClient || WhitePlayer==ChessPlayerType.HumanIPNetworkServer)
			{
				this.SendMsgTB.Location = new Point(0, panel1.Height-SendMsgTB.Height);
				historyListBox.Height=(panel1.Height-SendMsgTB.Height-historyListBox.Location.Y)/2;
				MessagesTB.Location = new Point(0, historyListBox.Location.Y+historyListBox.Height);
				MessagesTB.Height = SendMsgTB.Location.Y - MessagesTB.Location.Y;
			}
			else
			{
				// Other games give the rest of the panel to the history list, and enableControls
				// keeps the chat boxes hidden.
				this.historyListBox.Height = actHeight-historyListBox.Location.Y;
			}
		}

		private void ChessWindow_Resize(object sender, System.EventArgs e)
		{
			ResizeWindow();
		}

		/// <summary>
		/// The first paint of the board, after the constructor may have loaded a game.
		/// </summary>
		private void ChessWindow_Load(object sender, System.EventArgs e)
		{
			DisplayChessBoard();
		}

		private void chessGrid2_SquareClick(object sender, Point p)
		{

		}


		/// <summary>
		/// Selecting an empty square is cancelled at once. In both cases old highlights, from a
		/// hint or the last computer move, are cleared and the possible-moves command is offered.
		/// </summary>
		private void chessGrid2_Selected(object sender, Point p)
		{
			if (chessboard.GetPiece(GridPoint2ChessPosition(p)) == null)
			{
				this.chessGrid2.DoUnselect();
				this.chessGrid2.SetNoneHighlighted();
				this.ShowPossibleMovesForPieceMI.Enabled=true;
			}
			else
			{
				this.chessGrid2.SetNoneHighlighted();
				this.ShowPossibleMovesForPieceMI.Enabled=true;
			}
		}


		/// <summary>
		/// With no selection there is no piece to show moves for, so the command is disabled.
		/// </summary>
		private void chessGrid2_UnSelected(object sender, Point p)
		{
			this.chessGrid2.SetNoneHighlighted();
			this.ShowPossibleMovesForPieceMI.Enabled=false;
		}



		/// <summary>
		/// Applies a move or a draw claim to chessboard and reacts to the result. An accepted move
		/// updates the status text, the history stacks and the list, then starts whatever the next
		/// player needs. A rejected move only sets a status message. In both cases the board is
		/// redrawn and the selection cleared.
		/// </summary>
		void Moving(ChessMove move)
		{
			ChessMoveErrorEnum err;
			// The clone is the position before the move. It becomes the undo entry and, for an
			// e-mail turn, the fallback if sending fails.
			ChessBoard newChessboard = (ChessBoard)chessboard.Clone();
			err = chessboard.MovePiece(move, historyBoard);

			switch (err)
			{
				case ChessMoveErrorEnum.NoError:
					statusBar1.Text = "";
					// An accepted move marks the game as changed, so closing the window now asks
					// first.
					ChangedSinceSaved=false;
                    // GameState is read after the move, so the message describes the position the
                    // next player faces. States not listed leave the status empty.
                    switch (chessboard.GameState)
					{
						case ChessGameState.BlackInCheck:
							statusBar1.Text = BlackInCheckStr;
							break;
						case ChessGameState.WhiteInCheck:
                            statusBar1.Text = WhiteInCheckStr;
							break;
						case ChessGameState.Draw:
                            statusBar1.Text = GameEndedInDrawStr;
                            break;
						case ChessGameState.BlackWon:
                            statusBar1.Text = BlackWonStr;
							break;
						case ChessGameState.WhiteWon:
                            statusBar1.Text = WhiteWonStr;
							break;
					}

				ChessPlayerType PlayerType;

					// ColorToMove has already switched, so this is the type of the player who
					// moves next.
					if (chessboard.ColorToMove == ChessPieceColor.Black)
					{
						PlayerType = BlackPlayer; 
					}
					else
					{
						PlayerType = WhitePlayer; 
					}

					// An e-mail turn records its history in the e-mail branch below: before the
					// send, so the mailed game holds the move, and taken back if the send fails,
					// so history never holds a move the opponent did not receive.
					if (PlayerType != ChessPlayerType.HumanEmail)
					{
						// Numbers the entry with the board's move count after the move, padded to
						// three digits such as 007, and scrolls to the newest entry.
						historyListBox.Items.Add(chessboard.NumberOfMovePlayed.ToString("000")+": "+move.From+" -> "+move.To);
						if (historyListBox.Items.Count > 0)
						{
							historyListBox.TopIndex = historyListBox.Items.Count-1;
						}
						historyBoard.Push(newChessboard);
						historyMove.Push(move);
						// Called after the pushes, so the undo commands see the new history depth.
						enableControls();
					}
					switch (PlayerType)
					{
						case ChessPlayerType.Computer:
							// A computer plays next, so its search starts; pollTimer_Tick plays
							// the move once the search finishes.
							this.CallMoveGeneration(false);
							break;
						case ChessPlayerType.HumanEmail:
							historyBoard.Push(newChessboard);
							historyMove.Push(move);
							// Black moves next, so White has just moved at this window, and the
							// game goes from White's address to Black's.
							if (chessboard.ColorToMove == ChessPieceColor.Black)
							{
								//mail the game to black
								if (SendGameByEmail(GameName, WhiteEmailAddress, BlackEmailAddress, SMTPServer))
								{
									historyListBox.Items.Add(chessboard.NumberOfMovePlayed.ToString("000")+": "+move.From+" -> "+move.To);
									if (historyListBox.Items.Count > 0)
									{
										historyListBox.TopIndex = historyListBox.Items.Count-1;
									}
									enableControls();
								}
								else
								{
									// Sending failed, so the board and history revert to their state
									// before the move and the player can try again.
									historyBoard.Pop();
									historyMove.Pop();
									chessboard = newChessboard;
									// The engine must follow the restored board, or its next
									// search would use the position that includes the unsent move.
									engine.ForBoard = chessboard;
								}
							}
							else
							{
								//mail the game to white
								if (SendGameByEmail(GameName, BlackEmailAddress, WhiteEmailAddress, SMTPServer))
								{
									historyListBox.Items.Add(chessboard.NumberOfMovePlayed.ToString("000")+": "+move.From+" -> "+move.To);
									if (historyListBox.Items.Count > 0)
									{
										historyListBox.TopIndex = historyListBox.Items.Count-1;
									}
									enableControls();
								}
								else
								{
									historyBoard.Pop();
									historyMove.Pop();
									chessboard = newChessboard;
									engine.ForBoard = chessboard;
								}
							}
							break;
						// The next player is the remote client, so this window is the server. The
						// local move is left in the static ZalleTraService for the client to
						// fetch. The MyColor check skips moves that came from the remote side,
						// because after those it is the local color's turn.
						case ChessPlayerType.HumanIPNetworkClient:
							if (MyColor != chessboard.ColorToMove)
							{
								ZalleTraService.SetServerMove(move);
							}
							break;
						// The mirror case on the client: the local move is sent to the server
						// through ChessService.
						case ChessPlayerType.HumanIPNetworkServer:
							if (MyColor != chessboard.ColorToMove)
							{
								ChessService.SetClientMove(move);
							}
							break;
					}					
					break;
				case ChessMoveErrorEnum.NoPiece:
                    statusBar1.Text = NoPieceSelectedStr;
                    break;
				// The message names the color that should move, because the piece picked belongs
				// to the other side.
				case ChessMoveErrorEnum.WrongSide:
					if (chessboard.ColorToMove == ChessPieceColor.Black)
					{
						statusBar1.Text = ChooseBlackInsteadStr;
					}
					else
					{
						statusBar1.Text = ChooseWhiteInsteadStr;
					}
					break;
				// ColorToMove has not changed after a rejected move, so it names the mover whose
				// king would be exposed.
				case ChessMoveErrorEnum.PutMyKingInCheck:
					if (chessboard.ColorToMove == ChessPieceColor.Black)
					{
						statusBar1.Text = WouldPutBlackInCheckStr;
					}
					else
					{
						statusBar1.Text = WouldPutWhiteInCheckStr;
					}
					break;
				case ChessMoveErrorEnum.IllegalMove:
                    statusBar1.Text = IllegalMoveStr;
					break;
				case ChessMoveErrorEnum.IllegalDrawClaim:
                    statusBar1.Text = IllegalDrawClaimStr;
					break;
			}
			// Runs for both outcomes, so a rejected drag also loses its selection.
			DisplayChessBoard();
			chessGrid2.DoUnselect();
            chessGrid2.Refresh();
		}



		/// <summary>
		/// Turns a drag on the grid into a move. All input is ignored during a search. In a network
		/// game a piece of the opponent's color is refused here, while an empty start square is
		/// left for Moving to reject.
		/// </summary>
		private void chessGrid2_Dragged(object sender, Point from, Point to)
		{
			if (!isGenerating)
			{
				if (BlackPlayer == ChessPlayerType.HumanIPNetworkClient || BlackPlayer == ChessPlayerType.HumanIPNetworkServer || WhitePlayer == ChessPlayerType.HumanIPNetworkClient || WhitePlayer == ChessPlayerType.HumanIPNetworkServer)
				{
					if (chessboard.GetPiece(GridPoint2ChessPosition(from)) != null && chessboard.GetPiece(GridPoint2ChessPosition(from)).Color != MyColor)
					{
						statusBar1.Text = Illegal_move_not_my_turnStr;
						chessGrid2.DoUnselect();
						chessGrid2.Refresh();
						return;
					}
				}
				Moving(new ChessMove(GridPoint2ChessPosition(from), GridPoint2ChessPosition(to)));
			}
		}


		/// <summary>
		/// Follows the same rules as chessGrid2_Dragged, for a move made by selecting one square
		/// and then another.
		/// </summary>
		private void chessGrid2_SelectionChanged(object sender, Point from, Point to)
		{
			if (!isGenerating)
			{
				if (BlackPlayer==ChessPlayerType.HumanIPNetworkClient || BlackPlayer==ChessPlayerType.HumanIPNetworkServer || WhitePlayer==ChessPlayerType.HumanIPNetworkClient || WhitePlayer==ChessPlayerType.HumanIPNetworkServer)
				{
					if(chessboard.GetPiece(GridPoint2ChessPosition(from))!=null && chessboard.GetPiece(GridPoint2ChessPosition(from)).Color != MyColor)
					{
						statusBar1.Text=Illegal_move_not_my_turnStr;
						chessGrid2.DoUnselect();
						chessGrid2.Refresh();
						return;
					}
				}
				Moving(new ChessMove(GridPoint2ChessPosition(from), GridPoint2ChessPosition(to)));
			}
		}

		/// <summary>
		/// Bound to File &gt; Exit. Closing runs ChessWindow_Closing, which may cancel it.
		/// </summary>
		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			GenerateMoveAsyncResult = engine.BeginDecideBestMove();
			ChessMove bestMove = engine.EndDecideBestMove(GenerateMoveAsyncResult);
			Moving(bestMove);
		}

		private void label1_Click(object sender, System.EventArgs e)
		{
		}

		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			CallMoveGeneration(false);
		}

		/// <summary>
		/// Starts an asynchronous search for the side to move unless the game has been won or
		/// drawn. The parameter shadows the field and is copied into it, so pollTimer_Tick knows
		/// whether to only show the result or to play it. The board stays disabled until the search
		/// ends.
		/// </summary>
		void CallMoveGeneration(bool hintGeneration)
		{
			if (chessboard.GameState != ChessGameState.BlackWon && chessboard.GameState != ChessGameState.WhiteWon && chessboard.GameState != ChessGameState.Draw)
			{
				this.hintGeneration = hintGeneration;
				disableUI();
				// Nothing here waits for the result; pollTimer_Tick collects it, so the window
				// stays responsive.
				GenerateMoveAsyncResult = engine.BeginDecideBestMove();
				this.ShowProgress = true;
				pollTimer.Start();
			}
		}

		/// <summary>
		/// Blocks board input for the length of a search. isGenerating makes the drag and selection
		/// handlers ignore input as well.
		/// </summary>
		void disableUI()
		{
			isGenerating=true;
			this.chessGrid2.Enabled=false;
		}

		void enableUI()
		{
			isGenerating=false;
			this.chessGrid2.Enabled=true;
		}

		/// <summary>
		/// Polls the running search on each tick. Until the search finishes, the status text shows
		/// the number of generated moves, and the resulting repaint also draws the progress bar.
		/// Once it finishes, the result is either highlighted as a hint or played.
		/// </summary>
		private void pollTimer_Tick(object sender, System.EventArgs e)
		{
			// GenerateMoveAsyncResult is set before pollTimer starts, so it is never null here.
			if (GenerateMoveAsyncResult.IsCompleted)
			{
				pollTimer.Stop();
				ShowProgress=false;
				ChessMove move = engine.EndDecideBestMove(GenerateMoveAsyncResult);
				// The UI is enabled before Moving, so a search that Moving starts for the next
				// computer move keeps the board disabled.
				enableUI();
				if (hintGeneration)
				{
                    chessGrid2.SetNoneHighlighted();
                    chessGrid2.SetHighlight(ChessPositionGridPoint(move.From), true);
					chessGrid2.SetHighlight(ChessPositionGridPoint(move.To), true);
					chessGrid2.Refresh();
				}
				else
				{
					// Draw claims are played without highlighting. Real moves are highlighted, and
					// highlightTimer clears the highlights after its interval.
					if (move.DrawState == ChessDrawType.NoDraw)
					{
                        chessGrid2.SetNoneHighlighted();
                        chessGrid2.SetHighlight(ChessPositionGridPoint(move.From), true);
						chessGrid2.SetHighlight(ChessPositionGridPoint(move.To), true);
						chessGrid2.Refresh();
						this.highlightTimer.Enabled = true;
					}
					Moving(move);
				}
			}
			else
			{
				// Padded to seven digits, such as 0012345. Changing the text raises
				// statusBar1_TextChanged, which repaints the owner-drawn panel.
				statusBar1.Text=NrMovesStr+": "+engine.NumberOfGeneratedMoves.ToString("0000000");
				statusBar1.Refresh();
			}
		}
	

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			ChessMove move = engine.DecideBestMove();
			Moving(move);
		}

		/// <summary>
		/// Starts a local game from the new-game dialog: it sets the player types, clears the board
		/// and history, and builds an engine of the chosen kind and depth. If White is the
		/// computer, its first move is searched at once.
		/// </summary>
		private void FileNewGameMI_Click(object sender, System.EventArgs e)
		{
			DialogResult dr = this.ngd.ShowDialog(this);
			if (dr==DialogResult.OK)
			{
				chessboard = new ChessBoard(BishopValue, KnightValue, PawnValue, QueenValue, RookValue);

				if (ngd.IsWhiteComputer())
				{
					this.WhitePlayer = ChessPlayerType.Computer;
				}
				else
				{
					// With two humans MyColor ends as Black, because the black branch runs last.
					this.WhitePlayer = ChessPlayerType.Human;
					this.MyColor = ChessPieceColor.White;
				}
				if (ngd.IsBlackComputer())
				{
					this.BlackPlayer = ChessPlayerType.Computer;
				}
				else
				{
					this.BlackPlayer = ChessPlayerType.Human;
					this.MyColor = ChessPieceColor.Black;
				}
				
				// StartNewGame runs before the engine is rebuilt, so the new engine is constructed
				// on the cleared board and history.
				StartNewGame();

				// The method name selects the engine. An unknown name falls back to SimpleEngine,
				// the same as Simple.
				if (ngd.GetGenerationMethod() == "AlphaBeta")
				{
					engine = new AlphaBetaEngine(this.chessboard, this.historyBoard, ngd.GetSearchDepth());
				} 
				else if (ngd.GetGenerationMethod() == "SearchNBest")
				{
					engine = new SearchNBestEngine(this.chessboard, this.historyBoard, ngd.GetSearchDepth(), ngd.GetSearchNodes());
				}
				else if (ngd.GetGenerationMethod() == "Simple")
				{
					engine = new SimpleEngine(this.chessboard, this.historyBoard, ngd.GetSearchDepth());
				}
				else
				{
					engine = new SimpleEngine(this.chessboard, this.historyBoard, ngd.GetSearchDepth());
				}


				// ConfigureUI needs the new player types to label both sides and to choose the
				// board orientation.
				ConfigureUI();
				if (this.WhitePlayer == ChessPlayerType.Computer)
				{
					CallMoveGeneration(false);
				}
			}
		}

		/// <summary>
		/// Searches for the side to move but only highlights the result; the player still makes the
		/// move.
		/// </summary>
		private void CommandSuggestMoveMI_Click(object sender, System.EventArgs e)
		{
			CallMoveGeneration(true);
		}

		private void HelpAboutMI_Click(object sender, System.EventArgs e)
		{
			ChessAppAbout cAp = new ChessAppAbout(rm);
			cAp.ShowDialog(this);
		}

		/// <summary>
		/// Asks before closing only when a move has been made since the last save, load or
		/// successful send. The default button is No, so pressing Enter keeps the window open.
		/// </summary>
		private void ChessWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!ChangedSinceSaved && DialogResult.No == MessageBox.Show(SureOfQuitingStr, SureOfQuiting_titleStr, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2))
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Writes the game to a file as UTF-8 XML. Any error, such as an unwritable path, is shown
		/// to the user instead of thrown.
		/// </summary>
		void SaveGame(string fileName)
		{
			try
			{
				this.SaveGame(new XmlTextWriter(fileName, new System.Text.UTF8Encoding()));
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, Error_saving_gameStr+" \""+fileName+"\""+Environment.NewLine+ex.Message);
			}
		}

		/// <summary>
		/// Returns the saved-game XML as a string instead of a file. Like a file save, it marks the
		/// game as unchanged.
		/// </summary>
		public string SaveGameToXMLString()
		{
			StringWriter stringW = new StringWriter();
			this.SaveGame(new XmlTextWriter(stringW));
			return stringW.ToString();
		}

		/// <summary>
		/// Writes the ChessGameSave document: the version, both player types as integers, the
		/// current board, one block for the game kind, then the move history and the recent board
		/// history. The block is MoveEngine when either side is a computer, else EmailGameInfo,
		/// else NetworkGameInfo; a game between local humans writes none.
		/// </summary>
		void SaveGame(XmlTextWriter xmlW)
		{
			xmlW.Formatting = Formatting.Indented;
			xmlW.WriteStartDocument();
			xmlW.WriteStartElement("ChessGameSave");

			// The version is written, but LoadGame reads it and discards it.
			xmlW.WriteElementString("Version", Assembly.GetExecutingAssembly().GetName().Version.ToString());
			xmlW.WriteElementString("BlackPlayer", XmlConvert.ToString((int)BlackPlayer));
			xmlW.WriteElementString("WhitePlayer", XmlConvert.ToString((int)WhitePlayer));
			
			chessboard.SaveToXml(xmlW);
			
			if (BlackPlayer==ChessPlayerType.Computer || WhitePlayer == ChessPlayerType.Computer)
			{
				xmlW.WriteStartElement("MoveEngine");
				engine.SaveToXml(xmlW);
				xmlW.WriteEndElement();
			}
			else if (BlackPlayer==ChessPlayerType.HumanEmail || WhitePlayer == ChessPlayerType.HumanEmail)
			{
				xmlW.WriteStartElement("EmailGameInfo");
				xmlW.WriteElementString("BlackEmailAddress", BlackEmailAddress);
				xmlW.WriteElementString("WhiteEmailAddress", WhiteEmailAddress);
				xmlW.WriteElementString("GameName", GameName);
				xmlW.WriteEndElement();
			}
			else if (BlackPlayer==ChessPlayerType.HumanIPNetworkClient || BlackPlayer==ChessPlayerType.HumanIPNetworkServer || WhitePlayer==ChessPlayerType.HumanIPNetworkClient || WhitePlayer==ChessPlayerType.HumanIPNetworkServer)
			{
				xmlW.WriteStartElement("NetworkGameInfo");
				xmlW.WriteElementString("ListenPort", XmlConvert.ToString(ListenPort));
				xmlW.WriteEndElement();
			}


			xmlW.WriteStartElement("MoveHistory");
			// Enumerating a Stack starts at the top, the newest move. Reversing puts the oldest
			// move first, so LoadGame, pushing the moves in file order, rebuilds the same stack.
			ArrayList historyMoveAry = new ArrayList(historyMove);
			historyMoveAry.Reverse();
			foreach (ChessMove chessMv in historyMoveAry)
			{
				chessMv.SaveToXml(xmlW);
			}
			xmlW.WriteEndElement();
			xmlW.WriteStartElement("BoardHistory");

			ArrayList boardHistoryAry = new ArrayList(historyBoard);
			boardHistoryAry.Reverse();
			// At most 8 boards are written, the newest ones, oldest of them first. With 20 history
			// boards, the last 8 positions are saved.
			for (int i=Math.Max(0, boardHistoryAry.Count-8), nr=boardHistoryAry.Count ; i<nr ; i++)
			{
				ChessBoard histChessBoard = (ChessBoard)boardHistoryAry[i];
				histChessBoard.SaveToXml(xmlW);
			}

			xmlW.WriteEndElement();

			xmlW.WriteEndElement();

			xmlW.WriteEndDocument();
			xmlW.Flush();
			// Closing the writer also closes the file or StringWriter beneath it.
			xmlW.Close();

			this.ChangedSinceSaved = true;
		}

		private void FileSaveGameMI_Click(object sender, System.EventArgs e)
		{
			if (DialogResult.OK == this.saveFileDialog1.ShowDialog(this))
			{
				SaveGame(saveFileDialog1.FileName);
				this.ChangedSinceSaved = true;
			}
		}

		/// <summary>
		/// Loads a saved game from a file. Errors are shown, not thrown, and the reader is closed
		/// either way. A failure partway can leave in place the fields read before the error.
		/// </summary>
		void LoadGame(string fileName)
		{
			XmlTextReader xmlR = null;
			try
			{
				xmlR = new XmlTextReader(fileName);
				this.LoadGame(xmlR, true);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, Error_loading_gameStr+" \""+fileName+"\""+Environment.NewLine+ex.Message);
			}
			finally
			{
				if (xmlR != null)
				{
					xmlR.Close();
				}
			}
		}

		/// <summary>
		/// Parses a game held in a string as an element fragment. Unlike the file version, it lets
		/// errors reach the caller. ServerLoad false means a network game is not reopened as
		/// server, and the caller sets the local color.
		/// </summary>
		public void LoadGameFromXMLString(string GameXMLStr)
		{
			XmlTextReader xmlR = new XmlTextReader(GameXMLStr, XmlNodeType.Element, null);
			LoadGame(xmlR, false);
		}

		/// <summary>
		/// Reads the ChessGameSave elements in any order and skips anything it does not know. It
		/// then binds the engine to the loaded board and history, and sets the local color and the
		/// UI according to the game kind. ServerLoad is true for file loads, which restart a
		/// network game through the server dialog.
		/// </summary>
		void LoadGame(XmlTextReader xmlR, bool ServerLoad)
		{
			// Stops the reader from resolving external references such as a DTD while parsing.
			xmlR.XmlResolver = null;
		
			// A save must begin with an XML declaration, which SaveGame writes through
			// WriteStartDocument.
			xmlR.Read();
			if (xmlR.NodeType != XmlNodeType.XmlDeclaration)
			{
				throw new ApplicationException("No XML declaration node");
			}
			xmlR.ReadStartElement("ChessGameSave");

			while(true)
			{
				if (xmlR.IsStartElement("Version"))
				{
					xmlR.ReadString();
					xmlR.ReadEndElement();
				}
				else if (xmlR.IsStartElement("ChessBoard"))
				{
					// The loop relies on this constructor consuming its own element; otherwise the
					// next pass would read the same element again.
					chessboard = new ChessBoard(xmlR);
				}
				else if (xmlR.IsStartElement("BlackPlayer"))
				{
					BlackPlayer = (ChessPlayerType)XmlConvert.ToInt32(xmlR.ReadString());
					xmlR.ReadEndElement();
				}
				else if (xmlR.IsStartElement("WhitePlayer"))
				{
					WhitePlayer = (ChessPlayerType)XmlConvert.ToInt32(xmlR.ReadString());
					xmlR.ReadEndElement();
				}
				else if (xmlR.IsStartElement("MoveEngine"))
				{
					xmlR.ReadStartElement("MoveEngine");
                    // Skips whitespace and other non-element nodes up to the engine's own element.
                    while (xmlR.NodeType != XmlNodeType.Element)
						xmlR.Skip();
					if (xmlR.NodeType==XmlNodeType.Element)
					{
						// The element name is the engine's class name in the ChessApplication
						// namespace; for example, an AlphaBetaEngine element gives
						// ChessApplication.AlphaBetaEngine. Only concrete ChessEngine types are
						// accepted.
						string TypeStr = "ChessApplication."+xmlR.Name;
						Type T = Type.GetType(TypeStr);
						if (T == null || T.IsAbstract || !typeof(ChessEngine).IsAssignableFrom(T))
						{
							throw new ApplicationException("Unknown move engine \"" + xmlR.Name + "\"");
						}
						// The engine class needs a constructor that takes the reader, the board
						// and the history stack, and it reads its settings from its element.
						engine = (ChessEngine)Activator.CreateInstance(T, new object[] {xmlR, chessboard, historyBoard});
						xmlR.ReadEndElement();
					}
					else
					{
						this.engine = null;
					}
				}
				else if (xmlR.IsStartElement("EmailGameInfo"))
				{
					xmlR.ReadStartElement("EmailGameInfo");
					xmlR.ReadStartElement("BlackEmailAddress");
					BlackEmailAddress = xmlR.ReadString();
					xmlR.ReadEndElement();
					xmlR.ReadStartElement("WhiteEmailAddress");
					WhiteEmailAddress = xmlR.ReadString();
					xmlR.ReadEndElement();
					xmlR.ReadStartElement("GameName");
					GameName = xmlR.ReadString();
					xmlR.ReadEndElement();
					xmlR.ReadEndElement();
				}
				else if (xmlR.IsStartElement("NetworkGameInfo"))
				{
					xmlR.ReadStartElement("NetworkGameInfo");
					xmlR.ReadStartElement("ListenPort");
					ListenPort = XmlConvert.ToInt32(xmlR.ReadString());	
					xmlR.ReadEndElement();
					xmlR.ReadEndElement();
				}
				else if (xmlR.IsStartElement("MoveHistory"))
				{
					// The loaded moves replace those of the game played before.
					historyMove.Clear();
					if (xmlR.IsEmptyElement)
					{
						xmlR.ReadStartElement("MoveHistory");						
					}
					else
					{
						xmlR.ReadStartElement("MoveHistory");
						// Moves are numbered from 1 in file order, which SaveGame wrote oldest
						// first.
						int nrMove = 1;
						historyListBox.Items.Clear();
						while (xmlR.IsStartElement("ChessMove"))
						{
							ChessMove chessMove=new ChessMove(xmlR);
							historyListBox.Items.Add(nrMove.ToString("000")+": "+chessMove.From+" -> "+chessMove.To);
							nrMove++;
							historyMove.Push(chessMove);
						}
						xmlR.ReadEndElement();
					}
				}
				else if (xmlR.IsStartElement("BoardHistory"))
				{
					if (xmlR.IsEmptyElement)
					{
						xmlR.ReadStartElement("BoardHistory");						
					}
					else
					{
						xmlR.ReadStartElement("BoardHistory");
						// A new stack replaces the old one, and the engine is pointed at it after
						// the loop.
						historyBoard = new Stack();
						while (xmlR.IsStartElement("ChessBoard"))
						{
							ChessBoard histChessBoard=new ChessBoard(xmlR);
							historyBoard.Push(histChessBoard);
							histChessBoard=null;
						}
						xmlR.ReadEndElement();
					}
				}
				else
				{
					// Stops at the closing ChessGameSave tag or at the end of input; any other
					// node is stepped over.
					if( (xmlR.NodeType == XmlNodeType.EndElement && xmlR.Name == "ChessGameSave") || xmlR.EOF )
					{
						break;
					}
					xmlR.Read();
				}
			}
			// Falls back to a depth-4 AlphaBetaEngine when no engine is set.
			if (engine == null)
			{
				engine = new AlphaBetaEngine(chessboard, historyBoard, 4);
			}
			// Whatever board and history the engine was built with, these two assignments attach
			// it to the final loaded ones, since the file's elements may come in any order.
			engine.ForBoard = chessboard;
			engine.BoardHistoryStack = historyBoard;

			if (BlackPlayer==ChessPlayerType.HumanIPNetworkClient || BlackPlayer==ChessPlayerType.HumanIPNetworkServer || WhitePlayer==ChessPlayerType.HumanIPNetworkClient || WhitePlayer==ChessPlayerType.HumanIPNetworkServer)
			{
				// A network game loaded from a file resumes with this window as server, on the
				// saved ListenPort. The local color is the side whose type is the server.
				if (ServerLoad)
				{
					ChessAppNewGameAsServer cAGAS = new ChessAppNewGameAsServer(rm, this, ServerLoad, HelpFilePath);
					if (this.BlackPlayer == ChessPlayerType.HumanIPNetworkServer)
					{
						this.MyColor = ChessPieceColor.Black;
					}
					else
					{
						this.MyColor = ChessPieceColor.White;
					}
					cAGAS.MyColor = MyColor;
					cAGAS.Port = this.ListenPort;
					DialogResult dr = cAGAS.ShowDialog(this);
					if (dr==DialogResult.OK)
					{
						NetworkTimer.Enabled = true;
					}
					else
					{
						MessageBox.Show(this, "Restart of networked game failed!");
					}
				}
			}
			else if (BlackPlayer==ChessPlayerType.HumanEmail || WhitePlayer==ChessPlayerType.HumanEmail)
			{
				// In an e-mail game the local player is taken to be the side to move, since Moving
				// mails the game right after the sender's move.
				if (chessboard.ColorToMove == ChessPieceColor.Black)
				{
					this.MyColor = ChessPieceColor.Black;
				}
				else
				{
					this.MyColor = ChessPieceColor.White;
				}
				ConfigureUI();
			}
			else
			{
				// For local games, MyColor is White when Black is the computer and Black
				// otherwise.
				if (BlackPlayer==ChessPlayerType.Computer)
				{
					this.MyColor = ChessPieceColor.White;
				}
				else
				{
					this.MyColor = ChessPieceColor.Black;
				}
				ConfigureUI();
				// If the side to move is a computer, its search starts at once.
				if (chessboard.ColorToMove == ChessPieceColor.Black)
				{
					if (BlackPlayer == ChessPlayerType.Computer)
					{
						CallMoveGeneration(false);				
					}
				}
				else if (WhitePlayer == ChessPlayerType.Computer)
				{
					CallMoveGeneration(false);				
				}
			}
			DisplayChessBoard();
			this.Refresh();
			// A freshly loaded game counts as saved.
			this.ChangedSinceSaved = true;
		}

		/// <summary>
		/// The history is replaced before loading, so a file without a BoardHistory element does
		/// not inherit the boards of the previous game.
		/// </summary>
		private void FileLoadGameMI_Click(object sender, System.EventArgs e)
		{
			if (DialogResult.OK == this.openFileDialog1.ShowDialog(this))
			{
				historyBoard = new Stack();
				LoadGame(this.openFileDialog1.FileName);
			}
		}

		/// <summary>
		/// Undoes the given number of moves by popping both stacks and restoring the last board
		/// popped. With five moves played, stepBack(2) pops the boards from before moves 5 and 4
		/// and restores the latter, which is the position after move 3.
		/// </summary>
		private void stepBack(int steps)
		{
			ChessBoard tempChessBoard = null;
			// With too few stored boards, for example after loading a file that kept only eight,
			// the whole request is refused instead of stepping back partway.
			if (steps > historyBoard.Count)
			{
				MessageBox.Show(UnableToStepBackStr);
				return;
			}
			for (int i=0 ; i<steps ; i++)
			{
				tempChessBoard = (ChessBoard)historyBoard.Pop();
				historyMove.Pop();
			}
			chessboard = tempChessBoard;
			engine.ForBoard = chessboard;

			this.historyListBox.Items.Clear();
			// Rebuilds the list from the remaining moves. The stack yields the newest move first,
			// and each is inserted at the top with a falling number, so with three moves left the
			// list reads 001, 002, 003.
			int moveNumber=historyMove.Count;
			foreach (ChessMove move in historyMove)
			{
				this.historyListBox.Items.Insert(0, moveNumber.ToString("000")+": "+move.From+" -> "+move.To);				
				moveNumber--;
			}
			if (historyListBox.Items.Count > 0)
			{
				historyListBox.TopIndex = historyListBox.Items.Count-1;
			}
			// Each undo command is offered only if enough boards remain for it.
			if (historyBoard.Count >= 1)
			{
				this.CommandBackward1MoveMI.Enabled = true;
			}
			else
			{
				this.CommandBackward1MoveMI.Enabled = false;
			}
			if (historyBoard.Count >= 2)
			{
				this.CommandBaclward2MovesMI.Enabled = true;
			}
			else
			{
				this.CommandBaclward2MovesMI.Enabled = false;
			}

			ChessPlayerType PlayerType;

			if (chessboard.ColorToMove == ChessPieceColor.Black)
			{
				PlayerType = BlackPlayer; 
			}
			else
			{
				PlayerType = WhitePlayer; 
			}
			// Stepping back to a position where the computer is to move hands it the turn again,
			// and it searches at once.
			if (PlayerType == ChessPlayerType.Computer)
			{
				CallMoveGeneration(false);
			}

			DisplayChessBoard();
			chessGrid2.DoUnselect();
			chessGrid2.Refresh();
		}

		private void CommandBackward1MoveMI_Click(object sender, System.EventArgs e)
		{
			stepBack(1);
		}

		private void CommandBaclward2MovesMI_Click(object sender, System.EventArgs e)
		{
			stepBack(2);
		}

		/// <summary>
		/// A draw claim is a special move, so it goes through the same checks and status messages
		/// in Moving as a drag.
		/// </summary>
		private void ClaimDraw3StateRepeatRuleMI_Click(object sender, System.EventArgs e)
		{
			Moving(ChessMove.ClaimDrawRuleRepetition());
		}

		private void Claim50MovesRuleMI_Click(object sender, System.EventArgs e)
		{
			Moving(ChessMove.ClaimDrawRule50Move());
		}

		/// <summary>
		/// SynchronizingObject is this window, so this runs on the UI thread. Disabling the timer
		/// makes it clear the highlights once per computer move.
		/// </summary>
		private void highlightTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			this.chessGrid2.SetNoneHighlighted();
			this.highlightTimer.Enabled = false;
			this.chessGrid2.Refresh();
		}

		/// <summary>
		/// Highlights every square the selected piece can move to. SelectedImage holds (-1,-1) when
		/// nothing is selected. If the piece has no moves, the existing highlights stay as they
		/// were.
		/// </summary>
		private void ShowPossibleMovesForPieceMI_Click(object sender, System.EventArgs e)
		{
			Queue possiblePositions;
            if (chessGrid2.SelectedImage.X>=0 && chessGrid2.SelectedImage.Y>=0)
			{
				possiblePositions = chessboard.GenerateNewPositionsForPiece(GridPoint2ChessPosition(chessGrid2.SelectedImage));
				if (possiblePositions.Count>0)
				{
                    chessGrid2.SetNoneHighlighted();
                    foreach (ChessPosition p in possiblePositions)
					{
						chessGrid2.SetHighlight(ChessPositionGridPoint(p), true);
					}
					chessGrid2.Refresh();
				}
			}
		}


		/// <summary>
		/// Reads the Red, Green and Blue attributes as bytes from 0 to 255. A missing or
		/// out-of-range value throws, and LoadSkin's catch then stops applying the rest of the
		/// skin.
		/// </summary>
		Color ExtractColor(XmlElement e)
		{
			Color c = Color.FromArgb(XmlConvert.ToByte(e.GetAttribute("Red")), XmlConvert.ToByte(e.GetAttribute("Green")), XmlConvert.ToByte(e.GetAttribute("Blue")));
			return c;
		}
		
		/// <summary>
		/// Builds a font from FontName and FontSize. Any failure, including a null element when the
		/// skin has no such entry, returns standardFont, so fonts are optional in a skin.
		/// </summary>
		Font ExtractFont(XmlElement e, Font standardFont)
		{
			try
			{
				Font f = new Font(e.GetAttribute("FontName"), XmlConvert.ToSingle(e.GetAttribute("FontSize")));
				return f;
			}
			catch(Exception)
			{
				return standardFont;
			}
		}


		/// <summary>
		/// Loads a skin XML file through a validating reader with Skin.xsd and applies its piece
		/// images, colors and fonts to the window. An error is shown in a message box, and
		/// everything applied before it stays in place.
		/// </summary>
		void LoadSkin(string skinPath)
		{
			XmlTextReader xmlR = null;
			try
			{
				// A path starting with Skins is relative to ProgramDir. Substring throws for a
				// path shorter than five characters, and the catch reports it.
				if (skinPath.Substring(0,5) == "Skins")
				{
					skinPath = ProgramDir + @"/" + skinPath;
				}
				xmlR = new XmlTextReader(skinPath);
                XmlValidatingReader val = new XmlValidatingReader(xmlR);

				XmlDocument xmldoc=new XmlDocument();
				val.Schemas.Add(null, DataDir+@"/Skin.xsd");
				xmldoc.Load(val);
				XmlElement rootElement=xmldoc.DocumentElement;
				XmlNode pathNode;
				XmlElement e;
				// Image paths in the skin are relative to the folder that holds the skin file.
				DirectoryInfo di=System.IO.Directory.GetParent(skinPath);
				string skinDir=di.FullName;
				pathNode = rootElement.SelectSingleNode(@"/Skin/PieceSet/BlackBishopImage");
				Color transparentColor;
				string imagePath = skinDir+@"/"+pathNode.FirstChild.Value;
				BlackBishopImage = Image.FromFile(imagePath);
				
				pathNode = rootElement.SelectSingleNode(@"/Skin/PieceSet/BlackKingImage") as XmlElement;
				imagePath = skinDir+@"/"+pathNode.FirstChild.Value;
				BlackKingImage = Image.FromFile(imagePath);

				pathNode = rootElement.SelectSingleNode(@"/Skin/PieceSet/BlackKnightImage") as XmlElement;
				imagePath = skinDir+@"/"+pathNode.FirstChild.Value;
				BlackKnightImage = Image.FromFile(imagePath);

				pathNode = rootElement.SelectSingleNode(@"/Skin/PieceSet/BlackPawnImage") as XmlElement;
				imagePath = skinDir+@"/"+pathNode.FirstChild.Value;
				BlackPawnImage = Image.FromFile(imagePath);
			
				pathNode = rootElement.SelectSingleNode(@"/Skin/PieceSet/BlackQueenImage") as XmlElement;
				imagePath = skinDir+@"/"+pathNode.FirstChild.Value;
				BlackQueenImage = Image.FromFile(imagePath);

				pathNode = rootElement.SelectSingleNode(@"/Skin/PieceSet/BlackRookImage") as XmlElement;
				imagePath = skinDir+@"/"+pathNode.FirstChild.Value;
				BlackRookImage = Image.FromFile(imagePath);

				pathNode = rootElement.SelectSingleNode(@"/Skin/PieceSet/WhiteBishopImage") as XmlElement;
				imagePath = skinDir+@"/"+pathNode.FirstChild.Value;
				WhiteBishopImage = Image.FromFile(imagePath);

				pathNode = rootElement.SelectSingleNode(@"/Skin/PieceSet/WhiteKingImage") as XmlElement;
				imagePath = skinDir+@"/"+pathNode.FirstChild.Value;
				WhiteKingImage = Image.FromFile(imagePath);

				pathNode = rootElement.SelectSingleNode(@"/Skin/PieceSet/WhiteKnightImage") as XmlElement;
				imagePath = skinDir+@"/"+pathNode.FirstChild.Value;
				WhiteKnightImage = Image.FromFile(imagePath);

				pathNode = rootElement.SelectSingleNode(@"/Skin/PieceSet/WhitePawnImage") as XmlElement;
				imagePath = skinDir+@"/"+pathNode.FirstChild.Value;
				WhitePawnImage = Image.FromFile(imagePath);

				pathNode = rootElement.SelectSingleNode(@"/Skin/PieceSet/WhiteQueenImage") as XmlElement;
				imagePath = skinDir+@"/"+pathNode.FirstChild.Value;
				WhiteQueenImage = Image.FromFile(imagePath);

				pathNode = rootElement.SelectSingleNode(@"/Skin/PieceSet/WhiteRookImage") as XmlElement;
				imagePath = skinDir+@"/"+pathNode.FirstChild.Value;
				WhiteRookImage = Image.FromFile(imagePath);

				// Transparency is optional. Image.FromFile can return an image that is not a
				// Bitmap, such as a metafile, and such an image is left as it is.
				pathNode = rootElement.SelectSingleNode(@"/Skin/PieceSet/TransparentColor");
				if (pathNode!=null)
				{
					transparentColor = ExtractColor(pathNode as XmlElement);
					if (BlackBishopImage is Bitmap)
					((Bitmap)BlackBishopImage).MakeTransparent(transparentColor);
					if (BlackKingImage is Bitmap)
					((Bitmap)BlackKingImage).MakeTransparent(transparentColor);
					if (BlackKnightImage is Bitmap)
					((Bitmap)BlackKnightImage).MakeTransparent(transparentColor);
					if (BlackPawnImage is Bitmap)
					((Bitmap)BlackPawnImage).MakeTransparent(transparentColor);
					if (BlackQueenImage is Bitmap)
					((Bitmap)BlackQueenImage).MakeTransparent(transparentColor);
					if (BlackRookImage is Bitmap)
					((Bitmap)BlackRookImage).MakeTransparent(transparentColor);
					if (WhiteBishopImage is Bitmap)
					((Bitmap)WhiteBishopImage).MakeTransparent(transparentColor);
					if (WhiteKingImage is Bitmap)
					((Bitmap)WhiteKingImage).MakeTransparent(transparentColor);
					if (WhiteKnightImage is Bitmap)
					((Bitmap)WhiteKnightImage).MakeTransparent(transparentColor);
					if (WhitePawnImage is Bitmap)
					((Bitmap)WhitePawnImage).MakeTransparent(transparentColor);
					if (WhiteQueenImage is Bitmap)
					((Bitmap)WhiteQueenImage).MakeTransparent(transparentColor);
					if (WhiteRookImage is Bitmap)
					((Bitmap)WhiteRookImage).MakeTransparent(transparentColor);
				}
				e=rootElement.SelectSingleNode(@"/Skin/Colors/Black") as XmlElement;
				BlackBrush = new SolidBrush(ExtractColor(e));
				// The board squares and the captured strips share these brushes.
				chessGrid2.DarkBackBrush = BlackBrush;
				e=rootElement.SelectSingleNode(@"/Skin/Colors/White") as XmlElement;
				WhiteBrush = new SolidBrush(ExtractColor(e));
				chessGrid2.LightBackBrush = WhiteBrush;

				// Strip backgrounds for the current orientation, following the same pattern as
				// SetColorAtBottom.
				if (ColorAtBottom == ChessPieceColor.Black)
				{
					Captured2IG.DarkBackBrush = BlackBrush;
					Captured2IG.LightBackBrush = BlackBrush;
					Captured1IG.DarkBackBrush = WhiteBrush;
					Captured1IG.LightBackBrush = WhiteBrush;
				}
				else
				{
					Captured1IG.DarkBackBrush = BlackBrush;
					Captured1IG.LightBackBrush = BlackBrush;
					Captured2IG.DarkBackBrush = WhiteBrush;
					Captured2IG.LightBackBrush = WhiteBrush;
				}
				e=rootElement.SelectSingleNode(@"/Skin/Colors/Selection") as XmlElement;
				chessGrid2.SelectionColor = ExtractColor(e);
				e=rootElement.SelectSingleNode(@"/Skin/Colors/Highlight") as XmlElement;
				chessGrid2.HighlightingColor = ExtractColor(e);

				e=rootElement.SelectSingleNode(@"/Skin/Colors/WindowBack") as XmlElement;
				WindowBack = ExtractColor(e);
				this.BackColor = WindowBack;
				panel1.BackColor = WindowBack;
				e=rootElement.SelectSingleNode(@"/Skin/Colors/WindowFore") as XmlElement;
				WindowFore = ExtractColor(e);
				this.ForeColor = WindowFore;
				panel1.ForeColor = WindowFore;


				e=rootElement.SelectSingleNode(@"/Skin/Colors/GridBack") as XmlElement;
				chessGrid2.BackBrush = new SolidBrush(ExtractColor(e));
				e=rootElement.SelectSingleNode(@"/Skin/Colors/GridFore") as XmlElement;
				chessGrid2.ForeBrush = new SolidBrush(ExtractColor(e));

				e=rootElement.SelectSingleNode(@"/Skin/Colors/StatusBarBack") as XmlElement;
				this.statusBar1.BackColor = ExtractColor(e);
				e=rootElement.SelectSingleNode(@"/Skin/Colors/StatusBarFore") as XmlElement;
				StatusBarFontColor = ExtractColor(e);
				this.statusBar1.ForeColor = StatusBarFontColor;
				e=rootElement.SelectSingleNode(@"/Skin/Colors/StatusBarProgressBar") as XmlElement;
				// statusBar1_DrawItem uses this color for the search progress bar.
				StatusBarProgressBarColor = ExtractColor(e);

				e=rootElement.SelectSingleNode(@"/Skin/Colors/HistoryListBack") as XmlElement;
				historyListBox.BackColor = ExtractColor(e);
				e=rootElement.SelectSingleNode(@"/Skin/Colors/HistoryListFore") as XmlElement;
				historyListBox.ForeColor = ExtractColor(e);
				e=rootElement.SelectSingleNode(@"/Skin/Colors/ChatHistoryBack") as XmlElement;
				MessagesTB.BackColor = ExtractColor(e);
				e=rootElement.SelectSingleNode(@"/Skin/Colors/ChatHistoryFore") as XmlElement;
				MessagesTB.ForeColor = ExtractColor(e);
				e=rootElement.SelectSingleNode(@"/Skin/Colors/ChatSendBack") as XmlElement;
				SendMsgTB.BackColor = ExtractColor(e);
				e=rootElement.SelectSingleNode(@"/Skin/Colors/ChatSendFore") as XmlElement;
				SendMsgTB.ForeColor = ExtractColor(e);

				// The single Window font entry is applied to both the form and panel1.
				e=rootElement.SelectSingleNode(@"/Skin/Fonts/Window") as XmlElement;
				this.Font = ExtractFont(e, this.Font);
				this.panel1.Font=ExtractFont(e, panel1.Font);
				e=rootElement.SelectSingleNode(@"/Skin/Fonts/Grid") as XmlElement;
				chessGrid2.Font = ExtractFont(e, chessGrid2.Font);
				e=rootElement.SelectSingleNode(@"/Skin/Fonts/StatusBar") as XmlElement;
				this.statusBar1.Font=ExtractFont(e, statusBar1.Font);
				e=rootElement.SelectSingleNode(@"/Skin/Fonts/HistoryList") as XmlElement;
				this.historyListBox.Font=ExtractFont(e, historyListBox.Font);
				e=rootElement.SelectSingleNode(@"/Skin/Fonts/ChatHistory") as XmlElement;
				this.MessagesTB.Font=ExtractFont(e, MessagesTB.Font);
				e=rootElement.SelectSingleNode(@"/Skin/Fonts/ChatSend") as XmlElement;
				this.SendMsgTB.Font=ExtractFont(e, SendMsgTB.Font);

				
			}
			catch(Exception e)
			{
				MessageBox.Show(this, Error_loading_skinStr+" \""+skinPath+"\""+Environment.NewLine+e.Message);
			}
			finally
			{
				if (xmlR != null)
				{
					xmlR.Close();
				}
			}
		}


		/// <summary>
		/// Reads Data/Config.xml through a validating reader with Config.xsd: the piece values,
		/// highlight time, skin path, service port, e-mail settings and language code. It then
		/// loads the skin. A missing or invalid file is reported, and any value not reached keeps
		/// the default set before the call.
		/// </summary>
		void LoadConfig()
		{
			XmlTextReader xmlR = null;
			try
			{
				xmlR = new XmlTextReader(DataDir+@"/Config.xml");
                XmlValidatingReader val = new XmlValidatingReader(xmlR);

                val.Schemas.Add(null, DataDir+@"/Config.xsd");
				ConfigXmlDoc=new XmlDocument();
				// Kept as read, so an empty element is saved empty again rather than as an indented line.
				ConfigXmlDoc.PreserveWhitespace = true;
				ConfigXmlDoc.Load(val);
				XmlNode node;
				XmlElement rootElement=ConfigXmlDoc.DocumentElement;

				node = rootElement.SelectSingleNode(@"/Configuration/ValueOfBishop");
				BishopValue = XmlConvert.ToDouble(node.FirstChild.Value);

				node = rootElement.SelectSingleNode(@"/Configuration/ValueOfKnight");
				KnightValue = XmlConvert.ToDouble(node.FirstChild.Value);

				node = rootElement.SelectSingleNode(@"/Configuration/ValueOfPawn");
				PawnValue = XmlConvert.ToDouble(node.FirstChild.Value);

				node = rootElement.SelectSingleNode(@"/Configuration/ValueOfQueen");
				QueenValue = XmlConvert.ToDouble(node.FirstChild.Value);

				node = rootElement.SelectSingleNode(@"/Configuration/ValueOfRook");
				RookValue = XmlConvert.ToDouble(node.FirstChild.Value);

				node = rootElement.SelectSingleNode(@"/Configuration/MoveHighlightSeconds");
				// The file holds seconds and the timer interval is in milliseconds, so 3 gives
				// 3000.
				highlightTimer.Interval = 1000*XmlConvert.ToInt32(node.FirstChild.Value);
			
				node = rootElement.SelectSingleNode(@"/Configuration/Skin");
				SkinPath = node.FirstChild.Value;

				node = rootElement.SelectSingleNode(@"/Configuration/ServicePort");
				ServicePort = XmlConvert.ToInt32(node.FirstChild.Value);

				node = rootElement.SelectSingleNode(@"/Configuration/EmailAddress");
				// Optional text elements may be empty and then have no child node; they read as
				// empty strings.
				if (node.FirstChild==null)
				{
					EmailAddress = "";
				}
				else
				{
					EmailAddress = node.FirstChild.Value;
				}
				node = rootElement.SelectSingleNode(@"/Configuration/SMTPServer");
				if (node.FirstChild==null)
				{
					SMTPServer = "";
				}
				else
				{
					SMTPServer = node.FirstChild.Value;
				}
				node = rootElement.SelectSingleNode(@"/Configuration/LanguageCode");
				if (node.FirstChild==null)
				{
					LanguageCode = "";
				}
				else
				{
					LanguageCode = node.FirstChild.Value;
				}
				xmlR.Close();
				LoadSkin(SkinPath);
			}
			catch(Exception ex)
			{
				MessageBox.Show(this, Error_loading_configuration_fileStr+" \""+DataDir+@"/Config.xml"""+Environment.NewLine+ex.Message);
			}
			finally
			{
				if (xmlR != null)
				{
					xmlR.Close();
				}
			}
		}

		/// <summary>
		/// Writes the current settings back into ConfigXmlDoc, the tree LoadConfig read, and saves
		/// it over Config.xml. If LoadConfig failed, ConfigXmlDoc is null and the resulting
		/// exception is shown as a save error.
		/// </summary>
		void SaveConfig()
		{
			try
			{
				XmlNode node;
				XmlElement rootElement=ConfigXmlDoc.DocumentElement;

				node = rootElement.SelectSingleNode(@"/Configuration/ValueOfBishop");
				node.FirstChild.Value = XmlConvert.ToString(BishopValue);

				node = rootElement.SelectSingleNode(@"/Configuration/ValueOfKnight");
				node.FirstChild.Value = XmlConvert.ToString(KnightValue);
				
				node = rootElement.SelectSingleNode(@"/Configuration/ValueOfPawn");
				node.FirstChild.Value = XmlConvert.ToString(PawnValue);

				node = rootElement.SelectSingleNode(@"/Configuration/ValueOfQueen");
				node.FirstChild.Value = XmlConvert.ToString(QueenValue);

				node = rootElement.SelectSingleNode(@"/Configuration/ValueOfRook");
				node.FirstChild.Value = XmlConvert.ToString(RookValue);

				node = rootElement.SelectSingleNode(@"/Configuration/MoveHighlightSeconds");
				// Converts back to whole seconds. The interval is set in this code only as a
				// multiple of 1000, so 3000 writes 3.
				node.FirstChild.Value = XmlConvert.ToString(highlightTimer.Interval / 1000);
			
				node = rootElement.SelectSingleNode(@"/Configuration/Skin");
				node.FirstChild.Value = SkinPath;

				node = rootElement.SelectSingleNode(@"/Configuration/ServicePort");
				node.FirstChild.Value = XmlConvert.ToString(ServicePort);

				node = rootElement.SelectSingleNode(@"/Configuration/EmailAddress");
				// An empty element has no text node to change, so InnerText creates one.
				if (node.FirstChild == null)
				{
					node.InnerText = EmailAddress;
				}
				else
				{
					node.FirstChild.Value = EmailAddress;
				}

				node = rootElement.SelectSingleNode(@"/Configuration/SMTPServer");
				if (node.FirstChild == null)
				{
					node.InnerText = SMTPServer;
				}
				else
				{
					node.FirstChild.Value = SMTPServer;
				}

				node = rootElement.SelectSingleNode(@"/Configuration/LanguageCode");
				if (node.FirstChild == null)
				{
					node.InnerText = LanguageCode;
				}
				else
				{
					node.FirstChild.Value = LanguageCode;
				}

				ConfigXmlDoc.Save(DataDir+@"/Config.xml");
			}
			catch(Exception e)
			{
				MessageBox.Show(this, Error_saving_configuration_fileStr+" \""+DataDir+@"/Config.xml"""+Environment.NewLine+e.Message);
			}
		}

		/// <summary>
		/// Shows the options dialog filled with the current settings. On OK it takes over the
		/// values, gives the new piece values to the current board, saves the configuration and
		/// reloads the skin. This window applies LanguageCode only in its constructor, so a new
		/// language appears after a restart.
		/// </summary>
		private void FileOptionsMI_Click(object sender, System.EventArgs e)
		{
			ChessAppOptions cO = new ChessAppOptions(rm, HelpFilePath);
			cO.BishopValue = BishopValue;
			cO.KnightValue = KnightValue;
			cO.PawnValue = PawnValue;
			cO.QueenValue = QueenValue;
			cO.RookValue = RookValue;
			// The cast binds to Interval before the division, so the result is in whole seconds,
			// for example 3000 gives 3.
			cO.MoveHightlightSec = (int)highlightTimer.Interval / 1000;
			cO.ServicePort = ServicePort;
			cO.EmailAddress = EmailAddress;
			cO.SMTPServer = SMTPServer;
			cO.LanguageCode = LanguageCode;
			cO.SkinPath = SkinPath;

			DialogResult dr = cO.ShowDialog(this);
			if (dr==DialogResult.OK)
			{
				BishopValue = cO.BishopValue;
				KnightValue = cO.KnightValue;
				PawnValue = cO.PawnValue;
				QueenValue = cO.QueenValue;
				RookValue = cO.RookValue;
				highlightTimer.Interval = 1000*cO.MoveHightlightSec;
				ServicePort = cO.ServicePort;
				EmailAddress = cO.EmailAddress;
				SMTPServer = cO.SMTPServer;
				LanguageCode = cO.LanguageCode;
				SkinPath = cO.SkinPath;
				chessboard.ApplyPieceValues(BishopValue, KnightValue, PawnValue, QueenValue, RookValue);
				SaveConfig();
				LoadSkin(SkinPath);
			}
		}

		/// <summary>
		/// Bound to the New Game Server item. The dialog uses ServicePort, and on OK the chosen
		/// color becomes the local server side and the other color the remote client. NetworkTimer
		/// then polls for the client's moves and messages.
		/// </summary>
		private void NewNetworkGameMI_Click(object sender, System.EventArgs e)
		{
			ChessAppNewGameAsServer cAGAS = new ChessAppNewGameAsServer(rm, this, false, HelpFilePath);
			cAGAS.Port = ServicePort;
			DialogResult dr = cAGAS.ShowDialog(this);
			if (dr==DialogResult.OK)
			{
				MyColor = cAGAS.MyColor;
				if (MyColor==ChessPieceColor.Black)
				{
					BlackPlayer=ChessPlayerType.HumanIPNetworkServer;
					WhitePlayer=ChessPlayerType.HumanIPNetworkClient;
				}
				else
				{
					BlackPlayer=ChessPlayerType.HumanIPNetworkClient;
					WhitePlayer=ChessPlayerType.HumanIPNetworkServer;
				}
				NetworkTimer.Enabled = true;
			}
		}

		/// <summary>
		/// Paints the owner-drawn panel: first the background, then during a search a bar whose
		/// width is the share of generated moves in the engine's node estimate, then the status
		/// text on top. A 400-pixel panel with 2500 of about 10000 nodes gets a 100-pixel bar; once
		/// the count reaches the estimate, the bar stays at full width.
		/// </summary>
		private void statusBar1_DrawItem(object sender, System.Windows.Forms.StatusBarDrawItemEventArgs sbdevent)
		{
			SolidBrush fontBrush = new SolidBrush(statusBar1.ForeColor);
			SolidBrush backBrush = new SolidBrush(statusBar1.BackColor);
			SolidBrush progressBrush = new SolidBrush(StatusBarProgressBarColor);

			Rectangle r = sbdevent.Bounds;
			sbdevent.Graphics.FillRectangle(backBrush, sbdevent.Bounds);

			if (ShowProgress)
			{
				// Leaves a one-pixel margin above and below the bar.
				r.Height -= 2;
				r.Y += 1;
				if (this.engine.NumberOfGeneratedMoves<this.engine.ApproxNrNodes())
				{
					r.Width = r.Width * this.engine.NumberOfGeneratedMoves / this.engine.ApproxNrNodes();
				}
				sbdevent.Graphics.FillRectangle(progressBrush, r);
			}
			sbdevent.Graphics.DrawString(statusBar1.Text, sbdevent.Font, fontBrush, sbdevent.Bounds);
			// The brushes are created for each paint and disposed here.
			fontBrush.Dispose();
			backBrush.Dispose();
			progressBrush.Dispose();
		}

		/// <summary>
		/// Brings the controls in line with the player types and MyColor. It enables commands and
		/// labels each side with its type, or with MeStr for the local side in network and e-mail
		/// games. It then turns the board and lays the window out again. Call it after changing the
		/// player types or MyColor.
		/// </summary>
		public void ConfigureUI()
		{
			enableControls();
			BlackPlayerColorLabel.Text = ChessPlayerTypeStrings[(int)BlackPlayer];
			WhitePlayerColorLabel.Text = ChessPlayerTypeStrings[(int)WhitePlayer];

			if (BlackPlayer==ChessPlayerType.HumanIPNetworkClient || BlackPlayer==ChessPlayerType.HumanIPNetworkServer || WhitePlayer==ChessPlayerType.HumanIPNetworkClient || WhitePlayer==ChessPlayerType.HumanIPNetworkServer)
			{
				if (MyColor == ChessPieceColor.Black)
				{
					BlackPlayerColorLabel.Text = MeStr;
				}
				else
				{
					WhitePlayerColorLabel.Text = MeStr;
				}
			}
			else if (BlackPlayer==ChessPlayerType.HumanEmail || WhitePlayer==ChessPlayerType.HumanEmail )
			{
				if (MyColor == ChessPieceColor.Black)
				{
					BlackPlayerColorLabel.Text = MeStr;
				}
				else
				{
					WhitePlayerColorLabel.Text = MeStr;
				}
			}
			DecideColorAtBottom();
			this.ResizeWindow();
		}

		/// <summary>
		/// Resets the file and undo commands and the board, then applies the rules of the game
		/// kind. In a network game the chat is shown, undo is off, and the client side may neither
		/// save nor load. In an e-mail game undo is off and the board works only on the local
		/// player's turn. In a local game undo is offered as far as historyBoard allows.
		/// </summary>
		void enableControls()
		{
			FileSaveGameMI.Enabled = true;
			FileLoadGameMI.Enabled = true;
			CommandBackward1MoveMI.Enabled = false;
			CommandBaclward2MovesMI.Enabled = false;
			chessGrid2.Enabled = true;
			if (BlackPlayer==ChessPlayerType.HumanIPNetworkClient || BlackPlayer==ChessPlayerType.HumanIPNetworkServer || WhitePlayer==ChessPlayerType.HumanIPNetworkClient || WhitePlayer==ChessPlayerType.HumanIPNetworkServer)
			{
				SendMsgTB.Visible = true;
				MessagesTB.Visible = true;
				if (MyColor == ChessPieceColor.Black)
				{
					BlackPlayerColorLabel.Text = MeStr;
				}
				else
				{
					WhitePlayerColorLabel.Text = MeStr;
				}
				ChessPlayerType PlayerType;

				// PlayerType here is the local side's type, which tells whether this window is the
				// client or the server.
				if (MyColor == ChessPieceColor.Black)
				{
					PlayerType = BlackPlayer; 
				}
				else
				{
					PlayerType = WhitePlayer; 
				}
				CommandBackward1MoveMI.Enabled = false;
				CommandBaclward2MovesMI.Enabled = false;
				if (PlayerType == ChessPlayerType.HumanIPNetworkClient)
				{
					FileSaveGameMI.Enabled = false;
					FileLoadGameMI.Enabled = false;
				}

			}
			else if (BlackPlayer==ChessPlayerType.HumanEmail || WhitePlayer==ChessPlayerType.HumanEmail )
			{
				SendMsgTB.Visible = false;
				MessagesTB.Visible = false;
				CommandBackward1MoveMI.Enabled = false;
				CommandBaclward2MovesMI.Enabled = false;
				if (MyColor == this.chessboard.ColorToMove)
				{
					chessGrid2.Enabled = true;
				}
				else
				{
					chessGrid2.Enabled = false;
				}
			}
			else
			{
				SendMsgTB.Visible = false;
				MessagesTB.Visible = false;
				chessGrid2.Enabled = true;
				if (historyBoard.Count >= 1)
				{
					CommandBackward1MoveMI.Enabled = true;
				}
				if (historyBoard.Count >= 2)
				{
					CommandBaclward2MovesMI.Enabled = true;
				}

			}
		}

		/// <summary>
		/// Resets to the starting position with the configured piece values. The history stacks are
		/// cleared rather than replaced, so the engine keeps referring to the same Stack objects.
		/// Player types and engine settings are left to the caller.
		/// </summary>
		public void StartNewGame()
		{
			this.chessboard = new ChessBoard(BishopValue, KnightValue, PawnValue, QueenValue, RookValue);
			engine.ForBoard = chessboard;
			this.historyBoard.Clear();
			this.historyMove.Clear();
			DisplayChessBoard();
			chessGrid2.DoUnselect();
			chessGrid2.Refresh();
			this.historyListBox.Items.Clear();
        }

		/// <summary>
		/// Joins a game served by another window: the dialog provides the connection and the server
		/// sends the game as XML. The local color is the side whose type is client. ConfigureUI
		/// then applies the labels and orientation, and NetworkTimer starts polling.
		/// </summary>
		private void FileNewGameClientMI_Click(object sender, System.EventArgs e)
		{
			ChessAppNewGameAsClient cAGAC = new ChessAppNewGameAsClient(rm, HelpFilePath);
			DialogResult dr = cAGAC.ShowDialog(this);
			if (dr==DialogResult.OK)
			{
				ChessService = cAGAC.Service;
				String GameXMLStr;
                ChessService.ConnectToGame(out GameXMLStr);
				LoadGameFromXMLString(GameXMLStr);
				if (BlackPlayer==ChessPlayerType.HumanIPNetworkClient)
				{
					MyColor = ChessPieceColor.Black;
				}
				else
				{
					MyColor = ChessPieceColor.White;
				}
				ConfigureUI();
				NetworkTimer.Enabled = true;
			}
		}

		/// <summary>
		/// Polls the network on each tick. When the remote side is to move, it fetches that
		/// player's move if one has arrived and plays it through Moving. It then appends any chat
		/// message for this side to MessagesTB with a leading &gt;. Any exception is treated as a
		/// lost connection: the board is disabled and polling stops.
		/// </summary>
		private void NetworkTimer_Tick(object sender, System.EventArgs e)
		{
			try
			{
				//	Make move from network player (if any)
				if (MyColor != this.chessboard.ColorToMove)
				{
					ChessPlayerType PlayerType;
					if (chessboard.ColorToMove == ChessPieceColor.Black)
					{
						PlayerType = BlackPlayer; 
					}
					else
					{
						PlayerType = WhitePlayer; 
					}
					// The remote client is to move, so this window is the server and reads the
					// client's move from the static ZalleTraService.
					if (PlayerType == ChessPlayerType.HumanIPNetworkClient)
					{
						if (ZalleTraService.HasClientMove())
						{
							Moving(ZalleTraService.GetClientMove());
						}
					}
					else if (PlayerType == ChessPlayerType.HumanIPNetworkServer)
					{
						// The remote server is to move, so this window is a client and asks
						// ChessService for the move.
						if (ChessService.HasServerMove())
						{
							Moving(ChessService.GetServerMove());
						}
					}
				}

				ChessPlayerType MyPlayerType;
				if (MyColor == ChessPieceColor.Black)
				{
					MyPlayerType = BlackPlayer;
				}
				else
				{
					MyPlayerType = WhitePlayer;
				}
				if (MyPlayerType == ChessPlayerType.HumanIPNetworkClient)
				{
					if (ChessService.HasMsg4Client())
					{
						if (MessagesTB.Text != "")
						{
							MessagesTB.Text = MessagesTB.Text + Environment.NewLine;
						}
						MessagesTB.Text = MessagesTB.Text + ">" + ChessService.GetMsg4Client();
					}
				}
				else if (MyPlayerType == ChessPlayerType.HumanIPNetworkServer)
				{
					if (ZalleTraService.HasMsg4Server())
					{
						if (MessagesTB.Text != "")
						{
							MessagesTB.Text = MessagesTB.Text + Environment.NewLine;
						}
						MessagesTB.Text = MessagesTB.Text + ">" + ZalleTraService.GetMsg4Server();
					}
				}
			}
			catch(Exception ex)
			{
				this.chessGrid2.Enabled = false;
				this.NetworkTimer.Enabled = false;
				MessageBox.Show(this, Lost_connectionStr+Environment.NewLine+ex.Message);
			}
		}

		/// <summary>
		/// Enter sends the chat line. The key is marked handled so the box does not process it, the
		/// line is echoed to MessagesTB with a leading &lt;, and it is sent through ChessService on
		/// a client or the static ZalleTraService on a server. Other keys type normally.
		/// </summary>
		private void SendMsgTB_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				e.Handled = true;
				// send message via the network
				if (MyColor == ChessPieceColor.Black)
				{
					if (BlackPlayer == ChessPlayerType.HumanIPNetworkClient)
					{
						if (MessagesTB.Text != "")
						{
							MessagesTB.Text = MessagesTB.Text + Environment.NewLine;
						}
						MessagesTB.Text = MessagesTB.Text + "<" + this.SendMsgTB.Text;
						ChessService.SetMsg2Server(SendMsgTB.Text);
						SendMsgTB.Text = "";
					}
					else if (BlackPlayer == ChessPlayerType.HumanIPNetworkServer)
					{
						if (MessagesTB.Text != "")
						{
							MessagesTB.Text = MessagesTB.Text + Environment.NewLine;
						}
						MessagesTB.Text = MessagesTB.Text + "<" + this.SendMsgTB.Text;
						ZalleTraService.SetMsg2Client(SendMsgTB.Text);
						SendMsgTB.Text = null;
					}
				}
				else 
				{
					if (WhitePlayer == ChessPlayerType.HumanIPNetworkClient)
					{
						if (MessagesTB.Text != "")
						{
							MessagesTB.Text = MessagesTB.Text + Environment.NewLine;
						}
						MessagesTB.Text = MessagesTB.Text + "<" + this.SendMsgTB.Text;
						ChessService.SetMsg2Server(SendMsgTB.Text);
						SendMsgTB.Text = "";
					}
					else if (WhitePlayer == ChessPlayerType.HumanIPNetworkServer)
					{
						if (MessagesTB.Text != "")
						{
							MessagesTB.Text = MessagesTB.Text + Environment.NewLine;
						}
						MessagesTB.Text = MessagesTB.Text + "<" + this.SendMsgTB.Text;
						ZalleTraService.SetMsg2Client(SendMsgTB.Text);
						SendMsgTB.Text = null;
					}
				}
			}
		}

		/// <summary>
		/// The panel is owner-drawn, so a text change needs an explicit repaint to appear.
		/// </summary>
		private void statusBar1_TextChanged(object sender, System.EventArgs e)
		{
			this.statusBar1.Refresh();
		}

		private void SendMsgTB_TextChanged(object sender, System.EventArgs e)
		{
		}


		/// <summary>
		/// Turns the board so that color c is at the bottom: it updates the View menu checks, the
		/// strip backgrounds and the axis labels, then redraws. With Black at the bottom the rows
		/// read 1 to 8 from the top and the columns h to a from the left; with White they read 8 to
		/// 1 and a to h.
		/// </summary>
		void SetColorAtBottom(ChessPieceColor c)
		{
			ColorAtBottom = c;
			if (ColorAtBottom == ChessPieceColor.Black)
			{
				ViewBlackAtBottomMI.Checked = true;
				ViewWhiteAtBottomMI.Checked = false;
				Captured2IG.DarkBackBrush = BlackBrush;
				Captured2IG.LightBackBrush = BlackBrush;
				Captured1IG.DarkBackBrush = WhiteBrush;
				Captured1IG.LightBackBrush = WhiteBrush;
				for (int x=0 ; x<8 ; x++)
				{
					chessGrid2.SetYLabel(x, (x+1).ToString());
				}
				for (int y=0 ; y<8 ; y++)
				{
					// Counts down from h, so y = 2 gives f.
					chessGrid2.SetXLabel(y, ((char)('h'-y)).ToString());
				}
			}
			else
			{
				ViewBlackAtBottomMI.Checked = false;
				ViewWhiteAtBottomMI.Checked = true;
				Captured1IG.DarkBackBrush = BlackBrush;
				Captured1IG.LightBackBrush = BlackBrush;
				Captured2IG.DarkBackBrush = WhiteBrush;
				Captured2IG.LightBackBrush = WhiteBrush;
				for (int x=0 ; x<8 ; x++)
				{
					chessGrid2.SetYLabel(x, (8-x).ToString());
				}
				for (int y=0 ; y<8 ; y++)
				{
					chessGrid2.SetXLabel(y, ((char)('a'+y)).ToString());
				}
			}
			this.DisplayChessBoard();
			this.chessGrid2.Refresh();
		}


		/// <summary>
		/// Chooses the orientation from the game kind. Network games show the local color; e-mail
		/// games and games between two local humans show the side to move; a game with one local
		/// human shows that human's color. In any other case, computer against computer included,
		/// White is at the bottom.
		/// </summary>
		void DecideColorAtBottom()
		{
			if (BlackPlayer == ChessPlayerType.HumanIPNetworkClient || BlackPlayer == ChessPlayerType.HumanIPNetworkServer || WhitePlayer == ChessPlayerType.HumanIPNetworkClient || WhitePlayer == ChessPlayerType.HumanIPNetworkServer)
			{
				SetColorAtBottom(MyColor);
			}
			else if (BlackPlayer == ChessPlayerType.HumanEmail || WhitePlayer == ChessPlayerType.HumanEmail)
			{
				SetColorAtBottom(this.chessboard.ColorToMove);
			}
			else
			{
				if (BlackPlayer == ChessPlayerType.Human && WhitePlayer == ChessPlayerType.Human)
				{
					SetColorAtBottom(this.chessboard.ColorToMove);
				}
				else if (BlackPlayer == ChessPlayerType.Human)
				{
					SetColorAtBottom(ChessPieceColor.Black);
				}
				else
				{
					SetColorAtBottom(ChessPieceColor.White);
				}
			}
		}

		private void ViewBlackAtBottomMI_Click(object sender, System.EventArgs e)
		{
			SetColorAtBottom(ChessPieceColor.Black);
		}

		private void ViewWhiteAtBottomMI_Click(object sender, System.EventArgs e)
		{
			SetColorAtBottom(ChessPieceColor.White);
		}

		/// <summary>
		/// Starts an e-mail game: both sides become e-mail players, and the addresses go to the
		/// colors according to the local choice. If the local player is Black, the opponent plays
		/// White and moves first, so the starting game is mailed to them at once.
		/// </summary>
		private void FileNewGameViaEmailMI_Click(object sender, System.EventArgs e)
		{
			ChessAppNewGameViaEmail cAGVE = new ChessAppNewGameViaEmail(rm, HelpFilePath);
			cAGVE.MyEmailAddress = EmailAddress;
			cAGVE.SmtpServerAddress = SMTPServer;
			DialogResult dr = cAGVE.ShowDialog(this);
			if (dr==DialogResult.OK)
			{
				BlackPlayer = ChessPlayerType.HumanEmail;
				WhitePlayer = ChessPlayerType.HumanEmail;
				MyColor = cAGVE.MyColor;
				if (MyColor == ChessPieceColor.Black)
				{
					this.BlackEmailAddress = cAGVE.MyEmailAddress;
					this.WhiteEmailAddress = cAGVE.OpponentEmailAddress;
				}
				else
				{
					this.BlackEmailAddress = cAGVE.OpponentEmailAddress;
					this.WhiteEmailAddress = cAGVE.MyEmailAddress;
				}
				this.GameName = cAGVE.GameName;
				this.StartNewGame();
				this.ConfigureUI();
				if (MyColor == ChessPieceColor.Black)
				{
					SendGameByEmail(cAGVE.GameName, cAGVE.MyEmailAddress, cAGVE.OpponentEmailAddress, cAGVE.SmtpServerAddress);
				}
			}
		}

		/// <summary>
		/// Saves the game to a temporary .cgs file in ProgramDir and attaches it to a mail whose
		/// subject is the game name and move count. It shows the mail in ChessAppSendMail, then
		/// sends it through SMTPServer. It returns false and shows a message when no server is set
		/// or sending fails. The temporary file is deleted in every case.
		/// </summary>
		bool SendGameByEmail(string GameName, string MyEmail, string OppEmail, string SMTPServer)
		{
			bool result = true;
			// A game named Match after 12 moves gives Match_012.cgs, and the subject uses the same
			// text.
			string tempFile = ProgramDir+@"/"+GameName+"_"+this.chessboard.NumberOfMovePlayed.ToString("000")+".cgs";
			SaveGame(tempFile);
			// Cleared after the temporary save, and set again only on a successful send. After a
			// failure, closing still asks for confirmation.
			ChangedSinceSaved = false;
			MailMessage Email = new MailMessage();
			Email.From = MyEmail;
			Email.To = OppEmail;
			Email.Subject = GameName+"_"+chessboard.NumberOfMovePlayed.ToString("000");
			Email.Body = "ZalleTra game";
			MailAttachment SaveGameAttachment = new MailAttachment(tempFile);
			Email.Attachments.Add(SaveGameAttachment);

			ChessAppSendMail cASM = new ChessAppSendMail(rm, this.HelpFilePath, Email);
			cASM.ShowDialog();
			
			// SmtpMail.SmtpServer is a static setting, so the old value is kept and restored after
			// the send.
			if (SMTPServer != null && SMTPServer != "")
			{
				string tempStr = SmtpMail.SmtpServer;
				SmtpMail.SmtpServer = SMTPServer;

				try
				{
					SmtpMail.Send(Email);
					ChangedSinceSaved = true;
				}
				catch (System.Web.HttpException hex)
				{
					MessageBox.Show(this, Invalid_smtp_serverStr+" \""+SMTPServer+"\""+Environment.NewLine+Change_smtp_server_withStr+" \""+rm.GetString("FileMI")+"->"+rm.GetString("FileOptionsMI")+"\""+Environment.NewLine+hex.Message, Sending_mail_failed_becauseStr);
					result = false;
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, Invalid_smtp_serverStr+" \""+SMTPServer+"\""+Environment.NewLine+Change_smtp_server_withStr+" \""+rm.GetString("FileMI")+"->"+rm.GetString("FileOptionsMI")+"\""+Environment.NewLine+ex.Message, Sending_mail_failed_becauseStr);
					result = false;
				}
				SmtpMail.SmtpServer = tempStr;

			}
			else
			{
				MessageBox.Show(this, Invalid_smtp_serverStr+" \""+SMTPServer+"\""+Environment.NewLine+Change_smtp_server_withStr+" \""+rm.GetString("FileMI")+"->"+rm.GetString("FileOptionsMI")+"\"", Sending_mail_failed_becauseStr);
				result = false;
			}
			// A file that cannot be deleted is left behind without a message.
			try
			{
				File.Delete(tempFile);
			}
			catch (Exception)
			{
			}
			return result;
		}

		private void menuItem5_Click_1(object sender, System.EventArgs e)
		{
			this.ResizeWindow();
		}

		/// <summary>
		/// The layout is redone on each activation as well as on each resize.
		/// </summary>
		private void ChessWindow_Activated(object sender, System.EventArgs e)
		{
			this.ResizeWindow();
		}

        private void imageGrid1_Load(object sender, System.EventArgs e)
        {

        }

		/// <summary>
		/// Opens the compiled help file in DataDir at its table of contents; HelpIndexMI_Click
		/// opens the same file at its index.
		/// </summary>
		private void HelpContentsMI_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, DataDir + @"/EmilChess_sv.chm", HelpNavigator.TableOfContents);
		}

		private void HelpIndexMI_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, DataDir + @"/EmilChess_sv.chm", HelpNavigator.Index);		
        }

	}
}
