// Stand-in for the Prime31 Play Game Services plug-in: PlayGameServices, GPGManager (its events),
// GPGSnapshot and GPGSnapshotConflictPolicy. Prints one line a call and keeps the saved snapshots.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public enum GPGSnapshotConflictPolicy
	{
		MostRecentlyModified
	}

	public class GPGSnapshot
	{
		public byte[] snapshotData;
	}

	public static partial class GPGManager
	{
		public static event Action<GPGSnapshot> loadSnapshotSucceededEvent;

		internal static void onLoadSnapshotSucceeded(GPGSnapshot snapshot)
		{
			if (loadSnapshotSucceededEvent != null)
				loadSnapshotSucceededEvent(snapshot);
		}
	}

	public static partial class PlayGameServices
	{
		static bool signedIn;
		static readonly Dictionary<string, GPGSnapshot> snapshots = new Dictionary<string, GPGSnapshot>();

		public static bool isSignedIn()
		{
			return signedIn;
		}

		public static void saveSnapshot(string snapshotName, bool createIfMissing, byte[] data, string description, GPGSnapshotConflictPolicy conflictPolicy)
		{
			Console.WriteLine("[Prime31] PlayGameServices.saveSnapshot " + snapshotName + " (" + data.Length + " bytes)");
			snapshots[snapshotName] = new GPGSnapshot { snapshotData = (byte[])data.Clone() };
		}

		public static void loadSnapshot(string snapshotName)
		{
			GPGSnapshot snapshot;
			bool found = snapshots.TryGetValue(snapshotName, out snapshot);
			Console.WriteLine("[Prime31] PlayGameServices.loadSnapshot " + snapshotName + (found ? "" : " (none saved)"));
			// Fires the success event before loadSnapshot returns. In the plug-in, the answer
			// arrives later through GPGManager's events.
			if (found)
				GPGManager.onLoadSnapshotSucceeded(snapshot);
		}
	}
}
