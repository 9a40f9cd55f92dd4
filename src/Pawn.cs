/*
 * Generates pawn moves and applies them to the board: single and double steps, diagonal captures,
 * en passant and promotion. White moves toward row 8 and Black toward row 1. En passant relies on
 * the neighbouring pawn's last-move number equalling the board's move counter, and
 * MoveToNotChecked sets that number only on a double step. A pawn reaching the last row is
 * replaced on the board by a new Queen. Every move also sets the board's pawn-move flag, and the
 * capture flag when the target was occupied.
 */
namespace ChessApplication
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml;

    internal class Pawn : ChessPiece
    {
        public Pawn(ChessPieceColor color, ChessBoard board, ChessPosition position, double relativeValue, double movementBonus)
            : base(color, board, position, relativeValue, movementBonus)
        {
        }

        public Pawn(XmlReader reader, ChessBoard board)
            : base(reader, board)
        {
        }

        /// <summary>
        /// Works in a fixed order: remove a pawn taken en passant, build the promoted queen if
        /// needed, set the flags, clear the old square, fill the new one, then update the last-move
        /// number and position.
        /// </summary>
        public override void MoveToNotChecked(ChessPosition newPosition)
        {
            ChessPosition epCapture;
            if (color == ChessPieceColor.Black)
            {
                // A black pawn on row 4 moving diagonally to row 3 onto an empty square can only
                // be en passant. The taken pawn stands on the mover's row in the destination's
                // column. Example: black pawn at column 4 row 4 moving to column 5 row 3 removes
                // the white pawn at column 5 row 4.
                if (position.Row == 4 && newPosition.Row == 3 && (position.Column + 1 == newPosition.Column || position.Column - 1 == newPosition.Column))
                {
                    epCapture = new ChessPosition(newPosition.Column, position.Row);
                    if (!board.IsSqareOccupied(newPosition) && board.IsSqareOccupied(epCapture) && board.GetPiece(epCapture) is Pawn && HasOppositeColor(epCapture))
                    {
                        board.SetPiece(epCapture, null);
                    }
                }
            }
            else
            {
                // Mirror for White: a diagonal move from row 5 to row 6 onto an empty square.
                if (position.Row == 5 && newPosition.Row == 6 && (position.Column + 1 == newPosition.Column || position.Column - 1 == newPosition.Column))
                {
                    epCapture = new ChessPosition(newPosition.Column, position.Row);
                    if (!board.IsSqareOccupied(newPosition) && board.IsSqareOccupied(epCapture) && board.GetPiece(epCapture) is Pawn && HasOppositeColor(epCapture))
                    {
                        board.SetPiece(epCapture, null);
                    }
                }
            }

            // promotion on the last row
            ChessPiece curPiece = this;
            // Promotion always yields a queen, valued with the board's queen settings; the pawn
            // object itself is not placed on the board.
            if (IsColorWhite())
            {
                if (newPosition.Row == 8)
                    curPiece = new Queen(color, board, newPosition, board.GetQueenRelativeValue(), board.GetQueenMovementBonus());
            }
            else
            {
                if (newPosition.Row == 1)
                    curPiece = new Queen(color, board, newPosition, board.GetQueenRelativeValue(), board.GetQueenMovementBonus());
            }

            // Must run before SetPiece overwrites the target. An en passant destination is empty,
            // so only the pawn-move flag is set for such a move.
            if (board.IsSqareOccupied(newPosition))
                board.SetCaptureMoveCurrent();
            board.SetPawnMoveCurrent();

            board.SetPiece(position, null);
            board.SetPiece(newPosition, curPiece);

            // Only the en passant check reads a pawn's last move, and only a double step allows
            // it, so a single step leaves the number of the last double step.
            if (Math.Abs(newPosition.Row - position.Row) == 2)
                lastMove = board.NumberOfMovePlayed;
            // Position changes last because the double-step test just above compares against the
            // old row.
            position = newPosition;
        }

        /// <summary>
        /// Counts forward destinations only: two on the starting row (single and double step),
        /// otherwise one.
        /// </summary>
        public override int GetAbsoluteMovability()
        {
            if (IsColorWhite())
            {
                if (position.Row == 2)
                    return 2;
                return 1;
            }
            else
            {
                if (position.Row == 7)
                    return 2;
                return 1;
            }
        }

        /// <summary>
        /// Candidates in order: single step, two diagonal captures, double step, then two en
        /// passant captures. A null queue raises ArgumentException.
        /// </summary>
        public override void AddLegalMoves(Queue q)
        {
            if (q == null)
            {
                throw new System.ArgumentException("The queue is not created", "q");
            }

            ChessPosition newPosition;
            ChessPosition temp;
            if (IsColorWhite())
            {
                // The single step needs only an empty square; a pawn never captures straight
                // ahead.
                newPosition = position.WithAddition(0, 1);
                if (ChessBoard.IsInsideBoard(newPosition) && !board.IsSqareOccupied(newPosition))
                    q.Enqueue(new ChessMove(position, newPosition, ChessMoveType.ForwardPlus));

                newPosition = position.WithAddition(1, 1);
                if (ChessBoard.IsInsideBoard(newPosition) && board.IsSqareOccupied(newPosition) && HasOppositeColor(newPosition))
                    q.Enqueue(new ChessMove(position, newPosition, ChessMoveType.Capture));

                newPosition = position.WithAddition(-1, 1);
                if (ChessBoard.IsInsideBoard(newPosition) && board.IsSqareOccupied(newPosition) && HasOppositeColor(newPosition))
                    q.Enqueue(new ChessMove(position, newPosition, ChessMoveType.Capture));

                // Allowed only from row 2 with both squares ahead empty; row 4 is always on the
                // board, so no bounds test is needed.
                newPosition = position.WithAddition(0, 2);
                if (position.Row == 2 && !board.IsSqareOccupied(position.WithAddition(0, 1)) && !board.IsSqareOccupied(newPosition))
                    q.Enqueue(new ChessMove(position, newPosition, ChessMoveType.ForwardPlus2));

                // en passant
                newPosition = position.WithAddition(1, 1);
                // From row 5, the diagonal square must be empty and the square beside must hold an
                // opposing pawn whose last-move number equals the board's NumberOfMovePlayed, the
                // value stored when that pawn made its double step.
                temp = position.WithAddition(1, 0);
                if (position.Row == 5 && ChessBoard.IsInsideBoard(newPosition) && !board.IsSqareOccupied(newPosition) &&
                    board.IsSqareOccupied(temp) && board.GetPiece(temp) is Pawn &&
                    board.GetPiece(temp).WhenLastMove == board.NumberOfMovePlayed &&
                    HasOppositeColor(temp))
                    q.Enqueue(new ChessMove(position, newPosition, ChessMoveType.Capture));

                newPosition = position.WithAddition(-1, 1);
                temp = position.WithAddition(-1, 0);
                if (position.Row == 5 && ChessBoard.IsInsideBoard(newPosition) && !board.IsSqareOccupied(newPosition) &&
                    board.IsSqareOccupied(temp) && board.GetPiece(temp) is Pawn &&
                    board.GetPiece(temp).WhenLastMove == board.NumberOfMovePlayed &&
                    HasOppositeColor(temp))
                    q.Enqueue(new ChessMove(position, newPosition, ChessMoveType.Capture));
            }
            else // IsColorBlack
            {
                // Black mirrors White with row offsets negated: double step from row 7, en passant
                // from row 4.
                newPosition = position.WithAddition(0, -1);
                if (ChessBoard.IsInsideBoard(newPosition) && !board.IsSqareOccupied(newPosition))
                    q.Enqueue(new ChessMove(position, newPosition, ChessMoveType.ForwardPlus));

                newPosition = position.WithAddition(1, -1);
                if (ChessBoard.IsInsideBoard(newPosition) && board.IsSqareOccupied(newPosition) && HasOppositeColor(newPosition))
                    q.Enqueue(new ChessMove(position, newPosition, ChessMoveType.Capture));

                newPosition = position.WithAddition(-1, -1);
                if (ChessBoard.IsInsideBoard(newPosition) && board.IsSqareOccupied(newPosition) && HasOppositeColor(newPosition))
                    q.Enqueue(new ChessMove(position, newPosition, ChessMoveType.Capture));

                newPosition = position.WithAddition(0, -2);
                if (position.Row == 7 && !board.IsSqareOccupied(position.WithAddition(0, -1)) && !board.IsSqareOccupied(newPosition))
                    q.Enqueue(new ChessMove(position, newPosition, ChessMoveType.ForwardPlus2));

                // en passant
                newPosition = position.WithAddition(1, -1);
                temp = position.WithAddition(1, 0);
                if (position.Row == 4 && ChessBoard.IsInsideBoard(newPosition) && !board.IsSqareOccupied(newPosition) &&
                    board.IsSqareOccupied(temp) && board.GetPiece(temp) is Pawn &&
                    board.GetPiece(temp).WhenLastMove == board.NumberOfMovePlayed &&
                    HasOppositeColor(temp))
                    q.Enqueue(new ChessMove(position, newPosition, ChessMoveType.Capture));

                newPosition = position.WithAddition(-1, -1);
                temp = position.WithAddition(-1, 0);
                if (position.Row == 4 && ChessBoard.IsInsideBoard(newPosition) && !board.IsSqareOccupied(newPosition) &&
                    board.IsSqareOccupied(temp) && board.GetPiece(temp) is Pawn &&
                    board.GetPiece(temp).WhenLastMove == board.NumberOfMovePlayed &&
                    HasOppositeColor(temp))
                    q.Enqueue(new ChessMove(position, newPosition, ChessMoveType.Capture));
            }
        }

        public override string ToString()
        {
            if (color == ChessPieceColor.White)
                return "Pawn<White,," + position + ">";
            return "Pawn<Black,," + position + ">";
        }
    }// class Pawn
}
