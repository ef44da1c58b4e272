/*
 * Read-only string details for a setting: a big detail material name, plus identifiers for the
 * header and for the description.
 */
using Delta.Engine;
using Delta.InputSystem;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using SoulcraftArena.UI.Buttons;
using SoulcraftVersionInfo;

namespace SoulcraftArena.UI
{
    public interface ISettingDetails
    {
        string BigDetailMaterialName
        {
            get;
        }
        string DetailHeaderLocaIdentifier
        {
            get;
        }
        string DetailDescriptionLocaIdentifier
        {
            get;
        }
    }
}
