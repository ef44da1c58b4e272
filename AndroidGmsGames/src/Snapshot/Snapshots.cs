/*
 * Declares the managed Snapshots API and the Java peer types it passes around; every member has a
 * default body, so a type that overrides nothing returns null from each Intent, metadata and
 * PendingResult member, 0 from both size getters, and does nothing in DiscardAndClose.
 */
using System;
using Android.Content;
using Android.Gms.Common.Apis;
using Android.OS;
using Android.Runtime;

namespace Android.Gms.Games.Snapshot {

	// The Java Snapshots API. ISnapshotsInvoker holds no calls into Java, so a member answers as an absent
	// Java object would: null or 0, and nothing done.
	[Register ("com/google/android/gms/games/snapshot/Snapshots", "", "Android.Gms.Games.Snapshot.ISnapshotsInvoker")]
	public interface ISnapshots : IJavaObject {
		PendingResult CommitAndClose (GoogleApiClient apiClient, ISnapshot snapshot, SnapshotMetadataChange metadataChange) => null;
		PendingResult Delete (GoogleApiClient apiClient, ISnapshotMetadata metadata) => null;
		void DiscardAndClose (GoogleApiClient apiClient, ISnapshot snapshot) { }
		int GetMaxCoverImageSize (GoogleApiClient apiClient) => 0;
		/// <summary>
		/// A default of 0 means a check like data.Length &lt;= GetMaxDataSize(client) holds only
		/// for empty data; GetMaxCoverImageSize behaves the same.
		/// </summary>
		int GetMaxDataSize (GoogleApiClient apiClient) => 0;
		Intent GetSelectSnapshotIntent (GoogleApiClient apiClient, string title, bool allowAddButton, bool allowDelete, int maxSnapshots) => null;
		ISnapshotMetadata GetSnapshotFromBundle (Bundle extras) => null;
		PendingResult Load (GoogleApiClient apiClient, bool forceReload) => null;
		PendingResult Open (GoogleApiClient apiClient, ISnapshotMetadata metadata) => null;
		/// <summary>
		/// Open has four overloads, by metadata or by file name, each with or without
		/// conflictPolicy; none forwards to another, and each default returns null on its own.
		/// </summary>
		PendingResult Open (GoogleApiClient apiClient, ISnapshotMetadata metadata, int conflictPolicy) => null;
		PendingResult Open (GoogleApiClient apiClient, string fileName, bool createIfNotFound) => null;
		PendingResult Open (GoogleApiClient apiClient, string fileName, bool createIfNotFound, int conflictPolicy) => null;
		PendingResult ResolveConflict (GoogleApiClient apiClient, string conflictId, ISnapshot snapshot) => null;
		PendingResult ResolveConflict (GoogleApiClient apiClient, string conflictId, string snapshotId, SnapshotMetadataChange metadataChange, ISnapshotContents snapshotContents) => null;
	}

	[Register ("com/google/android/gms/games/snapshot/Snapshot", "", "")]
	public interface ISnapshot : IJavaObject {
	}

	[Register ("com/google/android/gms/games/snapshot/SnapshotMetadata", "", "")]
	public interface ISnapshotMetadata : IJavaObject {
	}

	[Register ("com/google/android/gms/games/snapshot/SnapshotContents", "", "")]
	public interface ISnapshotContents : IJavaObject {
	}

	/// <summary>
	/// The only class among these types; DoNotGenerateAcw stops a Java wrapper class being
	/// generated, so it only wraps the existing Java class.
	/// </summary>
	[Register ("com/google/android/gms/games/snapshot/SnapshotMetadataChange", DoNotGenerateAcw=true)]
	public class SnapshotMetadataChange : Java.Lang.Object {
	}
}
