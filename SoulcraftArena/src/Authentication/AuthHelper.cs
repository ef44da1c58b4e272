/*
 * Turns a network error into text for the user. A non-empty server status text is used as it is.
 * Otherwise the byte status code is mapped to a localization id, and GetLocalizedError looks that
 * id up.
 */
using System;
using Delta.Platforms.MonoDroid;
using Delta.Platforms.MonoDroid.PlayServices;
using Delta.Utilities.Authentication;
using Delta.Utilities.Helpers.Networking;
using Delta.UserInterface.I18n;
using Android.Gms.Common.Apis;
using Android.Gms.Common;

namespace SoulcraftArena.Authentication
{
    public static class AuthHelper
    {
        public static string GetLocalizedError(NetworkErrorData errorData)
        {
            // When StatusText is non-empty, that text itself is passed to Localization.Get as the
            // id.
            return Localization.Get(GetError(errorData));
        }

        public static string GetError(NetworkErrorData errorData)
        {
            // Only an exactly empty text falls back to the code, so a text made only of whitespace
            // is still returned as it is.
            if (errorData.StatusText.Equals(""))
            {
                return GetStatusCodeLocalizationId(errorData.StatusCode);
            }
            else
            {
                return errorData.StatusText;
            }
        }

        public static string GetStatusCodeLocalizationId(byte statucCode)
        {
            // The byte is cast straight to StatusCode; for example, StatusCode.TokenExpired yields
            // "messagetext_token_expired".
            switch ((StatusCode)statucCode)
            {
                case StatusCode.Ok: return "messagetext_ok";
                case StatusCode.OperationTimeout: return "messagetext_operation_timeout";
                case StatusCode.ServerFull: return "messagetext_server_full";
                case StatusCode.ProtocolVersionMismatch: return "messagetext_protocol_version_mismatch";
                case StatusCode.InternalFailure: return "messagetext_internal_failure";
                case StatusCode.UsernamePasswordWrong: return "messagetext_login_wrong";
                case StatusCode.UsernameAlreadyExists: return "messagetext_username_already_exists";
                case StatusCode.InvalidAuthenticationMode: return "messagetext_invalid_authentication_mode";
                case StatusCode.TokenExpired: return "messagetext_token_expired";
                case StatusCode.StoreSavegameFailed: return "messagetext_savegame_failed";
                case StatusCode.StoreLadderFailed: return "messagetext_store_ladder_failed";
                case StatusCode.AccountdataToNew: return "messagetext_accountdata_to_new";
                case StatusCode.Offline: return "messagetext_offline_check";
                // Codes without a case, including values outside the enum, give an empty string.
                default: return "";
            }
        }
    }
}
