/*
 * Shared colour values for text, for the players of each team and for team markers.
 */
using Delta.Utilities.Datatypes;

namespace SoulcraftArena.Helpers
{
    public static class ColorHelper
    {
        // text
        public static Color TextColor_White      = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        public static Color TextColor_LightGreen = new Color(0.5f, 1.0f, 0.5f, 1.0f);

        // player
        public static readonly Color PlayerTeam0Color = Color.FromIntRGB(33, 158, 255);
        public static readonly Color PlayerTeam1Color = Color.FromIntRGB(255, 63, 63);

        // team
        public static readonly Color Team0Color = Color.LightBlue;
        public static readonly Color Team1Color = Color.Red;
        public static readonly Color NeutralTeamColor = Color.FromIntRGB(255, 237, 86);
    }
}
