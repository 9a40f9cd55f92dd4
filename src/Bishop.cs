/*
 * Builds a bishop's moves by walking outward along each of the four diagonals from its position,
 * one square at a time, and enqueueing a ChessMove for each square it reaches. A walk stops at the
 * board edge, before a square held by its own color, or just after capturing an opposing piece.
 * Empty squares get a Forward or Backward move type according to whether the row rises or falls
 * for the piece's color, and captures get Capture. The class can be built from explicit values or
 * from XML, reports a fixed absolute mobility, and formats a readable text form.
 */
namespace ChessApplication
{
    using System;
    using System.Collections;
    using System.Xml;

	/// <summary>
	/// Bishop.
	/// Suggested value: 3 [3.35]
	/// </summary>
	public class Bishop : ChessPiece
    {
        /// <summary>
        /// A constructor with all details precently according to specific
		/// values.
        /// </summary>
        /// <param name="color">Color</param>
        public Bishop(ChessPieceColor color, ChessBoard board,
            ChessPosition position, double relativeValue, double movementBonus)
			: base(color, board, position, relativeValue, movementBonus)
        {
        }

        /// <summary>
        /// A constructor that reads the informations from an XmlReader
        /// </summary>
        /// <param name="reader">Reader</param>
        public Bishop(XmlReader reader, ChessBoard board)
            : base(reader, board)
        {
            
        }

        /// <summary>
        /// Generates the absolute mobility value of the chess piece.
        /// </summary>
        /// <returns>Absolute mobility</returns>
        public override int GetAbsoluteMovability()
        {
            // Constant whatever the position or board contents, unlike GetActualMovability, which
            // counts the moves generated right now.
            return 13;
        }

        /// <summary>
        /// Adds all the possible legal moves to the queue.
        /// </summary>
        public override void AddLegalMoves(Queue q)
        {
            // The check runs before any diagonal is walked, so a null queue never receives a
            // partial set of moves.
            if (q == null)
            {
                throw new ArgumentException("The queue is not created", "q");
                
            }

            // Column and row both increase. The step f starts at 1, so the bishop's own square is
            // never enqueued, and IsInsideBoard on the next square ends the walk at the edge.
            for (int f = 1; ChessBoard.IsInsideBoard(position.Column + f, position.Row + f); f++)
			{
                ChessMoveType cmt;                

                // A rising row counts as Forward for White and Backward for Black; the two
                // falling-row diagonals below swap these labels.
                if (this.color == ChessPieceColor.White)
                {
                    cmt = ChessMoveType.Forward;
                }
                else
                {
                    cmt = ChessMoveType.Backward;
                }

                ChessPosition newPos = position.WithAddition(f, f);
			
				// The occupancy test has to come first because HasOppositeColor throws on an empty
				// square. An own piece ends the walk with no move, and an opposing piece yields
				// one Capture move before the break.
				if (board.IsSqareOccupied(newPos))
				{
					if (!this.HasOppositeColor(newPos))
					{
						break;
					}
					else
					{
						q.Enqueue(new ChessMove(position, 
							newPos, ChessMoveType.Capture));
					break;
					}              
				}
				else
				{
					q.Enqueue(new ChessMove(position, 
						newPos, cmt));
				}
			}

			// Column decreases while row increases, so the labels match the first diagonal.
			for (int f = 1; ChessBoard.IsInsideBoard(position.Column - f, position.Row + f); f++)
			{
                ChessMoveType cmt;

                if (this.color == ChessPieceColor.White)
                {
                    cmt = ChessMoveType.Forward;
                }
                else
                {
                    cmt = ChessMoveType.Backward;
                }

                ChessPosition newPos = position.WithAddition(-f, f);

                if (board.IsSqareOccupied(newPos))
				{
					if (!this.HasOppositeColor(newPos))
					{
						break;
					}
					else
					{
						q.Enqueue(new ChessMove(position, 
							newPos, ChessMoveType.Capture));
					break;
					}                    
				}
				else
				{
					q.Enqueue(new ChessMove(position, 
						newPos, cmt));
				}
			}

			// Column and row both decrease; the row falls, so White gets Backward here.
			for (int f = 1; ChessBoard.IsInsideBoard(position.Column - f, position.Row - f); f++)
			{
                ChessMoveType cmt;

                if (this.color == ChessPieceColor.White)
                {
                    cmt = ChessMoveType.Backward;
                }
                else
                {
                    cmt = ChessMoveType.Forward;
                }

                ChessPosition newPos = position.WithAddition(-f, -f);

                if (board.IsSqareOccupied(newPos))
				{
					if (!this.HasOppositeColor(newPos))
					{
						break;
					}
					else
					{
						q.Enqueue(new ChessMove(position, 
							newPos, ChessMoveType.Capture));
					break;
					}                   
				}
				else
				{
					q.Enqueue(new ChessMove(position, 
						newPos, cmt));
				}
			}

			// Column increases while row decreases, which is also a falling row.
			for (int f = 1; ChessBoard.IsInsideBoard(position.Column + f, position.Row - f); f++)
			{
                ChessMoveType cmt;

                if (this.color == ChessPieceColor.White)
                {
                    cmt = ChessMoveType.Backward;
                }
                else
                {
                    cmt = ChessMoveType.Forward;
                }

                ChessPosition newPos = position.WithAddition(f, -f);

                if (board.IsSqareOccupied(newPos))
				{
					if (!this.HasOppositeColor(newPos))
					{
						break;
					}
					else
					{
						q.Enqueue(new ChessMove(position, 
							newPos, ChessMoveType.Capture));
						break;
					}                   
				}
				else
				{
					q.Enqueue(new ChessMove(position, 
						newPos, cmt));
				}
			}
        }

        /// <summary>
        /// The result embeds the position's own string form after the color and the double comma.
        /// </summary>
        public override string ToString()
        {
            if (color == ChessPieceColor.White)
			{
				return "Bishop<White,,"+this.position+">";				
			}

			return "Bishop<Black,,"+this.position+">";
        }
    }
}
