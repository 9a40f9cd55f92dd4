/*
 * Generates king moves, including castling, and applies a king move to the board, moving the rook
 * as well when the king steps two columns. AddLegalMoves combines the eight neighbouring steps
 * with the castling candidates, while AddLegalMovesNoCastling lists only the steps so attack tests
 * can enumerate king moves without entering the castling code. Castling itself asks the board
 * whether squares are attacked. This class does not test whether a listed move leaves the king
 * attacked; it only lists reachable squares. MoveToNotChecked updates the board, the king's
 * position and its last-move number.
 */
namespace ChessApplication
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml;

    public class King : ChessPiece
    {
        public King(ChessPieceColor color, ChessBoard board, ChessPosition position, double relativeValue, double movementBonus)
            : base(color, board, position, relativeValue, movementBonus)
        {
        }

        public King(XmlReader reader, ChessBoard board)
            : base(reader, board)
        {
        }

        /// <summary>
        /// Fixed at eight, the number of neighbouring squares; castling destinations are not
        /// counted.
        /// </summary>
        public override int GetAbsoluteMovability()
        {
            return 8;
        }

        /// <summary>
        /// Adds a one-step move if the target is on the board and is either empty or held by an
        /// opposing piece; an own piece blocks it. The move is built without a move type argument.
        /// </summary>
        private void KingMove(ChessPosition newPosition, Queue q)
        {
            if (!ChessBoard.IsInsideBoard(newPosition))
            {
                return;
            }
            if (!board.IsSqareOccupied(newPosition))
            {
                q.Enqueue(new ChessMove(position, newPosition));
                return;
            }
            if (HasOppositeColor(newPosition))
            {
                q.Enqueue(new ChessMove(position, newPosition));
            }
        }

        /// <summary>
        /// Adds castling destinations two columns from the king toward each rook. Each side needs
        /// the king and the piece on that corner of the king's home row unmoved, the squares
        /// between them empty, and the king's square plus the squares it passes and lands on not
        /// attacked by the other colour.
        /// </summary>
        private void Castling(Queue q)
        {
            // short castling
            ChessPosition Sq;
            if (color == ChessPieceColor.Black)
                Sq = new ChessPosition(ChessPosition.Column_H, 8);
            else
                Sq = new ChessPosition(ChessPosition.Column_H, 1);
            ChessPiece rook_H = board.GetPiece(Sq);
            if (!HasMoved && rook_H != null && !rook_H.HasMoved)
            {
                ChessPosition NewPositionF = position.WithAddition(1, 0);
                ChessPosition NewPositionG = position.WithAddition(2, 0);
                if (!board.IsSqareOccupied(NewPositionF)
                    && !board.IsSqareOccupied(NewPositionG)
                    && !board.IsPositionCheckedBy(position, GetOppositeColor())
                    && !board.IsPositionCheckedBy(NewPositionF, GetOppositeColor())
                    && !board.IsPositionCheckedBy(NewPositionG, GetOppositeColor()))
                    q.Enqueue(new ChessMove(position, NewPositionG));
            }

            // long castling
            if (color == ChessPieceColor.Black)
                Sq = new ChessPosition(ChessPosition.Column_A, 8);
            else
                Sq = new ChessPosition(ChessPosition.Column_A, 1);
            ChessPiece rook_A = board.GetPiece(Sq);
            if (!HasMoved && rook_A != null && !rook_A.HasMoved)
            {
                // Long castling also needs the third square empty because the rook crosses it, but
                // that square may be attacked since the king never crosses it.
                ChessPosition NewPositionD = position.WithAddition(-1, 0);
                ChessPosition NewPositionC = position.WithAddition(-2, 0);
                ChessPosition NewPositionB = position.WithAddition(-3, 0);
                if (!board.IsSqareOccupied(NewPositionD)
                    && !board.IsSqareOccupied(NewPositionC)
                    && !board.IsSqareOccupied(NewPositionB)
                    && !board.IsPositionCheckedBy(position, GetOppositeColor())
                    && !board.IsPositionCheckedBy(NewPositionD, GetOppositeColor())
                    && !board.IsPositionCheckedBy(NewPositionC, GetOppositeColor()))
                    q.Enqueue(new ChessMove(position, NewPositionC));
            }
        }

        /// <summary>
        /// True when any opposing piece attacks the king's current square.
        /// </summary>
        public bool IsChecked()
        {
            return board.IsPositionCheckedBy(position, GetOppositeColor());
        }

        /// <summary>This member function does not add castling as an option.
        /// Purpose of this fuction is to check if the new position is checked
        /// or not, by calling this method we invoke IsPositionCheckedBy, where the
        /// King moves would be invoked again resulting in an infinite loop!</summary>
        public void AddLegalMovesNoCastling(Queue q)
        {
            KingMove(position.WithAddition(1, 0), q);
            KingMove(position.WithAddition(1, 1), q);
            KingMove(position.WithAddition(0, 1), q);
            KingMove(position.WithAddition(-1, 1), q);
            KingMove(position.WithAddition(-1, 0), q);
            KingMove(position.WithAddition(-1, -1), q);
            KingMove(position.WithAddition(0, -1), q);
            KingMove(position.WithAddition(1, -1), q);
        }

        /// <summary>
        /// Full move list: neighbour steps first, then castling candidates, all added to the
        /// caller's queue.
        /// </summary>
        public override void AddLegalMoves(Queue q)
        {
            AddLegalMovesNoCastling(q);
            Castling(q);
        }

        /// <summary>
        /// A destination exactly two columns away is treated as castling, and the rook three
        /// columns right or four columns left is moved first to the square beside the king's inner
        /// side. Example: king on column E row 1 moving to G moves the rook from H to F. Then the
        /// capture flag, the board squares, the position and the last-move number are updated.
        /// </summary>
        public override void MoveToNotChecked(ChessPosition newPosition)
        {
            // za rokadu -- ovo je rokada
            ChessPosition rokada_mala = position.WithAddition(2, 0);
            ChessPosition rokada_velika = position.WithAddition(-2, 0);

            ChessPosition select = null;
            ChessPosition newPos = null;
            ChessPosition temp = null;
            ChessPiece ch;

            if (newPosition == rokada_mala)
            {
                select = position.WithAddition(3, 0);
                newPos = position.WithAddition(1, 0);
                temp = position.WithAddition(2, 0);
                ch = board.GetPiece(select);
                ch.MoveToNotChecked(newPos);
            }
            else if (newPosition == rokada_velika)
            {
                select = position.WithAddition(-4, 0);
                newPos = position.WithAddition(-1, 0);
                temp = position.WithAddition(-2, 0);
                ch = board.GetPiece(select);
                ch.MoveToNotChecked(newPos);
            }

            // Checked before the king is placed, while the target still holds the captured piece.
            if (board.IsSqareOccupied(newPosition))
                board.SetCaptureMoveCurrent();
            board.SetPiece(newPosition, this);
            board.SetPiece(position, null);

            position = newPosition;
            lastMove = board.NumberOfMovePlayed;
        }

        /// <summary>
        /// Text form giving colour and position, with an empty slot between the two commas.
        /// </summary>
        public override string ToString()
        {
            if (color == ChessPieceColor.White)
                return "King<White,," + position + ">";
            return "King<Black,," + position + ">";
        }
    }// class King
}
