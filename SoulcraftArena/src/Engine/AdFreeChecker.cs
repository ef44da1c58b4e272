/*
 * Reports the ad-free flag: false only when a root scene with user info exists and its Votes count
 * is five or less, otherwise true.
 */
using Delta;

using SoulcraftArena.Entities;

namespace SoulcraftArena.Engine
{
    public class AdFreeChecker : SoulcraftVersionInfo.IAdFree
    {
        #region Properties
        public bool IsAdFree
        {
            get
            {
                if (Program.RootScene != null && Program.RootScene.UserInfo != null && Program.RootScene.UserInfo.Votes <= 5)
                {
                    return false;
                }
                return true;
            }
        }
        #endregion
    }
}
