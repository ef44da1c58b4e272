/*
 * A single method that restores stored values into a given panel element.
 */
using Delta.UserInterface.Base;

namespace SoulcraftArena.UI.InGame.UILayout
{
    public interface IRestorePanelValues
    {
        void RestorePanelValues(BaseElement restorablePanel);
    }
}
