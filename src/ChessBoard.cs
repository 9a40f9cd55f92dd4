using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
/* This is a simple chess engine, it is able to detect most chess situations.
 * It follows the basic rule of chess. If you dont't know the rules please take a look
 * before proceding. http://www.fide.com/component/handbook/?id=124&view=article
 * If all you need are the legal moves of a piece, you may find GenerateNewPositionsForPiece usefull.
 * If you need to know the current game state, please take a look at GameState.
 * If you are going to make a GUI you propably find ColorToMove usefull.
 * And if you want to add saving/loading to your GUI, carefull review SaveToXml and
 * the constructor taking an XmlReader. */
namespace ChessApplication {
	public class ChessBoard: ICloneable, IEnumerable, IComparable {
#region Private valus
		private ChessPieceColor WhosTurn;
		private ChessGameState State;
		private ChessDrawType drawCause;
		private ChessPiece[,] board; // [column, row] 
		private King BlackKingRef;
		private King WhiteKingRef;
		private int nrMovePlayed; // The number of total moves played
#endregion

#region DrawRuleVariables
		private int lastCaptureMoveNr; // The move number when last capture move was played
		private int lastPawnMoveNr; // The move number when last pawn move was played
#endregion

		public IEnumerator GetEnumerator() {
			return new ChessBoardEnumerator(this);
		}

		private class ChessBoardEnumeratorArray : IEnumerator {
			IEnumerator en;

			public ChessBoardEnumeratorArray(ChessBoard chessboard) {
				this.en = chessboard.board.GetEnumerator();
			}

			public object Current { get { return this.en.Current; } }

			public bool MoveNext() {
				while (this.en.MoveNext()) {
					if(this.en.Current!=null)
						return true;
				}
				return false;
			}

			public void Reset() {
				this.en.Reset();
			}
		}

		private class ChessBoardEnumerator : IEnumerator {
			private int i;
			private int j;
			private ChessBoard chessboard;
			private ChessPiece currentPiece;


			public ChessBoardEnumerator(ChessBoard chessboard) {
				this.chessboard = chessboard;
				this.currentPiece = null;
				this.i = 0;
				this.j = 0;
			}

			public object Current { 
				get {
					if (this.currentPiece == null)
						throw new InvalidOperationException();
					return this.currentPiece; 
				} 
			}

			/// <summary>
			/// Walks columns first (column 1 rows 1 to 8, then column 2) and yields only occupied
			/// squares; Current throws once the walk has ended.
			/// </summary>
			public bool MoveNext() {
				this.currentPiece = null;
				// The position advances before returning so the next call starts at the following
				// square.
				while (this.i < 8 && this.j < 8) {
					if (this.chessboard.board[i,j] != null) {
						this.currentPiece = this.chessboard.board[i, j];
					}
					this.j++;
					if (this.j >= 8){
						this.i++;
						this.j = 0;
					}
					if (this.currentPiece != null) {
						return true;
					}
				}
				return false;
			}

			public void Reset() {
				this.currentPiece = null;
				this.i = 0;
				this.j = 0;
			}
		}

		public static ChessPieceColor SwapColor(ChessPieceColor cpc) {
			return (cpc == ChessPieceColor.Black) ? ChessPieceColor.White : ChessPieceColor.Black;
		}

		// Initialize the board
		public ChessBoard(double BishopValue, double KnightValue, double PawnValue, double QueenValue, double RookValue) {
			// A king is valued above all other material of one side so losing it outweighs any
			// capture. With bishop 3, knight 3, queen 9, rook 5 it is 1 + 6 + 6 + 81 + 10 = 104.
			double King = 1.0 // Pawn
				+ 2.0 * BishopValue // Actual bishop
				+ 2.0 * KnightValue // Actual knight
				+ 9.0 * QueenValue // Actual queen
				+ 2.0 * RookValue; // Actual rook
			this.WhosTurn = ChessPieceColor.White;
			this.State = ChessGameState.Ordinary;
			this.drawCause = ChessDrawType.NoDraw;
			this.nrMovePlayed = 0;
			this.lastCaptureMoveNr = 0;
			this.lastPawnMoveNr = 0;

			this.board = new ChessPiece[8, 8];
			for (int i = 0; i < 8; i++)
				for (int j = 0; j < 8; j++)
					this.board[i, j] = null;


			/////////// Black
			ChessPosition pos = new ChessPosition(1, 8);
			SetPiece(pos, new Rook(ChessPiece.BlackColor, this, pos, RookValue, 1.0));
			pos = new ChessPosition(8, 8);
			SetPiece(pos, new Rook(ChessPiece.BlackColor, this, pos, RookValue, 1.0));
			pos = new ChessPosition(2, 8);
			SetPiece(pos, new Knight(ChessPiece.BlackColor, this, pos, KnightValue, 1.0));
			pos = new ChessPosition(7, 8);
			SetPiece(pos, new Knight(ChessPiece.BlackColor, this, pos, KnightValue, 1.0));
			pos = new ChessPosition(3, 8);
			SetPiece(pos, new Bishop(ChessPiece.BlackColor, this, pos, BishopValue, 1.0));
			pos = new ChessPosition(6, 8);
			SetPiece(pos, new Bishop(ChessPiece.BlackColor, this, pos, BishopValue, 1.0));
			pos = new ChessPosition(4, 8);
			SetPiece(pos, new Queen(ChessPiece.BlackColor, this, pos, QueenValue, 1.0));
			pos = new ChessPosition(5, 8);
			this.BlackKingRef = new ChessApplication.King(ChessPiece.BlackColor, this, pos, King, 0.0);
			SetPiece(pos, this.BlackKingRef);
			for (int i = 1; i <= 8; i++) {
				pos = new ChessPosition(i, 7);
				SetPiece(pos, new Pawn(ChessPiece.BlackColor, this, pos, PawnValue, 0.25));
			}
			/////////// White
			pos = new ChessPosition(1, 1);
			SetPiece(pos, new Rook(ChessPiece.WhiteColor, this, pos, RookValue, 1.0));
			pos = new ChessPosition(8, 1);
			SetPiece(pos, new Rook(ChessPiece.WhiteColor, this, pos, RookValue, 1.0));
			pos = new ChessPosition(2, 1);
			SetPiece(pos, new Knight(ChessPiece.WhiteColor, this, pos, KnightValue, 1.0));
			pos = new ChessPosition(7, 1);
			SetPiece(pos, new Knight(ChessPiece.WhiteColor, this, pos, KnightValue, 1.0));
			pos = new ChessPosition(3, 1);
			SetPiece(pos, new Bishop(ChessPiece.WhiteColor, this, pos, BishopValue, 1.0));
			pos = new ChessPosition(6, 1);
			SetPiece(pos, new Bishop(ChessPiece.WhiteColor, this, pos, BishopValue, 1.0));
			pos = new ChessPosition(4, 1);
			SetPiece(pos, new Queen(ChessPiece.WhiteColor, this, pos, QueenValue, 1.0));
			pos = new ChessPosition(5, 1);
			this.WhiteKingRef = new ChessApplication.King(ChessPiece.WhiteColor, this, pos, King, 0.0);
			SetPiece(pos, this.WhiteKingRef);
			for (int i = 1; i <= 8; i++) {
				pos = new ChessPosition(i, 2);
				SetPiece(pos, new Pawn(ChessPiece.WhiteColor, this, pos, PawnValue, 0.25));
			}

		}

		public ChessBoard(XmlReader reader) {
			this.board = new ChessPiece[8, 8];
			for (int i = 0; i < 8; i++)
				for (int j = 0; j < 8; j++)
					this.board[i, j] = null;
			reader.ReadStartElement("ChessBoard");
			while (true) {
				if (reader.IsStartElement("WhosTurn")) {
					// Piece elements may come in any order among the fields; anything not matched
					// is skipped by the final Read so the loop reaches the closing ChessBoard tag.
					this.WhosTurn = (ChessPieceColor)XmlConvert.ToInt32(reader.ReadString());
					reader.ReadEndElement();
				} else if (reader.IsStartElement("State")) {
					this.State = (ChessGameState)XmlConvert.ToInt32(reader.ReadString());
					reader.ReadEndElement();
				} else if (reader.IsStartElement("drawCause")) {
					drawCause = (ChessDrawType)XmlConvert.ToInt32(reader.ReadString());
					reader.ReadEndElement();
				} else if (reader.IsStartElement("nrMovePlayed")) {
					this.nrMovePlayed = XmlConvert.ToInt32(reader.ReadString());
					reader.ReadEndElement();
				} else if (reader.IsStartElement("lastCaptureMoveNr")) {
					this.lastCaptureMoveNr = XmlConvert.ToInt32(reader.ReadString());
					reader.ReadEndElement();
				} else if (reader.IsStartElement("lastPawnMoveNr")) {
					this.lastPawnMoveNr = XmlConvert.ToInt32(reader.ReadString());
					reader.ReadEndElement();
				#region Sucky Piece
				} else if (reader.NodeType == XmlNodeType.Element) {
					ChessPiece tmpPiece;
					// The element name selects a type in the ChessApplication namespace, so saved
					// pieces are named after their class (SaveToXml writes the class name). The
					// check below accepts only concrete ChessPiece subclasses, and each needs a
					// constructor taking (XmlReader, ChessBoard).
					String classname = "ChessApplication."+reader.Name;
					Type type = Type.GetType(classname);
					if (type == null || type.IsAbstract || !typeof(ChessPiece).IsAssignableFrom(type))
						throw new XmlException("Unknown chess piece element: " + reader.Name);
					tmpPiece = (ChessPiece)Activator.CreateInstance(type, reader, this);
					// The piece reads its own position from the XML, so the square is checked here
					// before it indexes the 8x8 array.
					if (tmpPiece.Position == null || !IsInsideBoard(tmpPiece.Position))
						throw new XmlException("Chess piece position is outside the board.");
					SetPiece(tmpPiece.Position, tmpPiece);
					// King references are set only when King elements are present; IsChecked reads
					// them, so a saved board without both kings leaves one null.
					if (tmpPiece is King) {
						if (tmpPiece.IsColorBlack()) {
							this.BlackKingRef = (King)tmpPiece;
						} else {
							this.WhiteKingRef = (King)tmpPiece;
						}
					}
				} else if (reader.NodeType == XmlNodeType.EndElement  && reader.Name == "ChessBoard") { //Also read End element
					reader.ReadEndElement();
					break;
				} else
					reader.Read(); //If not start or endelement read
				#endregion
			}
		}
	    /// <summary>
	    /// Color who is to move
	    /// </summary>
	    public ChessPieceColor ColorToMove {
	        get { return WhosTurn; }
	    }
		/// <summary>
		/// The game state (In Chess, In mate, Inordinary...)
		/// </summary>
		public ChessGameState GameState {
			get { return State; }
			set { State = value; }
		}
		/// <summary>
		/// The draw cause (If game state is Draw)
		/// </summary>
		public ChessDrawType DrawCause {
			get { return drawCause; }
			set { drawCause = value; }
		}
		public King BlackKing {
			get { return this.BlackKingRef; }
		}
		public King WhiteKing {
			get { return this.WhiteKingRef; }
		}

		public int NumberOfMovePlayed { get { return this.nrMovePlayed; } }


		#region Class from two indeces
		public ChessPiece GetPiece(ChessPosition p) {
			return this.board[p.Column - 1, p.Row - 1];
		}

		public ChessPiece GetPiece(int column, int row) {
			return GetPiece(new ChessPosition(column, row));
		}

		public void SetPiece(ChessPosition p, ChessPiece piece) {
			this.board[p.Column - 1, p.Row - 1] = piece;
		}
		#endregion

		private Queue GenerateAllMoves(ChessPieceColor color) {
			Queue queue = new Queue();
			foreach (ChessPiece piece in this) {
				if (piece.Color == color) {
					piece.AddLegalMoves(queue);
				}
			}
			return queue;
		}

		private void MoveToNotChecked(ChessPosition from, ChessPosition to) {
			// Used on copies only, so the counter of the copy advances like a real move.
			nrMovePlayed++;
			GetPiece(from).MoveToNotChecked(to);
		}

		private ChessBoard[] Moves2Boards(Queue moves) {
			ChessBoard[] boards = new ChessBoard[moves.Count];
			ChessBoard tmpBoard;
			int i = 0;
			foreach (ChessMove move in moves) {
				tmpBoard = (ChessBoard)this.Clone();
				tmpBoard.MoveToNotChecked(move.From, move.To);
				boards[i] = tmpBoard;
				i++;
			}
			tmpBoard = null;
			return boards;
		}

		public bool HasAnyLegalMove(ChessPieceColor color) {
			Queue queue = GenerateAllMoves(color);
			ChessBoard[] boards = Moves2Boards(queue);
			foreach (ChessBoard cb in boards) {
				// One move that leaves the own king out of check is enough.
				if (!cb.IsChecked(color)) {
					queue.Clear();
					boards = null;
					return true;
				}
			}
			queue.Clear();
			boards = null;
			return false;
		}
		private double CalculateTotalValue(ChessPieceColor color) {
			double v = 0;
			foreach (ChessPiece piece in this) {
				if (piece.Color == color) {
					v += piece.GetRelativeValue();
				}// Only calculate for the color submitted
			}
			return v;
		}
		private double CalculateTotalValueMovmentBonus(ChessPieceColor color) {
			double v = 0;
			foreach (ChessPiece piece in this) {
				if (piece.Color == color) {
					// Movement bonus scales with the share of possible moves the piece currently
					// has; a piece using half its movability adds half its bonus.
					v += piece.GetRelativeValue() + piece.MovementBonus
						* piece.GetActualMovability() / piece.GetAbsoluteMovability();
				}// Only calculate for the color submitted
			}
			return v;
		}

		/// <summary>
		/// Boards are ordered by value for the side to move on each board.
		/// </summary>
		public int CompareTo(Object obj) {
			if (obj is ChessBoard) {
				double v1 = GenerateBoardValue();
				double v2 = ((ChessBoard)obj).GenerateBoardValue();
				if (v1 == v2)
					return 0;
				if (v1 < v2)
					return -1;
				return 1;
			}
			throw new ArgumentException("Must a ChessBoard to be able to compare", "obj");
		}

		/// <summary>
		/// Returns the relative value of the game board for the specified color
		/// (Value = difference between the pieces of two colors)
		/// </summary>
		/// <returns></returns>
		public double GenerateBoardValue(ChessPieceColor forColor) {
			// Positive means forColor has more piece value than the other side.
			return (CalculateTotalValue(forColor) - CalculateTotalValue(SwapColor(forColor)));
		}
		/// <summary>
		/// Returns the relative value of the game board for the specified color
		/// (Value = difference between the pieces of two colors)
		/// </summary>
		/// <returns></returns>
		public double GenerateBoardValue() {
			return GenerateBoardValue(WhosTurn);
		}

		/// <summary>
		/// Returns the an array with all the future positions that may accur acording to the
		/// rules. If a move leaves the jeoperdises the player whom is to move it will not be added. 
		/// </summary>
		public void GenerateSucessor(out ChessMove[] moves, out ChessBoard[] boards) {
			Queue queue = GenerateAllMoves(this.WhosTurn);

			ChessBoard tmpBoard;
			int tmpCounter;
			int retval = queue.Count;
			ChessBoard[] tmpBoards = new ChessBoard[retval];
			ChessMove[] tmpMoves = new ChessMove[retval];
			tmpCounter = 0;

			// The clone still has the mover as WhosTurn after MoveToNotChecked, so this tests the
			// mover's own king; the turn is swapped only for kept boards.
			foreach (ChessMove move in queue) {
				tmpBoard = (ChessBoard)this.Clone();
				tmpBoard.MoveToNotChecked(move.From, move.To);
				if (!tmpBoard.IsChecked(tmpBoard.WhosTurn)) {
					tmpBoard.SwapTurnColor();
					tmpBoards[tmpCounter] = tmpBoard;
					tmpMoves[tmpCounter] = move;
					tmpCounter++;
				}
			}

			// Arrays are trimmed to the kept moves so callers can rely on Length; when nothing was
			// dropped the arrays are returned as they are.
			if (tmpCounter < retval) {
				boards = new ChessBoard[tmpCounter];
				Array.Copy(tmpBoards, 0, boards, 0, tmpCounter);
				moves = new ChessMove[tmpCounter];
				Array.Copy(tmpMoves, 0, moves, 0, tmpCounter);
			} else {
				boards = tmpBoards;
				moves = tmpMoves;// A legal move is only if not in check after move
			}
			tmpBoard = null;
			queue.Clear();
			queue = null;
		}

		public Queue GenerateNewPositionsForPiece(ChessPosition pos) {
			Queue retval;
			Queue retvaltmp = new Queue();
			if (GetPiece(pos) != null) {
				retval = GetPiece(pos).GenerateLegalMoves();
				ChessBoard tmpBoard;
				foreach (ChessMove cm in retval) {
					tmpBoard = (ChessBoard)this.Clone();
					tmpBoard.MoveToNotChecked(cm.From, cm.To);
					if (!tmpBoard.IsChecked(tmpBoard.WhosTurn))
						retvaltmp.Enqueue(cm.To);
				}
			}
			retval = null;
			return retvaltmp;
		}


		public bool IsChecked(ChessPieceColor KingColor) {
			return (KingColor == ChessPieceColor.Black) ? (this.BlackKing.IsChecked()) : (this.WhiteKing.IsChecked());
		}

		private void SwapTurnColor() {
			WhosTurn = (WhosTurn == ChessPieceColor.Black) ? ChessPieceColor.White : ChessPieceColor.Black;
		}

		public bool IsPositionCheckedBy(ChessPosition testPosition, ChessPieceColor color) {
			Queue queue;
			foreach(ChessPiece piece in this) {
				if(piece.Color==color) {
					// A king's moves are taken without castling here, since castling never lands a
					// king on the tested square to take it.
					if(piece is King) {// If King do not generatelegalmoves, that might casue chess, becuse king cannot movet into check
						queue = new Queue();
						((King)piece).AddLegalMovesNoCastling(queue);
						if(queue.Contains(new ChessMove(piece.Position, testPosition))) 
							return true;
					}
					else {
						queue = piece.GenerateLegalMoves();
						if (queue.Contains(new ChessMove(piece.Position, testPosition))) {
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// A finished game keeps its result; only an ongoing game is re-evaluated for the side now
		/// to move.
		/// </summary>
		private void SetGameState() {
			if (this.State == ChessGameState.Draw || this.State == ChessGameState.BlackWon || this.State == ChessGameState.WhiteWon)
				return;
			bool HaveLegalMove = HasAnyLegalMove(this.WhosTurn);
			bool ImChecked = IsChecked(this.WhosTurn);
			if (ImChecked) {
				if (HaveLegalMove) {
					this.State = (this.WhosTurn == ChessPieceColor.Black) ? ChessGameState.BlackInCheck : ChessGameState.WhiteInCheck;
				} else {
					// The side to move is mated, so the other colour has won.
					this.State = (this.WhosTurn == ChessPieceColor.Black) ? ChessGameState.WhiteWon : ChessGameState.BlackWon;
				}
			} else { // Not in check
				if (HaveLegalMove) {
					if (this.DrawToFewPiecesRule()) {
						this.State = ChessGameState.Draw;
						this.drawCause = ChessDrawType.RuleFewPieces;
					} else {
						this.State = ChessGameState.Ordinary;
					}
				} else {// In Draw
					this.State = ChessGameState.Draw;
					this.drawCause = ChessDrawType.UnableToMove;
				}
			}
		}

		public ChessMoveErrorEnum MovePiece(ChessPosition from, ChessPosition to) {
			ChessPiece origPiece = GetPiece(from);
			if (this.State == ChessGameState.Draw || this.State == ChessGameState.BlackWon || this.State == ChessGameState.WhiteWon)
				return ChessMoveErrorEnum.GameHasEnded;
			if (origPiece == null)
				return ChessMoveErrorEnum.NoPiece; // No piece at from position
			if (this.WhosTurn != origPiece.Color)
				return ChessMoveErrorEnum.WrongSide; // Not your color to move
			if (origPiece.IsLegalMove(to)) {
				// The move is first tried on a copy so a move that leaves the own king in check is
				// rejected with this board unchanged.
				ChessBoard tmpBoard = (ChessBoard)this.Clone();
				tmpBoard.GetPiece(from).MoveToNotChecked(to);
				if (tmpBoard.IsChecked(this.WhosTurn))
					return ChessMoveErrorEnum.PutMyKingInCheck; // Put my own king in check
				else
					tmpBoard = null;
				// Order matters: the move counter, the move, the turn swap and then SetGameState,
				// which judges the new side to move.
				this.nrMovePlayed++;
				origPiece.MoveToNotChecked(to);
				SwapTurnColor();
				// SetGameState also detects mate, stalemate and too few pieces, so a legal move
				// can end the game.
				SetGameState();
			} else {
				return ChessMoveErrorEnum.IllegalMove; // Illegal move 
			}
			return ChessMoveErrorEnum.NoError; // No error
		}

		public ChessMoveErrorEnum MovePiece(ChessMove move, Stack boardHistoryStack) {
			if (this.State == ChessGameState.Draw || this.State == ChessGameState.BlackWon || this.State == ChessGameState.WhiteWon)
				return ChessMoveErrorEnum.GameHasEnded;
			#region Claim Draw REsult
			// A move carrying a draw claim is not played; UnableToMove and RuleFewPieces are
			// accepted without a check, the other two only if their rule holds.
			switch (move.DrawState) {
				case ChessDrawType.UnableToMove:
					this.State = ChessGameState.Draw;
					this.drawCause = move.DrawState;
					return ChessMoveErrorEnum.NoError;
				case ChessDrawType.Rule50Move:
					if (Draw50MovesRule()) {
						this.State = ChessGameState.Draw;
						this.drawCause = move.DrawState;
						return ChessMoveErrorEnum.NoError;
					} else
						return ChessMoveErrorEnum.IllegalDrawClaim;
				case ChessDrawType.RuleRepetition:
					if (DrawMoveRepetition(boardHistoryStack)) {
						this.State = ChessGameState.Draw;
						this.drawCause = move.DrawState;
						return ChessMoveErrorEnum.NoError;
					} else
						return ChessMoveErrorEnum.IllegalDrawClaim;
				case ChessDrawType.RuleFewPieces: // Never claimed becuse of automatic stalemate detection
					this.State = ChessGameState.Draw;
					this.drawCause = move.DrawState;
					return ChessMoveErrorEnum.NoError;
				default: // Normal Move
					#region MOVE PIECE
					ChessPiece origPiece = GetPiece(move.From);
					if (origPiece == null)
						return ChessMoveErrorEnum.NoPiece; // No piece at from position
					if (this.WhosTurn != origPiece.Color)
						return ChessMoveErrorEnum.WrongSide; // Not your color to move
					if (origPiece.IsLegalMove(move.To)) {
						// Same trial on a copy as in the other MovePiece overload, so a rejected
						// move changes nothing.
						ChessBoard tmpBoardP = (ChessBoard)this.Clone();
						tmpBoardP.GetPiece(move.From).MoveToNotChecked(move.To);
						if (tmpBoardP.IsChecked(this.WhosTurn))
							return ChessMoveErrorEnum.PutMyKingInCheck; // Put my own king in check
						else
							tmpBoardP = null;
						this.nrMovePlayed++;
						origPiece.MoveToNotChecked(move.To);
						SwapTurnColor();
						SetGameState();
					} else {
						return ChessMoveErrorEnum.IllegalMove; // Illegal move 
					}
					return ChessMoveErrorEnum.NoError; // No error
					#endregion
			}
			#endregion
		}

		public bool IsSqareOccupied(ChessPosition position) {
			return this.GetPiece(position) != null;
		}
		public static bool IsSquareColorBlack(int column, int row) {
			// Squares whose column and row add up to an even number are black, so (1,1) is black.
			return ((row + column) % 2 == 0);
		}

		public static bool IsSquareColorBlack(ChessPosition p) {
			return IsSquareColorBlack(p.Column, p.Row);
		}

		public static bool IsSquareColorWhite(int column, int row) {
			return ((row + column) % 2 == 1);
		}

		public static bool IsInsideBoard(int column, int row) {
			return (row >= 1 && row <= 8 && column >= ChessPosition.Column_A && column <= ChessPosition.Column_H);
		}



		public static bool IsInsideBoard(ChessPosition position) {
			return (position.Row >= 1 && position.Row <= 8 && position.Column >= ChessPosition.Column_A && position.Column <= ChessPosition.Column_H);
		}

		public double GetQueenRelativeValue() { return 9.0; }

		public double GetQueenMovementBonus() { return 0.3; }

		public virtual object Clone() {
			// MemberwiseClone copies the array reference and the king references; both are
			// replaced below so moves tried on the copy never touch this board.
			ChessBoard newBoard = (ChessBoard)this.MemberwiseClone();
			newBoard.board = (ChessPiece[,])board.Clone();
			for (int i = 0; i < 8; i++)
				for (int j = 0; j < 8; j++)
					if (newBoard.board[i, j] != null) {
						// Each piece is cloned against the new board, so its moves are computed on
						// the copy.
						newBoard.board[i, j] = newBoard.board[i, j].Clone(newBoard);
						// The king references must point at the cloned kings, or IsChecked on the
						// copy would test this board's kings.
						if (newBoard.board[i, j] is King) {
							if (newBoard.board[i, j].IsColorBlack()) {
								newBoard.BlackKingRef = (King)newBoard.board[i, j];
							} else {
								newBoard.WhiteKingRef = (King)newBoard.board[i, j];
							}
						}
					}
			return newBoard;
		}

		public virtual void SaveToXml(XmlWriter writer) {
			writer.WriteStartElement(this.GetType().Name);
			writer.WriteElementString("WhosTurn", XmlConvert.ToString((int)this.WhosTurn));
			writer.WriteElementString("State", XmlConvert.ToString((int)this.State));
			writer.WriteElementString("drawCause", XmlConvert.ToString((int)this.drawCause));
			writer.WriteElementString("nrMovePlayed", XmlConvert.ToString(this.nrMovePlayed));
			writer.WriteElementString("lastCaptureMoveNr", XmlConvert.ToString(this.lastCaptureMoveNr));
			writer.WriteElementString("lastPawnMoveNr", XmlConvert.ToString(this.lastPawnMoveNr));
			foreach (ChessPiece p in this) {
				p.SaveToXml(writer);
			}
			writer.WriteEndElement(); // ChessBoard
		}

		public override bool Equals(object obj) {
			// If parameter is null return false.
			if (obj == null) {
				return false;
			}
			// If parameter cannot be cast to ChessBoard return false.
			if (GetType() != obj.GetType())
				return false;
			if (this.WhosTurn != ((ChessBoard)obj).WhosTurn)
				return false;
			for (int i = 0; i < 8; i++) {
				for (int j = 0; j < 8; j++) {
					if (this.board[i, j] != ((ChessBoard)obj).board[i, j])
						return false;
				}
			}
			return true;
		}

		public static bool Equals(Object objA, Object objB) {
			// Check for Object A is the same as Object B
			if (objA == objB) { 
				return true;
			}
			// Check for null objects.
			if (objA == null) {
				return false;
			}
			// If class is not null try to cast it as a ChessBoard.
			if (!(objA is ChessBoard)) { 
				return false;
			}
			return ((ChessBoard)objA).Equals(objB);
		}

		public static bool operator ==(ChessBoard A, ChessBoard B) {
			return Equals(A, B);
		}

		public static bool operator !=(ChessBoard A, ChessBoard B) {
			return !Equals(A, B);
		}

		public override int GetHashCode() {
			// Built from what Equals compares, so equal boards hash alike at any move count.
			int hash = (int)this.WhosTurn;
			foreach (ChessPiece piece in this)
				hash ^= piece.GetHashCode();
			return hash;
		}

		#region 50Draw & Repetition Draw
		public void SetPawnMoveCurrent() {
			lastPawnMoveNr = nrMovePlayed;
		}
		public void SetCaptureMoveCurrent() {
			lastCaptureMoveNr = nrMovePlayed;
		}

		#region 50-Move Rule
		/// <summary>
		/// nrMovePlayed counts each move of either side, so 50 moves of each side are 100 counted
		/// moves. Example: at move 180 with the last pawn move at 65 and last capture at 80, the
		/// gaps are 115 and 100, so it returns true.
		/// </summary>
		public bool Draw50MovesRule() {
			if (this.nrMovePlayed >= 100) {
				if (this.nrMovePlayed - this.lastPawnMoveNr >= 100
					&& this.nrMovePlayed - this.lastCaptureMoveNr >= 100) {
						return true;
				}
			} else
				return false;
			return false;
		}
		#endregion

		#region Repetition Rule
		public bool DrawMoveRepetition(ChessBoard[] boards, int realLength) {
			// Fewer than eight boards of history cannot show the position three times.
			if (boards.Length < 8 || realLength < 8 || boards.Length < realLength)
				return false;
			// Compares against the boards four and eight entries back in the history, with ==
			// going through Equals.
			if (boards[realLength - 4] == this && boards[realLength - 8] == this) {
				return true;
			}
			return false;
		}

		public bool DrawMoveRepetition(ChessBoard[] boards) {
			return DrawMoveRepetition(boards, boards.Length);
		}

		public bool DrawMoveRepetition(System.Collections.Stack boardHistory) {
			// A Stack enumerates newest first, so the newest board goes to index 7 and the eighth
			// newest to index 0; only the eight newest are used.
			ChessBoard[] cboards = new ChessBoard[8];
			int i = 7;
			if (boardHistory.Count < 8) {
				return false;
			}
			foreach (ChessBoard b in boardHistory) {
				if (i < 0)
					break;
				cboards[i] = b;
				i--;
			}
			return DrawMoveRepetition(cboards);
		}
		#endregion 
		#endregion

		/// <summary>
		/// King withouth or with bishop. At both cases knight extra. Only one piece exist.
		/// </summary>
		/// <returns></returns>
		public bool DrawToFewPiecesRule() {
			int nrBishopBlack = 0;
			int nrBishopWhite = 0;
			int nrKnightBlack = 0;
			int nrKnightWhite = 0;
			ChessPiece whiteBishopPiece=null;
			ChessPiece blackBishopPiece=null;
			int nrOfOther = 0;
			// Kings are never counted; only bishops and knights can leave a draw, any other piece
			// blocks the rule.
			foreach (ChessPiece piece in this) {
				if (piece is Bishop) {
					if (piece.IsColorBlack()) {
						nrBishopBlack++;
						whiteBishopPiece = piece;
					} else {
						nrBishopWhite++;
						blackBishopPiece = piece;
					}
				} else if (piece is Knight) {
					if (piece.IsColorBlack())
						nrKnightBlack++;
					else
						nrKnightWhite++;// Do nothing becuse knights are entra
				} else if (!(piece is King)) {
					nrOfOther++; // If other than king a rule does not apply
				}
					
			}
			if (nrOfOther > 0) {
				return false; // Other pieces exist so no rule applies
			}
			if (nrBishopBlack + nrBishopWhite + nrKnightBlack + nrKnightWhite == 0) {
				return true; // King vs King
			}
			if (nrBishopBlack + nrBishopWhite + nrKnightBlack + nrKnightWhite == 1) {
				return true; // If only one bishop or one knight exist and no other pieces exist
			}
			// With one bishop each, the draw holds only when both stand on squares of the same
			// colour.
			if (nrBishopBlack == 1 // If only two bishops exist (both square white or both square black)
				&& nrBishopWhite == 1
				&& IsSquareColorBlack(whiteBishopPiece.Position)==IsSquareColorBlack(blackBishopPiece.Position)) { //King v king & bishop v bishop with the same color
				return true;
			}
			return false; // No siuation found
		}


		public void ApplyPieceValues(double BishopValue, double KnightValue, double PawnValue, double QueenValue, double RookValue) {
			// Same king value formula as the constructor, so reapplied values match a new board.
			double King = 1.0 // Pawn
				+ 2.0 * BishopValue // Actual bishop
				+ 2.0 * KnightValue // Actual knight
				+ 9.0 * QueenValue // Actual queen
				+ 2.0 * RookValue; // Actual rook
			foreach (ChessPiece piece in this) {
				if (piece is Bishop) {
					piece.RelativeValue = BishopValue;
				} else if (piece is ChessApplication.King) {
					piece.RelativeValue = King;
				} else if (piece is Knight) {
					piece.RelativeValue = KnightValue;
				} else if (piece is Pawn) {
					piece.RelativeValue = PawnValue;
				} else if (piece is Queen) {
					piece.RelativeValue = QueenValue;
				} else if (piece is Rook) {
					piece.RelativeValue = RookValue;
				}
			}
		}

		public void CapturedPieces(out int BlackBishops, out int BlackKnights, out int BlackPawns, out int BlackQueens, out int BlackRooks,
			out int WhiteBishops, out int WhiteKnights, out int WhitePawns, out int WhiteQueens, out int WhiteRooks) {
			// Counts start from a full set and drop for each piece still on the board; a promoted
			// piece can push a count below zero.
			BlackBishops = 2;
			BlackKnights = 2;
			BlackPawns = 8;
			BlackQueens = 1;
			BlackRooks = 2;
			WhiteBishops = 2;
			WhiteKnights = 2;
			WhitePawns = 8;
			WhiteQueens = 1;
			WhiteRooks = 2;
			foreach (ChessPiece piece in this) {
				if (piece is Bishop) {
					if (piece.IsColorBlack())
						BlackBishops--;
					else
						WhiteBishops--;
				} else if (piece is King) {
				} else if (piece is Knight) {
					if (piece.IsColorBlack())
						BlackKnights--;
					else
						WhiteKnights--;
				} else if (piece is Pawn) {
					if (piece.IsColorBlack())
						BlackPawns--;
					else
						WhitePawns--;
				} else if (piece is Queen) {
					if (piece.IsColorBlack())
						BlackQueens--;
					else
						WhiteQueens--;
				} else if (piece is Rook) {
					if (piece.IsColorBlack())
						BlackRooks--;
					else
						WhiteRooks--;
				}
			}
		}
	}
}
