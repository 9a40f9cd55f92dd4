namespace ChessApplication
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>Engine that expands only the best few successors at each search level.</summary>
    public class SearchNBestEngine : ChessEngine
    {
        /// <summary>Tolerance under which two board values count as equal.</summary>
        private static double epsilon = 0.1;

        /// <summary>Number of successors expanded at each level.</summary>
        protected int nrNodeToExpand;


        /// <summary>Constructs the engine with search depth 4, expanding 6 nodes per level.</summary>
        public SearchNBestEngine(ChessBoard board, Stack boardHistoryStack)
            : base(board, boardHistoryStack, 4)
        {
            // The shared caller delegate must be bound to this class's own search.
            this.DecideBestMoveCaller = this.DecideBestMove;
            this.nrNodeToExpand = 6;
        }
        /// <summary>Constructs the engine with the given search depth and number of nodes expanded per level.</summary>
        public SearchNBestEngine(ChessBoard board, Stack boardHistoryStack, int searchDepth, int nrNodeToExpand)
            : base(board, boardHistoryStack, searchDepth)
        {
            this.DecideBestMoveCaller = this.DecideBestMove;
            this.nrNodeToExpand = nrNodeToExpand;
        }

        /// <summary>
        /// Reads child elements in any order and skips unknown ones until the closing element named
        /// after this class. nrNodeToExpand keeps 0 if its element is missing.
        /// </summary>
        public SearchNBestEngine(XmlReader reader, ChessBoard board, Stack boardHistoryStack)
            : base(board, boardHistoryStack)
        {
            this.forBoard = board;
            this.DecideBestMoveCaller = this.DecideBestMove;
            reader.ReadStartElement();

            while (true)
            {
                if (reader.IsStartElement("searchDepth"))
                {
                    this.searchDepth = XmlConvert.ToInt32(reader.ReadString());
                    reader.ReadEndElement();
                }
                else if (reader.IsStartElement("nrNodeToExpand"))
                {
                    this.nrNodeToExpand = XmlConvert.ToInt32(reader.ReadString());
                    reader.ReadEndElement();
                }
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == this.GetType().Name)
                {
                    reader.ReadEndElement();
                    return;
                }
                else if (reader.EOF)
                {
                    throw new XmlException("No end element for " + this.GetType().Name);
                }
                else
                {
                    reader.Skip();
                }
            }
        }

        public override int ApproxNrNodes()
        {
            // Estimate: nrNodeToExpand^(depth-1) times a branching factor of 35; with 6 and depth
            // 4 this gives 216 * 35 = 7560.
            return (int)Math.Pow(nrNodeToExpand, searchDepth - 1) * 35;
        }


        /// <summary>Finds the best move for the side to move, expanding only the
        /// best nrNodeToExpand successors at each level. Claims a draw when losing
        /// and a draw rule applies.</summary>
        public override ChessMove DecideBestMove()
        {
            this.nrGeneratedMoves = 0;
            ChessMove[] MChessMove;
            ChessBoard[] chessBoard;
            this.forBoard.GenerateSucessor(out MChessMove, out chessBoard);
            nrGeneratedMoves += MChessMove.Length;
            double[] Values = new double[chessBoard.Length];

            // The current board stays on the history stack during the search, so repetition checks
            // inside the search can see it.
            boardHistoryStack.Push(forBoard);
            for (int i = 0; i < chessBoard.Length; i++)
            {
                Values[i] = GenerateMoveValue(chessBoard[i], 1);
            }
            // Sorting ascending with the moves as keyed items puts the highest value, and its
            // move, in the last slot.
            System.Array.Sort(Values, MChessMove);
            nrGeneratedMoves = 0;
            boardHistoryStack.Pop();

            // A draw is claimed only when even the best line is losing; otherwise the best move is
            // played.
            if (Values[Values.Length - 1] < 0)
            {
                if (forBoard.Draw50MovesRule()) { return ChessMove.ClaimDrawRule50Move(); }
                if (forBoard.DrawMoveRepetition(boardHistoryStack)) { return ChessMove.ClaimDrawRuleRepetition(); }
            }

            return MChessMove[Values.Length - 1];
        }

        /// <summary>
        /// Keeps the first nrNodeToExpand boards of a list sorted best-first. If more boards than
        /// that tie with the best within epsilon, it picks at random from the front of the list
        /// instead.
        /// </summary>
        private void SelectBest(ChessBoard[] boards, double[] values, out ChessBoard[] selBoards, out double[] selValues)
        {
            if (boards.Length <= nrNodeToExpand)
            {
                selBoards = boards;
                selValues = values;
                return;
            }

            selBoards = new ChessBoard[nrNodeToExpand];
            selValues = new double[nrNodeToExpand];

            double bestValue = values[0];
            int nrEqual = 1;
            int i;
            // Counts how many leading values fall within epsilon of the best one.
            for (i = 1; i < boards.Length; i++)
            {
                if (Math.Abs(values[i] - bestValue) > epsilon)
                {
                    break;
                }
                nrEqual++;
            }
            if (nrEqual <= nrNodeToExpand)
            {
                Array.Copy(boards, selBoards, nrNodeToExpand);
                Array.Copy(values, selValues, nrNodeToExpand);
            }
            else
            {
                Random Rand = new Random();
                int j;
                int k;
                int poolSize;
                // A partial Fisher–Yates shuffle over all nrEqual tied items: each pick comes from
                // a pool one smaller than the last, whose last item fills the hole. It reorders
                // boards and values in place.
                for (j = nrNodeToExpand; j > 0; j--)
                {
                    poolSize = nrEqual - nrNodeToExpand + j;
                    k = Rand.Next(poolSize);
                    selBoards[j - 1] = boards[k];
                    boards[k] = boards[poolSize - 1];
                    selValues[j - 1] = values[k];
                    values[k] = values[poolSize - 1];
                }
            }
        }

        /// <summary>
        /// Scores boards one level down and keeps the best few. It recurses into them until
        /// searchDepth-1 and then returns the max or min, depending on whose turn it is.
        /// </summary>
        private double GenerateMoveValue(ChessBoard board, int level)
        {
            ChessMove[] moves;
            ChessBoard[] boards;
            board.GenerateSucessor(out moves, out boards);
            double[] values;
            double TerminalValue;

            if (TerminalCondition(moves, board, level, out TerminalValue)) { return TerminalValue; }

            values = GenerateBoardValues(boards, forBoard.ColorToMove);
            Array.Sort(values, boards);

            // Values are from the engine side's view, so on the engine's turn they are reversed to
            // put the highest first. On the opponent's turn the lowest stays first.
            if (forBoard.ColorToMove == board.ColorToMove)
            {
                Array.Reverse(values);
                Array.Reverse(boards);
            }

            ChessBoard[] selBoards;
            double[] selValues;
            SelectBest(boards, values, out selBoards, out selValues);
            this.nrGeneratedMoves += selBoards.Length;

            // At the last level the static values from GenerateBoardValues are used as they are,
            // with no further recursion.
            if (level < searchDepth - 1)
            {
                // This board stays on the history stack while its successors are searched, so
                // repetition checks below it see the path, as in the other engines.
                boardHistoryStack.Push(board);
                for (int i = 0; i < selBoards.Length; i++)
                {
                    selValues[i] = GenerateMoveValue(selBoards[i], level + 1);
                }
                boardHistoryStack.Pop();
            }

            Array.Sort(selValues);

            if (forBoard.ColorToMove == board.ColorToMove)
            {
                return (FilterForVoluntaryDrawCondition(board, selValues[selValues.Length - 1]));
            }
            else
            {
                return (FilterForVoluntaryDrawCondition(board, selValues[0]));
            }
        }

        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement(GetType().Name);
            writer.WriteElementString("searchDepth", XmlConvert.ToString(searchDepth));
            writer.WriteElementString("nrNodeToExpand", XmlConvert.ToString(nrNodeToExpand));
            writer.WriteEndElement();
        }

    }// class SearchNBestEngine
}
