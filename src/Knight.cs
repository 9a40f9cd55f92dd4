/*
 * Generates knight moves: the eight L-shaped jumps from the current square, each kept only if it
 * lands on the board on an empty or opposing square. Pieces in between never block a jump, so no
 * path is scanned. Each quiet move is tagged Forward or Backward by whether it raises or lowers
 * the row relative to the mover's colour, and a taking move is tagged Capture.
 */
namespace ChessApplication
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml;

    [Serializable]
    public class Knight : ChessPiece
    {
        public Knight(ChessPieceColor color, ChessBoard board, ChessPosition position, double relativeValue, double movementBonus)
            : base(color, board, position, relativeValue, movementBonus)
        {
        }

        public Knight(XmlReader reader, ChessBoard board)
            : base(reader, board)
        {
        }

        /// <summary>
        /// Eight, the most L-jumps possible, reached from a central square.
        /// </summary>
        public override int GetAbsoluteMovability()
        {
            return 8;
        }

        /// <summary>
        /// An empty target keeps the given direction type, an opposing piece turns it into Capture,
        /// and an own piece drops the move.
        /// </summary>
        private void KnightMove(ChessPosition newPosition, Queue q, ChessMoveType mtype)
        {
            if (!ChessBoard.IsInsideBoard(newPosition))
                return;

            if (!board.IsSqareOccupied(newPosition))
            {
                q.Enqueue(new ChessMove(position, newPosition, mtype));
            }
            else if (HasOppositeColor(newPosition))
            {
                q.Enqueue(new ChessMove(position, newPosition, ChessMoveType.Capture));
            }
        }

        /// <summary>
        /// A null queue raises ArgumentException. The first four jumps raise the row by 1 or 2,
        /// which counts as Forward for White and Backward for Black; the type is swapped before the
        /// four jumps that lower the row.
        /// </summary>
        public override void AddLegalMoves(Queue q)
        {
            if (q == null)
            {
                throw new ArgumentException("The queue is not created", "q");
            }

            ChessMoveType t;
            if (color == ChessPieceColor.White)
            {
                t = ChessMoveType.Forward;
            }
            else
            {
                t = ChessMoveType.Backward;
            }
            KnightMove(position.WithAddition(1, 2), q, t);
            KnightMove(position.WithAddition(2, 1), q, t);
            KnightMove(position.WithAddition(-2, 1), q, t);
            KnightMove(position.WithAddition(-1, 2), q, t);
            if (color == ChessPieceColor.White)
            {
                t = ChessMoveType.Backward;
            }
            else
            {
                t = ChessMoveType.Forward;
            }
            KnightMove(position.WithAddition(2, -1), q, t);
            KnightMove(position.WithAddition(1, -2), q, t);
            KnightMove(position.WithAddition(-1, -2), q, t);
            KnightMove(position.WithAddition(-2, -1), q, t);
        }

        public override string ToString()
        {
            if (color == ChessPieceColor.White)
                return "Knight<White,," + position + ">";
            return "Knight<Black,," + position + ">";
        }
    }// class Knight
}
