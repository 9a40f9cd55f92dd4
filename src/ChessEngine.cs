namespace ChessApplication
{
    using System;
    using System.Collections;
    using System.Xml;

    /// <summary>
    /// The main logic, building it decides how to present the choices
    /// </summary>
    public abstract class ChessEngine
    {
        /// <summary>
        /// Used when we try to make the decision in the backgroud
        /// </summary>
        /// <returns></returns>
        protected delegate ChessMove DecideBestMoveDelegate();

        // The board for which we generate the next move
        protected ChessBoard forBoard;

        // The history with boards
        protected Stack boardHistoryStack;

        // How many moves we look into the future while making a move
        protected int searchDepth;

        // Nr of moves generated when generating the next move
        protected int nrGeneratedMoves;

        // To be able to spawn the generation in a background thread
        protected DecideBestMoveDelegate DecideBestMoveCaller;

        /// <summary>
        /// Method that can be used to decide which move is the best from a
        /// given chessboard for a given color.
        /// Can take a long time, because usually all the sucsesors const
        /// boards are generated to a certain depth.
        /// </summary>
        /// <returns>
        /// The move that should be made</returns>
        public abstract ChessMove DecideBestMove();

        /// <summary>
        /// Constructor which sets the current board, and then sets the depth to 4
        /// </summary>
        /// <param name="board"></param>
        /// <param name="boardHistoryStack"></param>
        protected ChessEngine(ChessBoard board, Stack boardHistoryStack)
        {
            this.forBoard = board;
            this.boardHistoryStack = boardHistoryStack;
            this.searchDepth = 4;
            DecideBestMoveCaller = null;
            nrGeneratedMoves = 0;
        }

        /// <summary>
        /// Complete constructor which sets the current board to the parameter it is given
		/// and the search depth as well
        /// </summary>
        protected ChessEngine(ChessBoard board, Stack boardHistoryStack, int searchDepth)
        {
            this.forBoard = board;
            this.boardHistoryStack = boardHistoryStack;
            this.searchDepth = searchDepth;
            DecideBestMoveCaller = null;
            nrGeneratedMoves = 0;
        }

        /// <summary>
        /// Initializes the ChessEngine by reading an XML the node
        /// for this object and setting up the necessary fields
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="board"></param>
        /// <param name="boardHistoryStack"></param>
        public ChessEngine(XmlReader reader, ChessBoard board, Stack boardHistoryStack)
        {
            this.forBoard = board;
            this.boardHistoryStack = boardHistoryStack;

            // Consumes the engine's own start element, so the reader must be positioned on it when
            // this constructor is called.
            reader.ReadStartElement();

            // Loops until it reaches the end element named after the runtime type, so a subclass
            // reads the same element name that SaveToXml writes. Unknown children are skipped, and
            // a missing end element ends the loop at the end of the input with an error.
            while (true)
            {
                if (reader.IsStartElement("searchDepth"))
                {
                    this.searchDepth = XmlConvert.ToInt32(reader.ReadString());
                    reader.ReadEndElement();
                }
                else if (reader.NodeType == XmlNodeType.EndElement
                    && reader.Name == this.GetType().Name)
                {
                    reader.ReadEndElement();
                    return;
                }
                else if (reader.EOF)
                {
                    throw new XmlException("No end element for " + this.GetType().Name);
                }
                else reader.Skip();
            }
        }

        public ChessBoard ForBoard
        {
            get { return forBoard; }
            set { forBoard = value; }
        }

        public Stack BoardHistoryStack
        {
            get { return boardHistoryStack; }
            set { boardHistoryStack = value; }
        }

        public virtual int ApproxNrNodes()
        {
            // Assumes about 35 moves per position, raised to the depth. With depth 4 this gives
            // 35^4 = 1500625, and a depth of 6 or more overflows int.
            return (int)Math.Pow(35,this.searchDepth);
        }

        public int NumberOfGeneratedMoves
        {
            get { return nrGeneratedMoves; }
        }

        public int SearchDepth
        {
            get { return searchDepth; }
            set { searchDepth = value; }
        }

        public IAsyncResult BeginDecideBestMove()
        {
            if (DecideBestMoveCaller == null)
            {
                // Only subclasses that assign DecideBestMoveCaller can run in the background, and
                // the base constructors leave it null.
                throw new ArgumentNullException("DecideBestMoveCaller",
                    "Not correctly set when used in the BeginDecideBestMove");
            }

            // Runs DecideBestMove on a thread-pool thread. The caller must not change forBoard or
            // the history stack until EndDecideBestMove returns.
            return DecideBestMoveCaller.BeginInvoke(null,null);
        }

        public ChessMove EndDecideBestMove(IAsyncResult ar)
        {
            // Blocks until the search finishes and rethrows any exception raised during it.
            return DecideBestMoveCaller.EndInvoke(ar);
        }
        
        /// <summary>
        /// The condition that have to be checked
		/// to determine if we are done with the seach
        /// </summary>
		/// <param name="retValue">The value to be returend if there is a terminal condition</param>
        protected bool TerminalCondition(ChessMove[] moves, 
            ChessBoard board, int level, out double retValue)
        {
            // With no legal moves the position is either mate or stalemate, and the board's game
            // state is written as a side effect.
            if (moves.Length == 0)
            {
                if (board.IsChecked(board.ColorToMove))
                {
                    if (this.forBoard.ColorToMove == board.ColorToMove)
                    {
                        // A mate found sooner scores further from zero, so quicker wins are
                        // preferred and losses are put off. For example, with depth 4, mate at
                        // level 1 is 4 times the king value and mate at level 3 is 2 times.
                        retValue = (searchDepth - level + 1) * (-this.forBoard.BlackKing.GetRelativeValue());
                    }
                    else
                    {
                        retValue = (searchDepth - level + 1) * this.forBoard.BlackKing.GetRelativeValue();
                    }

                    // The side to move is the one mated, so the other color has won.
                    if (board.ColorToMove == ChessPieceColor.White)
                    {
                        board.GameState = ChessGameState.BlackWon;
                    }
                    else
                    {
                        board.GameState = ChessGameState.WhiteWon;
                    }
                }
                else
                {
                    retValue = 0;
                    board.GameState = ChessGameState.Draw;
                    board.DrawCause = ChessDrawType.UnableToMove;
                }
                return true;
            }
            retValue = 0;
            return false;                    
        }

        /// <summary>
        /// The condition that is used in order to determine if we can 
        /// claim that the game is a draw or not
        /// </summary>
        /// <returns>True, if we can claim a voluntary draw,
		/// false otherwise</returns>
        protected bool VoluntaryDrawCondition(ChessBoard board)
        {
            if (board.Draw50MovesRule())
            {
                return true;
            }

            // The repetition check runs against the boards pushed onto the history stack during
            // the search, so the stack must hold the path to this board.
            if (board.DrawMoveRepetition(this.boardHistoryStack))
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
		/// Filters the value according to the voluntaryDrawCondition
		/// </summary>
		/// <returns>The filtered value</returns>
        /// <param name="fValue">The fvalue we wish to filter</param>
        protected double FilterForVoluntaryDrawCondition(ChessBoard board, double fValue)
        {
            if (this.VoluntaryDrawCondition(board))
            {
                // The side to move can claim a draw, so a losing score is raised to 0 for the
                // searching side and a winning score is capped at 0 for the opponent.
                if (this.forBoard.ColorToMove == board.ColorToMove)
                {
                    return Math.Max(0, fValue);
                }
                else
                {
                    return Math.Min(0, fValue);
                }
            }
            return fValue;
        }

        /// <summary>
        /// Generates what values the boards have
        /// </summary>
        /// <param name="boards"></param>
        /// <returns></returns>
        protected double[] GenerateBoardValues(ChessBoard[] boards,
            ChessPieceColor forColor)
        {
            double[] values = new double[boards.Length];

            for (int i = 0; i < boards.Length; i++)
            {
                values[i] = boards[i].GenerateBoardValue(
                    forColor);                    
            }

            return values;
        }

        public virtual void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement(this.GetType().Name);

            writer.WriteElementString("searchDepth",
                XmlConvert.ToString(this.searchDepth));

            writer.WriteEndElement();
        }

        protected int MinIndex(double[] values)
        {
            if (values.Length < 1)
            {
                // Returns -2000 for an empty array, which is not a valid index and must be checked
                // by the caller.
                return -2000;
            }

            double min = values[0];
            int minIndex = 0;

            for (int i = 1; i < values.Length; i++)
            {
                // The test keeps the smaller value, so the index returned is of the minimum, and
                // the earliest one wins a tie.
                if (values[i] < min)
                {
                    min = values[i];
                    minIndex = i;
                }
            }

            return minIndex;
        }

    }
}
