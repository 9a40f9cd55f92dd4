/*
 * An immutable board square given as a 1-based column and row, with value equality, an XML form
 * and algebraic text such as "e4". Equals, == and GetHashCode agree, so positions compare by value
 * and can serve as hash keys.
 */
using System;
using System.Xml;

namespace ChessApplication {
	[Serializable]
	//##### A SQUARE OF THE BOARD, column 1 = file a, row 1 = White's first rank
	public class ChessPosition {
		public const int Column_A = 1;
		public const int Column_H = 8;

		private readonly int column;
		private readonly int row;

		public ChessPosition(int column, int row) {
			this.column = column;
			this.row = row;
		}

		/// <summary>
		/// Reads the ChessPosition element written by SaveToXml, end element included.
		/// </summary>
		public ChessPosition(XmlReader reader) {
			// Children may come in any order and unknown nodes are skipped; a missing Column or
			// Row leaves that coordinate 0.
			reader.ReadStartElement("ChessPosition");
			while (true) {
				if (reader.IsStartElement("Column")) {
					this.column = XmlConvert.ToInt32(reader.ReadString());
					reader.ReadEndElement();
				} else if (reader.IsStartElement("Row")) {
					this.row = XmlConvert.ToInt32(reader.ReadString());
					reader.ReadEndElement();
				} else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "ChessPosition") {
					reader.ReadEndElement();
					break;
				} else
					reader.Read();
			}
		}

		public int Column { get { return column; } }
		public int Row { get { return row; } }

		/// <summary>
		/// A new position moved by the given columns and rows; it may lie off the board.
		/// </summary>
		public ChessPosition WithAddition(int columns, int rows) {
			return new ChessPosition(column + columns, row + rows);
		}

		public void SaveToXml(XmlWriter writer) {
			writer.WriteStartElement("ChessPosition");
			writer.WriteElementString("Column", XmlConvert.ToString(column));
			writer.WriteElementString("Row", XmlConvert.ToString(row));
			writer.WriteEndElement();
		}

		public override String ToString() {
			// Column 1 maps to 'a', so (5, 4) gives "e4".
			return ((char)('a' + column - 1)).ToString() + row;
		}

		public override bool Equals(object obj) {
			// This requires the exact same runtime type, so an instance of a derived type never
			// equals a base one.
			if (obj == null || GetType() != obj.GetType())
				return false;
			return this.column == ((ChessPosition)obj).column && this.row == ((ChessPosition)obj).row;
		}

		public static bool Equals(object objA, object objB) {
			// The parameters are object, so == here compares references and does not recurse into
			// the operators; two nulls are equal, and null against a position is false.
			if (objA == objB)
				return true;
			if (objA == null)
				return false;
			return objA.Equals(objB);
		}

		public static bool operator ==(ChessPosition objA, ChessPosition objB) {
			return ChessPosition.Equals(objA, objB);
		}

		public static bool operator !=(ChessPosition objA, ChessPosition objB) {
			return !ChessPosition.Equals(objA, objB);
		}

		public override int GetHashCode() {
			// The column goes in the high bits and the row in the low eight: (5, 4) gives 5*256+4
			// = 1284.
			return column << 8 | row;
		}
	}
}
