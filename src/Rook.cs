/*
 * Generates rook moves along four straight rays: right, up, left and down, with up meaning a
 * higher row. Each ray steps outward until the board edge, an own piece, which ends it with no
 * move, or an opposing piece, which adds a capture and ends it. Vertical moves are tagged Forward
 * or Backward by colour and row direction, and horizontal ones are built without a type. Castling
 * is not listed here; the king moves the rook when castling.
 */
namespace ChessApplication
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml;

    public class Rook : ChessPiece
    {
        public Rook(ChessPieceColor color, ChessBoard board, ChessPosition position, double relativeValue, double movementBonus)
            : base(color, board, position, relativeValue, movementBonus)
        {
        }

        public Rook(XmlReader reader, ChessBoard board)
            : base(reader, board)
        {
        }

        /// <summary>
        /// Fourteen: on an empty board a rook reaches seven squares along its row and seven along
        /// its column from any square.
        /// </summary>
        public override int GetAbsoluteMovability()
        {
            return 14;
        }

        /// <summary>
        /// A null queue raises ArgumentException. i is the distance along the current ray and
        /// restarts at 1 for each ray.
        /// </summary>
        public override void AddLegalMoves(Queue q)
        {
            if (q == null)
            {
                throw new System.ArgumentException("The queue is not created", "q");
            }

            ChessPosition iPos;
            int i = 1;
            // The bounds test uses raw coordinates, so no position off the board is built.
            while (ChessBoard.IsInsideBoard(position.Column + i, position.Row))
            {
                iPos = position.WithAddition(i, 0);
                // An occupied square ends the ray; only an opposing piece adds a capture. Example:
                // a white rook at column 1 row 1 with its own pawn at column 2 row 1 gets no moves
                // to the right.
                if (board.IsSqareOccupied(iPos))
                {
                    if (HasOppositeColor(iPos))
                    {
                        q.Enqueue(new ChessMove(position, iPos, ChessMoveType.Capture));
                        break;
                    }
                    break;
                }
                q.Enqueue(new ChessMove(position, iPos));
                i++;
            }

            i = 1;
            ChessMoveType t;
            while (ChessBoard.IsInsideBoard(position.Column, position.Row + i))
            {
                // A rising row is Forward for White and Backward for Black.
                if (color == ChessPieceColor.White)
                {
                    t = ChessMoveType.Forward;
                }
                else
                {
                    t = ChessMoveType.Backward;
                }
                iPos = position.WithAddition(0, i);
                if (board.IsSqareOccupied(iPos))
                {
                    if (HasOppositeColor(iPos))
                    {
                        q.Enqueue(new ChessMove(position, iPos, ChessMoveType.Capture));
                        break;
                    }
                    break;
                }
                q.Enqueue(new ChessMove(position, iPos, t));
                i++;
            }

            i = 1;
            while (ChessBoard.IsInsideBoard(position.Column - i, position.Row))
            {
                iPos = position.WithAddition(-i, 0);
                if (board.IsSqareOccupied(iPos))
                {
                    if (HasOppositeColor(iPos))
                    {
                        q.Enqueue(new ChessMove(position, iPos, ChessMoveType.Capture));
                        break;
                    }
                    break;
                }
                q.Enqueue(new ChessMove(position, iPos));
                i++;
            }

            i = 1;
            while (ChessBoard.IsInsideBoard(position.Column, position.Row - i))
            {
                // A falling row reverses that.
                if (color == ChessPieceColor.White)
                {
                    t = ChessMoveType.Backward;
                }
                else
                {
                    t = ChessMoveType.Forward;
                }
                iPos = position.WithAddition(0, -i);
                if (board.IsSqareOccupied(iPos))
                {
                    if (HasOppositeColor(iPos))
                    {
                        q.Enqueue(new ChessMove(position, iPos, ChessMoveType.Capture));
                        break;
                    }
                    break;
                }
                q.Enqueue(new ChessMove(position, iPos, t));
                i++;
            }
        }
        public override string ToString()
        {
            if (color == ChessPieceColor.White)
                return "Rook<White,," + position + ">";
            return "Rook<Black,," + position + ">";
        }
    }// class Rook
}
