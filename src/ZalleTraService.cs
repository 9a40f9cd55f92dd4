using System;
using System.Collections;

namespace ChessApplication {
	/// <summary>
	/// The remoting object of a network game. The server window registers it as a well-known
	/// singleton; the client calls its instance members through a proxy, and they run in the
	/// server's process, where the server window reads and writes the same state through the
	/// static members. Each move and chat line is handed over once.
	/// </summary>
	public class ZalleTraService : MarshalByRefObject {
		private static ChessWindow chessWindow = null;
		private static bool clientConnected = false;
		private static Queue clientMoves = Queue.Synchronized(new Queue());
		private static Queue serverMoves = Queue.Synchronized(new Queue());
		private static Queue msgs4Server = Queue.Synchronized(new Queue());
		private static Queue msgs4Client = Queue.Synchronized(new Queue());

		#region Called by the server window
		public static void SetChessWindow(ChessWindow cw) {
			chessWindow = cw;
		}

		public static bool HasClientConnected() {
			return clientConnected;
		}

		public static void SetServerMove(ChessMove move) {
			serverMoves.Enqueue(move);
		}

		public static bool HasClientMove() {
			return clientMoves.Count > 0;
		}

		public static ChessMove GetClientMove() {
			return (ChessMove)clientMoves.Dequeue();
		}

		public static bool HasMsg4Server() {
			return msgs4Server.Count > 0;
		}

		public static string GetMsg4Server() {
			return (string)msgs4Server.Dequeue();
		}

		public static void SetMsg2Client(string msg) {
			msgs4Client.Enqueue(msg);
		}
		#endregion

		#region Called by the client through the proxy
		/// <summary>
		/// Hands the server's current game to the client and marks the client connected.
		/// </summary>
		public void ConnectToGame(out string gameXml) {
			gameXml = chessWindow.SaveGameToXMLString();
			clientConnected = true;
		}

		public void SetClientMove(ChessMove move) {
			clientMoves.Enqueue(move);
		}

		public bool HasServerMove() {
			return serverMoves.Count > 0;
		}

		public ChessMove GetServerMove() {
			return (ChessMove)serverMoves.Dequeue();
		}

		public void SetMsg2Server(string msg) {
			msgs4Server.Enqueue(msg);
		}

		public bool HasMsg4Client() {
			return msgs4Client.Count > 0;
		}

		public string GetMsg4Client() {
			return (string)msgs4Client.Dequeue();
		}
		#endregion
	}
}
