/*
 * Delegate that receives a list of BaseElement tiles to fill.
 */
using System.Collections.Generic;
using Delta.UserInterface.Base;

namespace SoulcraftArena.UI.Cards
{
    public delegate void FillDelegate(List<BaseElement> tiles);
}
