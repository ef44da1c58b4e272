/*
 * Byte-backed codes for lobby network messages, grouped by feature under comments, with names
 * starting Client or Server. The 47 members run from 0 to 46, well inside a byte's range of 0 to
 * 255.
 */
namespace SoulcraftArena.Network
{
    /// <summary>
    /// Values follow declaration order, so a member's code is its position: KeepAlive is 2 and
    /// ClientMatchMe is 7. Adding a member in the middle shifts every later code.
    /// </summary>
    public enum Messages : byte
    {
        // Server and client
        ClientConnect,
        ServerAuthenticationStatus,
        KeepAlive,

        // Account Management
        ClientGetAccountDetails,
        ServerSendAccountDetails,
        ClientRegisterAccount,
        ServerRegisteredAccount,

        // Matchmaking
        ClientMatchMe,
        ClientMatchGroup,
        ServerMatchmakingResult,

        // Equipment
        ClientGetAvailableEquipment,
        /// <summary>
        /// The equipment group mixes requests and results rather than pairing them one by one: the
        /// titan and skin requests come first, then their three results.
        /// </summary>
        ServerAvailableItemResult,
        ClientUpdateCharacter,
        ServerUpdateCharacterResult,
        ClientChangeEquippedTitan,
        ClientChangeEquippedSkin,
        ClientRemoveEquippedSkin,
        ServerChangeEquippedTitanResult,
        ServerChangeEquippedSkinResult,
        ServerRemoveEquippedSkinResult,

        // Reward System
        ClientClaimReward,
        ServerClaimRewardResult,

        // Shop System
        ClientSendProductInformation,
        ServerSendProductInformationResult,
        ClientPurchaseProduct,
        ServerPurchaseProductResult,
        /// <summary>
        /// Five platform-specific purchase requests in a row, followed by a single
        /// ServerProcessPurchaseResult.
        /// </summary>
        ClientPurchaseAndroid,
        ClientPurchaseIOS,
        ClientPurchaseMetro,
        ClientPurchaseAmazon,
        ClientPurchaseCaldato,
        ServerProcessPurchaseResult,

        ClientUpdateRateInformation,
        ServerUpdateRateInformationResult,

        // Item Upgrade System
        ClientChangeEquippedItem,
        ServerChangeEquippedItemResult,

        // New Character Expirence
        ClientReorderEquipment,

        // Friends System
        ClientGetOnlineStatus,
        ServerGetOnlineStatusResult,
        ClientInviteFriendToGroup,
        ServerFriendInvitationToGroup,
        ClientJoinFriendGroup,
        ServerFriendGroupCreated,

        // Chat System
        ClientSendChatMessage,
        ServerSendChatMessageResult,

        // Steam platform functions
        ClientPurchaseSteamInit,
        /// <summary>
        /// ClientPurchaseSteamFinalize is the last code, 46.
        /// </summary>
        ClientPurchaseSteamFinalize,
    }
}
