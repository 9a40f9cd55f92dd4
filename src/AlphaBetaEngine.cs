namespace ChessApplication
{
    using System;
    using System.Collections;
    using System.Xml;

    /// <summary>
    /// This engine is specialized for using the alpha beta search tree with pruning
    /// </summary>
    public class AlphaBetaEngine : ChessEngine
    {
        /// <summary>
        /// Constructor which sets the current board, and then sets the depth to 4
        /// </summary>
        public AlphaBetaEngine(ChessBoard board, Stack boardHistoryStack)
            : base(board, boardHistoryStack, 4)
        {
            base.DecideBestMoveCaller = new 
                DecideBestMoveDelegate(this.DecideBestMove);
        }

        /// <summary>
        /// Constructor which sets the complete settings for this engine
        /// </summary>
        public AlphaBetaEngine(ChessBoard board, Stack boardHistoryStack,
            int searchDepth)
            : base(board, boardHistoryStack, searchDepth)
        {
            base.DecideBestMoveCaller = new 
                DecideBestMoveDelegate(this.DecideBestMove);
        }

        /// <summary>
        /// Constructor from reading the XML with the XML reader.
        /// </summary>
        public AlphaBetaEngine(XmlReader reader,
            ChessBoard board, Stack boardHistoryStack)
            : base(reader, board, boardHistoryStack)
        {
            base.DecideBestMoveCaller = new 
                DecideBestMoveDelegate(this.DecideBestMove);
        }

        /// <summary>
        /// In theory it's the approximate number of nodes there is 
        /// that will be generated when doing a search,
        /// but seeing the results show that the amount of nodes/node 
        /// differ depending on how many pieces are left on the board
        /// </summary>
        public override int ApproxNrNodes()
        {
            // Uses an exponent of 3/4 of the depth to reflect pruning. At depth 4 this is 35^3 =
            // 42875.
            return (int)Math.Pow(35, 3.0*searchDepth/4.0);
        }
                
        /// <summary>
        /// Decides the best move for the current board
        /// </summary>
        public override ChessMove DecideBestMove()
        {
            // The -2000..2000 window must enclose every board value and mate score.
            double beta = 2000;
            ChessMove[] moves;
            ChessBoard[] successors;
            double alpha = -2000;
            double fValue;
            ChessMove bestChessMove = null;
            this.nrGeneratedMoves = 0;

            this.forBoard.GenerateSucessor(out moves, out successors);
            // Sorts the moves together with their successors, keeping them paired by index.
            // ShuffleInClasses relies on this sort to group moves of equal Priority side by side.
            Array.Sort(moves, successors);
            // Throws when there are no moves, because moves[0] is read. It must be called only on
            // a position that has a legal move.
            ShuffleInClasses(moves, successors);

            this.nrGeneratedMoves += moves.Length;

            // The root board is pushed so repetition checks deeper in the tree see it, and it is
            // popped again before the draw claim below.
            this.boardHistoryStack.Push(this.forBoard);

            for (int i = 0; i < successors.Length; i++)
            {
                fValue = this.MinValue(successors[i], alpha, beta, 1);

                // A strict comparison keeps the first move reaching a score. After shuffling this
                // varies the choice between equal moves. If every score is -2000 or lower, the
                // best move stays null.
                if (fValue > alpha)
                {
                    alpha = fValue;
                    bestChessMove = moves[i];
                }
            }

            this.nrGeneratedMoves = 0;
            this.boardHistoryStack.Pop();

            // A draw is claimed only when the best line still scores below zero, that is, when the
            // engine expects to lose.
            if (alpha < 0)
            {
                if (this.forBoard.Draw50MovesRule())
                {
                    return ChessMove.ClaimDrawRule50Move();
                }

                if (this.forBoard.DrawMoveRepetition(this.boardHistoryStack))
                {
                    return ChessMove.ClaimDrawRuleRepetition();
                }
            }

            return bestChessMove;
        }

        /// <summary>
        /// Method for calculating the max value for the maximizer
        /// </summary>
        private double MaxValue(ChessBoard board, double alpha, double beta, int level)
        {
            // Leaves are always scored from the viewpoint of the side to move at the root, which
            // is what makes the max/min alternation valid.
            if (level == searchDepth)
            {
                // We are at the end of the search
                return board.GenerateBoardValue(
                    this.forBoard.ColorToMove);
            }
            
            ChessMove[] moves;
            ChessBoard[] successors;
            board.GenerateSucessor(out moves,
                out successors);

            double retValue;
            if (this.TerminalCondition(moves, board, level, out retValue))
            {
                return retValue;
            }

            // When a draw could be claimed here, the maximizer never needs to accept less than 0.
            if (this.VoluntaryDrawCondition(board))
            {
                alpha = Math.Max(0, alpha);
            }

            Array.Sort(moves, successors);

            this.nrGeneratedMoves += moves.Length;
            this.boardHistoryStack.Push(board);

            for (int i = 0; i < successors.Length; i++)
            {
                alpha = Math.Max(
                    alpha,
                    this.MinValue(successors[i], alpha, beta, level + 1));

                if (alpha >= beta)
                {
                    // A beta cutoff. The push made above must be undone on every return path,
                    // otherwise the history seen by repetition checks goes wrong.
                    this.boardHistoryStack.Pop();
                    return alpha;
                }
            }

            this.boardHistoryStack.Pop();
            return alpha;        
        }

        /// <summary>
        /// Method for calculating the min value for the minimizer
        /// </summary>
        private double MinValue(ChessBoard board, double alpha, double beta, int level)
        {
            if (level == searchDepth)
            {
                // We are at the end of the search
                return board.GenerateBoardValue(
                    this.forBoard.ColorToMove);
            }

            ChessMove[] moves;
            ChessBoard[] successors;

            board.GenerateSucessor(out moves,
                out successors);

            double retValue;
            if (this.TerminalCondition(moves, board, level, out retValue))
            {
                return retValue;
            }

            if (this.VoluntaryDrawCondition(board))
            {
                // The opponent can claim a draw, so the minimizer never has to accept more than 0.
                beta = Math.Min(0, beta);
            }            

            Array.Sort(moves, successors);
            this.nrGeneratedMoves += moves.Length;
            this.boardHistoryStack.Push(board);

            for (int i = 0; i < successors.Length; i++)
            {
                beta = Math.Min(beta,
                    this.MaxValue(successors[i], alpha, beta, level + 1));

                if (beta <= alpha)
                {
                    // An alpha cutoff, which pops the board first for the same reason as in
                    // MaxValue.
                    this.boardHistoryStack.Pop();
                    return beta;
                }
            }               
            this.boardHistoryStack.Pop();
            return beta;
        }

        private void Shuffle(ChessMove[] moves, ChessBoard[] boards)
        {
            ChessMove[] tmpMoves = (ChessMove[])
                moves.Clone();

            ChessBoard[] tmpBoards = (ChessBoard[])
                boards.Clone();

            // A new Random is seeded from the clock on each call. Calls made in quick succession
            // can produce the same order.
            Random rand = new Random();

            // A Fisher-Yates shuffle from the clones, moving each move and its board together so
            // their pairing is kept.
            for (int i = moves.Length; i > 0; i--)
            {
                int rnd = rand.Next(i);
                moves[i - 1] = tmpMoves[rnd];
                tmpMoves[rnd] = tmpMoves[i-1];

                boards[i - 1] = tmpBoards[rnd];
                tmpBoards[rnd] = tmpBoards[i-1];
            }
        }

        /// <summary>
        /// Shuffles the different moves in their different classes,
        /// to make the algorithm a bit different in the choice of moves
        /// </summary>
        /// <param name="moves"></param>
        /// <param name="boards"></param>
        private void ShuffleInClasses(ChessMove[] moves, ChessBoard[] boards)
        {
            // Assumes the moves are sorted by descending Priority. For example, priorities 5 down
            // to 2 give 4 slots, and a slot stays null when no move has that value.
            int nrClasses = 1 + moves[0].Priority - 
                moves[moves.Length - 1].Priority;

            int nrSavedMoved = 0;

            ChessMove[][] shuffled = new ChessMove[nrClasses][];
            ChessBoard[][] shuffledBoards = 
                new ChessBoard[nrClasses][];

            int currentPriority = moves[0].Priority;

            int i = 0;
            int j;

            do
            {
                j = i;
                
                while (j < moves.Length && 
                    moves[j].Priority == currentPriority)
                {
                    j++;
                }

                ChessMove[] tmpMoves = new ChessMove[j - i];
                ChessBoard[] tmpBoards = new ChessBoard[j - i];
                Array.Copy(moves, i, tmpMoves, 0, j - i);
                Array.Copy(boards, i, tmpBoards, 0, j - i);

                shuffled[nrSavedMoved] = tmpMoves;
                shuffledBoards[nrSavedMoved] = tmpBoards;

                nrSavedMoved++;

                i = j;

                if (i < moves.Length)
                {
                    currentPriority = moves[i].Priority;
                }
            }
            while (j < moves.Length);            

            nrSavedMoved = 0;

            // Writes each group back in sorted order, so higher-priority groups stay first and
            // only their internal order changes.
            for (int k = 0; k < shuffled.Length; k++)
            {
                if (shuffled[k] != null)
                {
                    this.Shuffle(shuffled[k], shuffledBoards[k]);

                    shuffled[k].CopyTo(moves, nrSavedMoved);
                    shuffledBoards[k].CopyTo(boards, nrSavedMoved);

                    nrSavedMoved += shuffled[k].Length;
                }
            }
        }
    }
}
