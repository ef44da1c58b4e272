/*
 * Builds a menu in code with start, exit and two tier buttons plus a tier label, and starts a
 * level from it. The constructor lays the controls out around Point.Half, preloads, and updates
 * the root scene once. Open makes this scene the override scene. The tier buttons only change
 * selectedTier and the label text. Start Game passes nextLevel, which is set through LevelName, to
 * OpenLevel. OpenLevel fills the root scene's player list with one player, registers that player
 * with MultiplayerSystem, and then loads and opens a LoadingScene for an endless arena game mode
 * on that level.
 */
using System;
using System.Collections.Generic;
using Delta.Engine;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.Scenes;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Equipment;
using SoulcraftArena.Level.GameModes;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.Player;
using SoulcraftArena.UI.Buttons;
using SoulcraftArenaServerDatatypes.Equipment;

using Point = Delta.Utilities.Datatypes.Point;
using Color = Delta.Utilities.Datatypes.Color;

namespace SoulcraftArena.UI.Scenes
{
    internal class LevelEditorScene : BaseScene
    {
        /// <summary>
        /// Level name given to the arena game mode. It starts empty and is set through LevelName.
        /// </summary>
        private string nextLevel;


        private ActionButton startGameButton;
        private ActionButton quitGameButton;

        private Label tierLabel;
        private ActionButton increaseTierButton;
        private ActionButton decreaseTierButton;

        /// <summary>
        /// Tier shown by the label. Decreasing never takes it below 1, and increasing has no upper
        /// limit.
        /// </summary>
        private int selectedTier = 1;

        public string LevelName
        {
            get { return nextLevel; }
            set { nextLevel = value; }
        }

        public LevelEditorScene() : base(false)
        {
            Background = null;
            
            nextLevel = "";


            // Start Game Button
            startGameButton = new ActionButton();
            startGameButton.ActionState = ActionButtonState.Souls;
            // Centers the button on Point.Half, then moves it left by half of Point.Half.X and up
            // by one button height. With a Point.Half of (0.5, 0.5) and a 0.2 by 0.1 button, the
            // centered margin is (0.4, 0.45), which becomes (0.15, 0.35).
            var position = Point.Half - (Point)(startGameButton.Size / 2f);
            position.X -= Point.Half.X / 2;
            position.Y -= startGameButton.Size.Height;
            startGameButton.Margin = new Delta.UserInterface.LayoutProperties.Margin(position.X, position.Y, 0, 0);
            startGameButton.ButtonLabel.Text = "Start Game";
            startGameButton.Released += StartGameClicked;
            Add(startGameButton);

            // Quit Game Button
            quitGameButton = new ActionButton();
            quitGameButton.ActionState = ActionButtonState.Giveup;
            // Same column as Start Game, but one button height below center instead of above. With
            // the numbers above, the margin is (0.15, 0.55).
            position = Point.Half - (Point)(quitGameButton.Size / 2f);
            position.X -= Point.Half.X / 2;
            position.Y += startGameButton.Size.Height;
            quitGameButton.Margin = new Delta.UserInterface.LayoutProperties.Margin(position.X, position.Y, 0, 0);
            quitGameButton.ButtonLabel.Text = "Exit";
            quitGameButton.Released += QuitGameClicked;
            Add(quitGameButton);

            // Increase Tier Button
            increaseTierButton = new ActionButton();
            increaseTierButton.ActionState = ActionButtonState.Continue;
            // The right column mirrors the left by adding half of Point.Half.X. The offsets use
            // the start and quit button sizes, so this layout expects all buttons to be the same
            // size. With the numbers above, this margin is (0.65, 0.35).
            position = Point.Half - (Point)(startGameButton.Size / 2f);
            position.X += Point.Half.X / 2;
            position.Y -= startGameButton.Size.Height;
            increaseTierButton.Margin = new Delta.UserInterface.LayoutProperties.Margin(position.X, position.Y, 0, 0);
            increaseTierButton.ButtonLabel.Text = "Increase Tier";
            increaseTierButton.Released += IncreaseTierClicked;
            Add(increaseTierButton);

            // Decrease Tier Button
            decreaseTierButton = new ActionButton();
            decreaseTierButton.ActionState = ActionButtonState.Back;
            position = Point.Half - (Point)(quitGameButton.Size / 2f);
            position.X += Point.Half.X / 2;
            position.Y += startGameButton.Size.Height;
            decreaseTierButton.Margin = new Delta.UserInterface.LayoutProperties.Margin(position.X, position.Y, 0, 0);
            decreaseTierButton.ButtonLabel.Text = "Decrease Tier";
            decreaseTierButton.Released += DecreaseTierClicked;
            Add(decreaseTierButton);

            // Tier Label
            tierLabel = new Label();
            // The label gets the centered start-button position moved right with no vertical
            // shift, for example (0.65, 0.45), which puts it between the increase button above and
            // the decrease button below.
            position = Point.Half - (Point)(startGameButton.Size / 2f);
            position.X += Point.Half.X / 2;
            tierLabel.DefaultMaterial = null;
            tierLabel.FontColor = Color.White;
            tierLabel.TextHorizontalAlignment = Delta.UserInterface.LayoutProperties.HorizontalAlignmentType.Center;
            tierLabel.Margin = new Delta.UserInterface.LayoutProperties.Margin(position.X, position.Y, 0, 0);
            tierLabel.Text = "Tier: " + selectedTier;
            Add(tierLabel);

            StartLoadingScene.PreloadAll();
            // The root scene takes its first frame (its first page opens), as it does before a
            // match is started from the menus; then this scene covers it.
            Program.RootScene.Update();
        }

        public override void Open()
        {
            base.Open();
            // Registers this scene as Program.OverrideScene. LoadingScene.Open, reached through
            // Start Game, later sets that property to itself.
            Program.OverrideScene = this;
        }

        #region Events
        private void IncreaseTierClicked(BaseControl sender)
        {
            selectedTier++;
            tierLabel.Text = "Tier: " + selectedTier;
            return;
        }

        private void DecreaseTierClicked(BaseControl sender)
        {
            // Counts down and clamps back to 1, so clicking at tier 1 leaves the tier at 1.
            selectedTier--;
            if(selectedTier <= 0)
            {
                selectedTier = 1;
            }
            tierLabel.Text = "Tier: " + selectedTier;
            return;
        }

        protected void StartGameClicked(BaseControl sender)
        {
            // Uses nextLevel as it stands, so LevelName has to be set before the click; otherwise
            // the game mode receives the empty name.
            OpenLevel(nextLevel);
        }

        private void QuitGameClicked(BaseControl sender)
        {
            Application.Quit();
        }
        #endregion

        private void OpenLevel(string levelName)
        {
            // Replaces the root scene's player list on every start, so players from an earlier run
            // are no longer in it when the new one is added.
            Program.RootScene.Players = new List<BasePlayer>();
            
            // One player of the chosen character on Team0, as a training start builds it; with no
            // character chosen, an owned one of the first hero is chosen, which the hero choice offers.
            if (Program.RootScene.CharacterData == null)
            {
                // Indexes the first HeroData here and the first ItemData below, so the
                // EquipmentManager must hold at least one of each.
                Program.RootScene.CharacterData = new CharacterData { HeroData = Program.RootScene.EquipmentManager.GetAll<HeroData>()[0], IsOwned = true };
                Program.RootScene.UserInfo.OwnedCharacters.Add(Program.RootScene.CharacterData);
                // Its item deck fills every slot with the first item.
                for (int slot = 0; slot < EquipmentManager.MaxEquipableItems; slot++)
                {
                    Program.RootScene.CharacterData.ItemIdList.Add(new UserEquipmentData { EquipmentId = Program.RootScene.EquipmentManager.GetAll<ItemData>()[0].Id });
                }
            }
            // Builds the player on Team0 from the character data, which is set by this point in
            // both cases.
            BasePlayer sp = BasePlayer.CreatePlayerAndTitan(Program.RootScene.CharacterData, UnitTeam.Team0);

            switch (selectedTier)
            {
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
                case 6:
                    break;
                case 7:
                    break;
                case 8:
                    break;
                case 9:
                    break;
            }

            // Loads the resources of the player and of its AlternativePlayer before the
            // LoadingScene gathers its own preload list.
            sp.LoadResources();
            sp.AlternativePlayer.LoadResources();

            // The multiplayer character list is set to the new, still empty list, and sp is made
            // the own character, before sp is added to that list.
            MultiplayerSystem.Instance.Characters = Program.RootScene.Players;
            MultiplayerSystem.Instance.SetOwnCharacter(sp);
            Program.RootScene.Players.Add(sp);

            // Every run starts the endless arena mode of the named level with the current player list.
            var scene = new LoadingScene(new InfiniteArenaGameMode(4, levelName), Program.RootScene.Players);
            scene.Load(); //must load first, so preloading works correctly
            // After Load, AssignReferences looks up the loaded controls such as the loading bar.
            // Open then makes the loading scene the override scene and starts its ticks.
            scene.AssignReferences();
            scene.Open();
        }
    }
}
