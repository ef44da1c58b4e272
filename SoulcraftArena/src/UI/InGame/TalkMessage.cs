/*
 * Holds one chat line for display: its text, its colour and two icon strings for the right and
 * left side, all set together by the constructor.
 */
using Delta.Utilities.Datatypes;

namespace SoulcraftArena.UI.InGame
{
    public struct TalkMessage
    {
        public string RightIcon;

        public string LeftIcon;
        public string ChatText;
        public Color ChatColor;

        public TalkMessage(string rightIcon, string leftIcon, string chatText, Color chatColor)
        {
            RightIcon = rightIcon;
            LeftIcon = leftIcon;
            ChatText = chatText;
            ChatColor = chatColor;
        }
    }
}
