using System;
using Android.Runtime;

namespace Android.Gms.Games.MultiPlayer {

	// One participant's result in a finished or taken turn-based match.
	[Register ("com/google/android/gms/games/multiplayer/ParticipantResult", DoNotGenerateAcw=true)]
	public sealed class ParticipantResult : Java.Lang.Object {
	}
}
