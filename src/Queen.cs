/*
 * Generates queen moves by sliding along eight rays, four diagonal and four straight, from the
 * current square. Each ray advances one square at a time until the board edge; it stops before an
 * own piece and stops on an opposing piece after adding a capture. Moves that raise the row are
 * tagged Forward for White and Backward for Black, moves that lower it the reverse, and sideways
 * moves are built without a type. No check filtering happens here; the queen only lists reachable
 * squares.
 */
namespace ChessApplication
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml;

    public class Queen : ChessPiece
    {
        public Queen(ChessPieceColor color, ChessBoard board, ChessPosition position, double relativeValue, double movementBonus)
            : base(color, board, position, relativeValue, movementBonus)
        {
        }

        public Queen(XmlReader reader, ChessBoard board)
            : base(reader, board)
        {
        }

        /// <summary>
        /// Twenty-seven is the most squares a queen can reach, from a central square on an empty
        /// board: 13 diagonal plus 14 straight.
        /// </summary>
        public override int GetAbsoluteMovability()
        {
            return 27;
        }

        /// <summary>
        /// Rays are scanned in order: up-right, up-left, down-left, down-right, then right, up,
        /// left, down, with up meaning a higher row. i is the distance along the current ray and is
        /// reset to 1 before each ray.
        /// </summary>
        public override void AddLegalMoves(Queue q)
        {
            if (q == null)
            {
                throw new ArgumentException("The queue is not created", "q");
            }

            ChessPosition iPos;
            int i = 1;

            ChessMoveType t;
            // The bounds test on raw column and row comes first, so WithAddition is only called
            // for squares on the board.
            while (ChessBoard.IsInsideBoard(position.Column + i, position.Row + i))
            {
                // The type depends only on colour, so it is the same for every step of a ray.
                if (color == ChessPieceColor.White)
                {
                    t = ChessMoveType.Forward;
                }
                else
                {
                    t = ChessMoveType.Backward;
                }

                iPos = position.WithAddition(i, i);
                // An occupied square ends the ray either way: an opposing piece adds one capture
                // first, an own piece adds nothing.
                if (board.IsSqareOccupied(iPos))
                {
                    if (HasOppositeColor(iPos))
                    {
                        // Example: a white queen at column 4 row 4 with an opposing piece at
                        // column 6 row 6 gets (5,5) as Forward and (6,6) as Capture, then this ray
                        // stops.
                        q.Enqueue(new ChessMove(position, iPos, ChessMoveType.Capture));
                        break;
                    }
                    break;
                }
                // Empty square: add a quiet move and go one square further.
                q.Enqueue(new ChessMove(position, iPos, t));
                i++;
            }

            i = 1;
            while (ChessBoard.IsInsideBoard(position.Column - i, position.Row + i))
            {
                if (color == ChessPieceColor.White)
                {
                    t = ChessMoveType.Forward;
                }
                else
                {
                    t = ChessMoveType.Backward;
                }
                iPos = position.WithAddition(-i, i);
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
            // Lowering the row is Backward for White and Forward for Black.
            while (ChessBoard.IsInsideBoard(position.Column - i, position.Row - i))
            {
                if (color == ChessPieceColor.White)
                {
                    t = ChessMoveType.Backward;
                }
                else
                {
                    t = ChessMoveType.Forward;
                }
                iPos = position.WithAddition(-i, -i);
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
            while (ChessBoard.IsInsideBoard(position.Column + i, position.Row - i))
            {
                if (color == ChessPieceColor.White)
                {
                    t = ChessMoveType.Backward;
                }
                else
                {
                    t = ChessMoveType.Forward;
                }
                iPos = position.WithAddition(i, -i);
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
            // Horizontal rays keep the row, so these moves are built without a direction type.
            while (ChessBoard.IsInsideBoard(position.Column + i, position.Row))
            {
                iPos = position.WithAddition(i, 0);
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
            while (ChessBoard.IsInsideBoard(position.Column, position.Row + i))
            {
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
                return "Queen<White,," + position + ">";
            return "Queen<Black,," + position + ">";
        }
    }// class Queen
}
