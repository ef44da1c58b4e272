using System;
using Android.Runtime;

namespace Android.Gms.Games {

	// The player's level, as IPlayer.LevelInfo hands it over.
	[Register ("com/google/android/gms/games/PlayerLevelInfo", DoNotGenerateAcw=true)]
	public sealed class PlayerLevelInfo : Java.Lang.Object {
	}
}
