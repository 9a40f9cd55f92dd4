/*
 * Chooses a move by plain minimax over every successor board down to searchDepth. DecideBestMove
 * scores each root successor with GenerateMoveValue, which takes the maximum on levels where the
 * root's side is to move and the minimum elsewhere, scoring leaves with GenerateBoardValue from
 * the root side's view. Each board being expanded stays on boardHistoryStack while its subtree is
 * searched, so repetition checks lower down see the path, and every push is paired with a pop.
 * nrGeneratedMoves counts moves during the search and is reset to zero afterwards.
 */
namespace ChessApplication
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>Engine performing a full minimax search.</summary>
    public class SimpleEngine : ChessEngine
    {
        public SimpleEngine(ChessBoard board, Stack boardHistoryStack)
            : base(board, boardHistoryStack)
        {
            this.DecideBestMoveCaller = this.DecideBestMove;
        }

        public SimpleEngine(ChessBoard board, Stack boardHistoryStack, int searchDepth)
            : base(board, boardHistoryStack, searchDepth)
        {
            this.DecideBestMoveCaller = this.DecideBestMove;
        }

        public SimpleEngine(XmlReader reader, ChessBoard board, Stack boardHistoryStack)
            : base(reader, board, boardHistoryStack)
        {
            this.DecideBestMoveCaller = this.DecideBestMove;
        }

        /// <summary>Decides the best move by evaluating every successor with a full
        /// minimax search down to searchDepth. No alpha-beta pruning is used.
        /// Claims a draw when losing and a draw rule applies.</summary>
        public override ChessMove DecideBestMove()
        {
            ChessMove[] moves;
            ChessBoard[] boards;
            double Value;
            // Starts at -2000, the same bound used in GenerateMoveValue, so the first successor
            // scoring above it becomes the best move.
            double BestValue = -2000;
            ChessMove BestMove = null;
            nrGeneratedMoves = 0;

            forBoard.GenerateSucessor(out moves, out boards);
            // Sorting moves together with their boards keeps each pair aligned; with the strict
            // comparison below, ties go to the earliest move in sort order.
            Array.Sort(moves, boards); nrGeneratedMoves += moves.Length;

            boardHistoryStack.Push(forBoard);
            for (int i = 0; i < boards.Length; i++)
            {
                Value = GenerateMoveValue(boards[i], 1);
                if (Value > BestValue)
                {
                    BestValue = Value;
                    BestMove = moves[i];
                }
            }
            nrGeneratedMoves = 0;
            boardHistoryStack.Pop();

            // A negative best score means the side to move expects to lose, so a draw claim is
            // tried first, the 50-move rule before repetition.
            if (BestValue < 0)
            {
                if (forBoard.Draw50MovesRule()) { return ChessMove.ClaimDrawRule50Move(); }
                if (forBoard.DrawMoveRepetition(boardHistoryStack)) { return ChessMove.ClaimDrawRuleRepetition(); }
            }

            return BestMove;
        }

        /// <summary>Recursively evaluates the board configuration with minimax,
        /// stopping at level <code>searchDepth</code> where the board value is used.</summary>
        private double GenerateMoveValue(ChessBoard board, int level)
        {
            ChessMove[] moves;
            ChessBoard[] boards;
            // Start values for the minimum and maximum, replaced by the first successor's score.
            double minX = 2000;
            double maxX = -2000;
            // At the depth limit the board is scored before any successors are generated. Example:
            // with searchDepth 3, boards at levels 1 and 2 are expanded and boards at level 3 are
            // scored.
            if (level == searchDepth) { return board.GenerateBoardValue(forBoard.ColorToMove); }

            board.GenerateSucessor(out moves, out boards);
            nrGeneratedMoves += moves.Length;
            double TerminalValue;
            // When TerminalCondition reports true, its value replaces the search of this board.
            if (TerminalCondition(moves, board, level, out TerminalValue)) { return TerminalValue; }

            // Levels where the root's side moves take the maximum, the others the minimum; either
            // result passes through FilterForVoluntaryDrawCondition.
            if (forBoard.ColorToMove == board.ColorToMove)
            {
                boardHistoryStack.Push(board);
                for (int i = 0; i < boards.Length; i++)
                {
                    maxX = Math.Max(maxX, GenerateMoveValue(boards[i], level + 1));
                }
                boardHistoryStack.Pop();

                return FilterForVoluntaryDrawCondition(board, maxX);
            }
            else
            {
                boardHistoryStack.Push(board);
                for (int i = 0; i < boards.Length; i++)
                {
                    minX = Math.Min(minX, GenerateMoveValue(boards[i], level + 1));
                }
                boardHistoryStack.Pop();

                return FilterForVoluntaryDrawCondition(board, minX);
            }
        }
    }// class SimpleEngine
}
