/*
 * An invisible panel that catches clicks outside the overlay panels added to it, and keeps the
 * matching HUD buttons lit. Add and Remove keep childPanels in step with the real children. Each
 * UpdateControl syncs button states from child visibility and takes input only while a tracked
 * overlay is open. A release on this panel hides every child and ignores input for 0.25 before it
 * can capture again. AssignReferences must run before the first update, because the buttons are
 * found by identifier on the parent.
 */
using System.Collections.Generic;

using Delta.Engine;
using Delta.UserInterface;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.Utilities.Datatypes;

namespace SoulcraftArena.UI.InGame.UILayout
{
    [HideFromEditor]
    public class BlockInputPanel : Panel
    {
        /// <summary>
        /// Lazily created, and holds only elements that base.Add actually took, found by the child
        /// count growing.
        /// </summary>
        List<BaseElement> childPanels;

        Button shopButton;
        Button statsButton;
        Button chatButton;
        Button menuButton;
        Button playerButton;

        /// <summary>
        /// Countdown after a release, reduced by Time.TickDelta each update; input is taken back
        /// only once it reaches zero or below.
        /// </summary>
        float remainingIgnoreInputTime;

        public BlockInputPanel() : this(false) { }

        public BlockInputPanel(bool constructFromContent) : base(constructFromContent)
        {
            Dynamic = true;
            Enable = true;
            
            // Null materials leave the panel itself undrawn; it exists only to take input.
            DefaultMaterial = null;
            ActiveMaterial = null;
            DisabledMaterial = null;

            HandleInput = false;
            Identifier = "BlockInputPanel";

            HorizontalAlignment = Delta.UserInterface.LayoutProperties.HorizontalAlignmentType.Center;
            VerticalAlignment = Delta.UserInterface.LayoutProperties.VerticalAlignmentType.Center;
            ScaleOrientation = Delta.UserInterface.LayoutProperties.ScaleOrientationType.Max;

            HandleInput = false;
            IgnoreInput = true;
        }

        public override void Add(BaseElement element, bool checkIdentifier, bool checkDuplicates)
        {
            int oldCount = ChildrenCount;
            base.Add(element, checkIdentifier, checkDuplicates);
            if(ChildrenCount > oldCount)
            {
                if(childPanels == null) childPanels = new List<BaseElement>();
                childPanels.Add(element);
            }
        }

        public override bool Remove(BaseElement element)
        {
            bool success = base.Remove(element);
            if(success)
            {
                childPanels.Remove(element);
            }
            return success;
        }

        protected override void UpdateControl()
        {
            base.UpdateControl();

            bool anyPanelVisible = false;
            // Cleared first and then OR-ed below, because MenuPanel and SurrenderConfirmPanel
            // share this button; either being visible lights it.
            menuButton.Active = false;
            foreach(BaseElement element in childPanels)
            {
                if(element is ItemShopPanel)
                {
                    anyPanelVisible |= element.Visible;
                    shopButton.Active = element.Visible;
                }
                if(element is ResultPanel)
                {
                    anyPanelVisible |= element.Visible;
                    statsButton.Active = element.Visible;
                }
                if(element is EmoticonsPanel)
                {
                    anyPanelVisible |= element.Visible;
                    chatButton.Active = element.Visible;
                }
                if(element is MenuPanel || element is SurrenderConfirmPanel)
                {
                    anyPanelVisible |= element.Visible;
                    menuButton.Active = menuButton.Active || element.Visible;
                }
                // Hero info lights its button but does not set anyPanelVisible, so it alone never
                // makes this panel catch clicks.
                if(element is HeroInfoPanel)
                {
                    playerButton.Active = element.Visible;
                }
            }
            // Input stays enabled while a press is in progress, so the release still reaches
            // OnReleased after the last overlay closes.
            if(!anyPanelVisible && ControlState != ControlState.Pressed && ControlState != ControlState.PressedDown)
            {
                HandleInput = false;
                IgnoreInput = true;
            }
            if(anyPanelVisible && remainingIgnoreInputTime <= 0)
            {
                HandleInput = true;
                IgnoreInput = false;
            }

            if(remainingIgnoreInputTime > 0)
            {
                remainingIgnoreInputTime -= Time.TickDelta;
            }
        }

        protected override void OnReleased(Point screenPosition)
        {
            base.OnReleased(screenPosition);
            HandleInput = false;
            IgnoreInput = true;
            // Hides all tracked panels at once. The 0.25 delay stops a panel reopened during that
            // window from making this panel grab input again straight away.
            remainingIgnoreInputTime = 0.25f;

            foreach(BaseElement element in childPanels)
            {
                element.Visible = false;
            }
        }

        public override void AssignReferences()
        {
            base.AssignReferences();

            // Without a parent the buttons stay unassigned.
            if(Parent == null) return;
            shopButton = Parent.GetChild<Button>("ShopButton", true);
            statsButton = Parent.GetChild<Button>("GameStatsButton", true);
            chatButton = Parent.GetChild<Button>("ChatButton", true);
            menuButton = Parent.GetChild<Button>("MenuButton", true);
            playerButton = Parent.GetChild<Button>("PlayerButton", true);
        }

    }
}
