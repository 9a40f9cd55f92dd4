namespace ChessApplication
{
    using System;
    using System.Collections;
    using System.Xml;

    /// <summary>
    /// Base class for all the chess pieces.
    /// </summary>
    public abstract class ChessPiece : ICloneable
    {
        /// <summary>
        /// Returns the color of the black pieces.
        /// </summary>
        public static ChessPieceColor BlackColor
        {
            get { return ChessPieceColor.Black; }
        }

        /// <summary>
        /// Returns the color of the white pieces.
        /// </summary>
        public static ChessPieceColor WhiteColor
        {
            get { return ChessPieceColor.White; }
        }

        // Details

        protected ChessPieceColor color;

        protected ChessBoard board;

        protected ChessPosition position;

        protected double relativeValue;

        protected double movementBonus;

        protected int lastMove;

        /// <summary>
        /// Constructor: initializes the chess piece.
        /// </summary>
        /// <param name="color">Color of the chess piece.</param>
        /// <param name="board">ChessBoard</param>
        /// <param name="position">Position of the chess piece.</param>
        /// <param name="relativeValue">Relative value</param>
        /// <param name="movementBonus">Movement bonus</param>
        public ChessPiece(ChessPieceColor color, ChessBoard board,
            ChessPosition position, double relativeValue, double movementBonus)
        {
            this.color = color;
            this.board = board;
            this.position = position;

            this.relativeValue = relativeValue;
            this.movementBonus = movementBonus;
            this.lastMove = 0;
        }

        /// <summary>
        /// Constructor for creating a chess piece from an XML file
        /// </summary>
        public ChessPiece(XmlReader reader, ChessBoard board)
        {
            this.board = board;

            reader.ReadStartElement();

            while (true)
            {
                if (reader.IsStartElement("color"))
                {
                    // Color is stored as its integer enum value, matching SaveToXml.
                    this.color = (ChessPieceColor)XmlConvert.ToInt32(reader.ReadString());
                    reader.ReadEndElement();
                }
                else if (reader.IsStartElement("relativeValue"))
                {
                    this.relativeValue = XmlConvert.ToDouble(reader.ReadString());
                    reader.ReadEndElement();
                }
                else if (reader.IsStartElement("movementBonus"))
                {
                    this.movementBonus = XmlConvert.ToDouble(reader.ReadString());
                    reader.ReadEndElement();
                }
                else if (reader.IsStartElement("nrMovePlayed"))
                {
                    this.lastMove = XmlConvert.ToInt32(reader.ReadString());
                    reader.ReadEndElement();
                }
                else if (reader.IsStartElement("lastMove"))
                {
                    this.lastMove = XmlConvert.ToInt32(reader.ReadString());
                    reader.ReadEndElement();
                }
                else if (reader.IsStartElement("ChessPosition"))
                {
                    // The ChessPosition constructor consumes its own element, so no read is needed
                    // here.
                    position = new ChessPosition(reader);
                }
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == this.GetType().Name)
                {
                    reader.ReadEndElement();
                    return;
                }
                else reader.Read();
            }
        }

        /// <summary>
        /// Enables reading the color of chess piece.
        /// </summary>
        public ChessPieceColor Color
		{
            get { return color; }
        }

        /// <summary>
        /// Enables reading and setting of the chess piece position.
        /// </summary>
        public ChessPosition Position
		{
            get { return position; }
			set { position = value; }
        }

        /// <summary>
        /// Enables reading of the relative value.
        /// </summary>
        public double RelativeValue
        {
            get { return relativeValue; }
            set { relativeValue = value; }
        }

        /// <summary>
        /// Generates the relative value of the chess piece (e.g. the pawn is the 
		/// lightest piece => lowest value). The relative value shows the power
		/// of the piece based on known statistics.
        /// </summary>
        public virtual double GetRelativeValue()
        {
            return this.relativeValue;
        }

        /// <summary>
        /// Enables reading of the movement bonus.
        /// </summary>
        public double MovementBonus
        {
            get { return movementBonus; }
        }

        /// <summary>
        /// Returns a value telling if the piece has been moved at
        /// least once or not.
        /// </summary>
        public bool HasMoved
        {
            // A lastMove of 0 means the piece has never moved. This relies on NumberOfMovePlayed
            // being greater than 0 for any move made.
            get { return this.lastMove > 0; }
        }

        public int WhenLastMove
        {
            get { return this.lastMove; }
        }

        /// <summary>
        /// Generates the absolute movability value of the chess piece.
        /// </summary>
        /// <returns>Absolute movability</returns>
        public abstract int GetAbsoluteMovability();

        /// <summary>
        /// Clones this chess piece as a new object.
        /// </summary>
        /// <returns>The cloned chess piece</returns>
        public virtual object Clone()
        {
            // A shallow copy that still refers to the old board. Use Clone(ChessBoard) when
            // copying pieces into a new board.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Clones this chess piece as a new object.
        /// </summary>
        /// <returns>The cloned chess piece</returns>
        public virtual ChessPiece Clone(ChessBoard cb)
        {
            ChessPiece ret = (ChessPiece)this.MemberwiseClone();
            ret.board = cb;
            return ret;
        }

        /// <summary>
        /// Checks whether a chess piece of a certain type can move to a 
		/// position and moves it if it can. Returns true for a successful
		/// move and false if the chess piece couldn't be moved.
        /// </summary>
        /// <param name="newPosition">New position</param>
        public virtual bool MoveTo(ChessPosition newPosition)
        {
            if (this.IsLegalMove(newPosition))
            {
                this.MoveToNotChecked(newPosition);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves this chess piece without checking if it's legal or not
        /// </summary>
        /// <param name="newPosition">New position</param>
        public virtual void MoveToNotChecked(ChessPosition newPosition)
        {
            // The capture must be detected before SetPiece overwrites the target square.
            bool bCapture = board.IsSqareOccupied(newPosition);

            if (bCapture)
            {
                board.SetCaptureMoveCurrent();                  
            }
            
            // The target square is set before the source is cleared. Reversing these steps would
            // leave a stale piece or clear the wrong square.
            board.SetPiece(newPosition, this);
            board.SetPiece(this.position, null);
            this.position = newPosition;

            this.lastMove = board.NumberOfMovePlayed;                        
        }

        /// <summary>
        /// Returns true if this piece of chess is black.
        /// </summary>
        public bool IsColorBlack()
        {
            return this.color == ChessPieceColor.Black;
        }

        /// <summary>
        /// Returns true if this piece of chess is white.
        /// </summary>
        public bool IsColorWhite()
        {
            return this.color == ChessPieceColor.White;
        }

        /// <summary>
        /// Generates the actual mobility value of the chess piece.
        /// </summary>
        public virtual int GetActualMovability()
        {
            // Builds the full move queue just to count it.
            return this.GenerateLegalMoves().Count;
        }

        /// <summary>
        /// Generates the opposite color of the chess piece.
        /// </summary>
        public ChessPieceColor GetOppositeColor()
        {
            if (this.IsColorWhite())
            {
                return ChessPieceColor.Black;
            }
            else
            {
                return ChessPieceColor.White;
            }
        }

        /// <summary>
        /// Checks whether a given position is occupied by an enemy
		/// (opposite) chess piece or not. Returns true for an opposite side piece.
        /// </summary>
        public bool HasOppositeColor(ChessPosition otherPosition)
        {
            if (!this.board.IsSqareOccupied(otherPosition))
            {
                throw new ArgumentException("The position doesn't contain a piece, can't determine color/side of the piece", "otherPosition");
            }
            
            ChessPiece otherChessPiece = this.board.GetPiece(otherPosition);

            return (otherChessPiece.Color == this.GetOppositeColor());
        }

        /// <summary>
        /// Generates a queue with all the possible legal moves.
        /// </summary>
        /// <returns>Moves queue</returns>
        public virtual Queue GenerateLegalMoves()
        {
            Queue q = new Queue();
            
            this.AddLegalMoves(q);

            return q;
        }

        /// <summary>
        /// Checks whether a move to a given position is a legal move
		/// for this chess piece or not.
        /// </summary>
        /// <param name="newPosition">New chess piece position</param>
        public virtual bool IsLegalMove(ChessPosition newPosition)
        {
            Queue q = this.GenerateLegalMoves();
            
            if (q == null || q.Count == 0)
            {
                return false;

            }

            // The move is compared without a move type, so the match depends on how ChessMove
            // equality treats that type.
            if (q.Contains(new ChessMove(position, newPosition)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Used for saving the piece as an XML
        /// </summary>
        public virtual void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement(this.GetType().Name);

            writer.WriteElementString("color",
                XmlConvert.ToString((int)this.color));
            
            // The position is written between color and relativeValue. The reader accepts the
            // elements in any order.
            position.SaveToXml(writer);     

            writer.WriteElementString("relativeValue",
                XmlConvert.ToString(this.relativeValue));

            writer.WriteElementString("movementBonus",
                XmlConvert.ToString(this.movementBonus));


            writer.WriteElementString("lastMove",
                XmlConvert.ToString(this.lastMove));

            writer.WriteEndElement();
        }

        /// <summary>
        /// Adds the moves
        /// </summary>
        /// <param name="q">The queue to add the chesspiece legal moves
        /// to. Should not be null.</param>
        public abstract void AddLegalMoves(Queue q);

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            else if (this.GetType() != obj.GetType())
            {
                return false;
            }
            else if (this.color != ((ChessPiece)obj).color)
            {
                return false;
            }
            else if (this.position != ((ChessPiece)obj).position)
            {
                // Positions are compared with the != operator, so the result depends on how
                // ChessPosition defines it.
                return false;
            }
            else if (Math.Abs(this.relativeValue - ((ChessPiece)obj).relativeValue) > 0.001)
            {
                return false;
            }
            else if (Math.Abs(this.movementBonus - ((ChessPiece)obj).movementBonus) > 0.001)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This hides object.Equals(object, object), which is why the == and != operators below
        /// route through it. Null on both sides is equal, and null on only the left side is
        /// unequal.
        /// </summary>
        public static bool Equals(object objA, object objB)
        {
            if (objA == objB)
            {
                return true;
            }
            else if (objA == null)
            {
                return false;
            }
            else if (!(objA is ChessPiece))
            {
                return false;
            }
            return ((ChessPiece)objA).Equals(objB);
        }

        public static bool operator ==(ChessPiece A, ChessPiece B)
        {
            return ChessPiece.Equals(A, B);
        }

        public static bool operator !=(ChessPiece A, ChessPiece B)
        {
            return !ChessPiece.Equals(A, B);
        }

        public override int GetHashCode()
        {
            // Equal pieces share a position, so a hash based on position alone is consistent with
            // Equals.
            return this.position.GetHashCode();
        }        
    }
}
