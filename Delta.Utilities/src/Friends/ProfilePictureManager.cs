// Stand-in for the outside profile picture service (Facebook, Google Play): requests stay on this side and are only logged.
using System.Collections.Generic;
using Delta.Utilities.Helpers;

namespace Delta.Utilities.Friends
{
	/// <summary>Profile pictures of users as materials named by GetPictureMaterialName. Fetching them from Facebook or Google Play is not part of this build: requests are logged and no picture becomes available, so callers show their fallback.</summary>
	public class ProfilePictureManager
	{
		#region Fields
		private readonly HashSet<string> requestedPictures = new HashSet<string>();
		#endregion

		#region Methods
		public bool ProfilePictureAvailable(ProfilePictureData pictureData)
		{
			return false;
		}

		public string GetPictureMaterialName(ProfilePictureData pictureData)
		{
			return "ProfilePicture" + pictureData.Type + pictureData.Data;
		}

		/// <summary>Asks for the picture once.</summary>
		public void TryGetProfilePictureData(ProfilePictureData pictureData)
		{
			if (pictureData != null && pictureData.Type != PictureType.None && requestedPictures.Add(GetPictureMaterialName(pictureData)))
			{
				Log.Info("Profile picture " + GetPictureMaterialName(pictureData) + " requested, no picture service in this build.");
			}
		}
		#endregion
	}
}
