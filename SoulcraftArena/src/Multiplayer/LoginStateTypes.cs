/*
 * Login progress states. Each step from Authenticating to GetUserInfo is followed directly by its
 * Failed state, and Ready is last. Disconnected is zero, so it is the default.
 */
namespace SoulcraftArena.Multiplayer
{
    public enum LoginStateTypes
    {
        Disconnected,
        Authenticating,
        AuthenticationFailed,

        FriendsAuthentication,
        FriendsAuthenticationFailed,

        GetFriends,
        GetFriendsFailed,

        UpdateFriendsProfile,
        UpdateFriendsProfileFailed,

        LobbyServerLogin,
        LobbyServerLoginFailed,

        GetItems,
        GetItemsFailed,

        GetProductInfo,
        GetProductInfoFailed,

        GetUserInfo,
        GetUserInfoFailed,

        Ready
    }
}
