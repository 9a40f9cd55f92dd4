using System;
using System.Xml;

namespace ChessApplication {
	[Serializable]
	//##### A CHESS MOVE
	public class ChessMove : ICloneable, IComparable {
		private readonly ChessPosition from;
		private readonly ChessPosition to;
		private ChessMoveType mtype;
		private readonly ChessDrawType drawState;

		#region Constructors
		public ChessMove(ChessPosition from, ChessPosition to) {
			this.from = from;
			this.to = to;
			this.mtype = ChessMoveType.Ordinary;
			this.drawState = ChessDrawType.NoDraw;
		}
		public ChessMove(ChessPosition from, ChessPosition to, ChessMoveType mtype) {
			this.from = from;
			this.to = to;
			this.mtype = mtype;
			this.drawState = ChessDrawType.NoDraw;
		}
		/// <summary>
		/// Draw claims carry no squares, so From and To stay null for them.
		/// </summary>
		private ChessMove(ChessDrawType drawState) {
			this.mtype = ChessMoveType.Ordinary;
			this.drawState = drawState;
		}
		/// <summary>
		/// The first ChessPosition read is the origin and the second the target; the draw state is
		/// not saved, so it comes back as the enum default of zero.
		/// </summary>
		public ChessMove(XmlReader reader) {
			bool first=false;
			reader.ReadStartElement(this.GetType().Name);
			while (true) {
				if (reader.IsStartElement("ChessPosition")) {
					if (first)
						this.to = new ChessPosition(reader);
					else {
						this.from = new ChessPosition(reader);
						first = true;
					}
				} else if (reader.IsStartElement("mtype")) {
					this.mtype = (ChessMoveType)XmlConvert.ToInt32(reader.ReadString());
					reader.ReadEndElement();
				} else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == this.GetType().Name) { //Also read End element
					reader.ReadEndElement();
					break;
				} else
					reader.Read(); //If not start or endelement read
			}
		}

		#region Draw Claim constructors
		public static ChessMove ClaimDrawRule50Move() {
			return new ChessMove(ChessDrawType.Rule50Move);
		}
		public static ChessMove ClaimDrawRuleRepetition() {
			return new ChessMove(ChessDrawType.RuleRepetition);
		}
		public static ChessMove ClaimDrawUnableToMove() {
			return new ChessMove(ChessDrawType.UnableToMove);
		}
		/// <summary>
		/// For internal use, wil never be claimed, becuse ChessBoard will automatically 
		/// detect it.
		/// </summary>
		public static ChessMove ClaimDrawRuleFewPieces() {
			return new ChessMove(ChessDrawType.RuleFewPieces);
		}
		#endregion
		#endregion

		#region Properties
		public ChessPosition From { get { return from; } }
		public ChessPosition To { get { return to; } }
		public ChessDrawType DrawState { get { return this.drawState; } }
		/// <summary>
		/// Ordinary, Capture, CaptureEnPassant, MovePawn, PromoteQueen, PromoteRook, PromoteKnight, PromoteBishop, 
		/// KingSideCastling ,QueenSideCastling
		/// </summary>
		public ChessMoveType MoveType {
			get { return mtype; }
			set { mtype = value; }
		}
		public int Priority { get { return (int)mtype; } }
		#endregion

		#region Methods
		public virtual object Clone() {
			return this.MemberwiseClone();
		}
		public override String ToString() {
			return String.Format("<{0},{1}>", from, to);
		}

		public override int GetHashCode() {
			// A draw claim has no squares; all claims are equal, so they share one hash.
			if (from == null)
				return 0;
			// Packs both squares into one int, each coordinate in its own byte; from (5,2) to
			// (5,4) gives 0x02050405.
			return from.Row << 24 | from.Column << 16 | to.Row << 8 | to.Column;
		}

		public override bool Equals(object obj) {
			if (obj == null)  // If parameter is null return false.
				return false;
			if (GetType() != obj.GetType()) // If parameter cannot be cast to ChessMove return false.
				return false;
			// Only squares are compared, so a move type or draw claim does not affect equality or
			// hashing.
			if (this.from == ((ChessMove)obj).from
				&& this.to == ((ChessMove)obj).to)
				return true;
			return false;
		}

		public static bool operator ==(ChessMove objA, ChessMove objB) {
			return object.Equals(objA, objB);
		}

		public static bool operator !=(ChessMove objA, ChessMove objB) {
			return !object.Equals(objA, objB);
		}

		public void SaveToXml(XmlWriter writer) {
			writer.WriteStartElement(this.GetType().Name);
			if (this.from != null) { // A draw claim has no squares and is saved as an element without them.
				this.from.SaveToXml(writer);
				this.to.SaveToXml(writer);
			}
			writer.WriteElementString("mtype", XmlConvert.ToString((int)this.mtype));
			writer.WriteFullEndElement();
		}

		public int CompareTo(Object o) {
			// The operands are reversed so a higher move type sorts first.
			return (int)((ChessMove)o).mtype - (int)(this.mtype);
		}
		#endregion
	}
}
