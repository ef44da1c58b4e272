/*
 * Renders the in-game minimap. Apply binds the panel to a player's level and takes the map image
 * and world bounds from its game mode. UpdateControl then rebuilds each icon list from the level's
 * entities on every update, and DrawControl scales and draws those icons in layers and moves the
 * camera frame. The visibility rules at the end decide which units reach the map: enemies must be
 * unconcealed and seen by the local character, while own-team units, heal pickups and towers pass
 * more easily. Without an Apply that carries a level, no icons are built.
 */
using System.Collections.Generic;
using Delta.Rendering.Cameras;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.LayoutProperties;
using Delta.UserInterface.Materials;
using Delta.Utilities.Datatypes;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Enemies;
using SoulcraftArena.Entities.Units.Enemies.LaneCreeps;
using SoulcraftArena.Entities.Units.Enemies.Towers;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Level;
using SoulcraftArena.Multiplayer;
using Soulcraft.Entities.Environment;
using Color = Delta.Utilities.Datatypes.Color;
using SoulcraftArena.Engine;

namespace SoulcraftArena.UI.InGame
{
    public class MinimapPanel : Panel
    {
        private SoulcraftLevel parentLevel;

        /// <summary>
        /// The icon lists are rebuilt from scratch in UpdateControl and read by DrawControl;
        /// keeping them separate lets drawing stack them in layers.
        /// </summary>
        private List<MiniMapIcon> playerBorderIconList;
        private List<MiniMapIcon> playerIconList;
        private List<MiniMapIcon> unitIconList;
        private List<MiniMapIcon> towerIconList;
        private List<MiniMapIcon> healEntityIconList;
        
        private Panel minimapCameraBorderPanel;

        private Material unitDotMaterial;
        private Material healDotMaterial;
        private Material towerMaterial;
        private Material nexusTowerMaterial;

        /// <summary>
        /// World-to-map bounds from the game mode: Left and Top are subtracted from a position, and
        /// the result is divided by twice Right or Bottom (see UpdateControl).
        /// </summary>
        private Margin minimapMargin;

        private Material ownPlayerBorderMaterial;
        private Material alliedPlayerBorderMaterial;
        private Material enemyPlayerBorderMaterial;

        public MinimapPanel() : this(false)
        {
        }

        public MinimapPanel(bool constructFromContent) : base(constructFromContent)
        {
            parentLevel = null;
            playerBorderIconList = new List<MiniMapIcon>();
            playerIconList = new List<MiniMapIcon>();
            unitIconList = new List<MiniMapIcon>();
            towerIconList = new List<MiniMapIcon>();
            healEntityIconList = new List<MiniMapIcon>();

            // Only panels built in code create and add the camera frame here.
            if (!constructFromContent)
            {
                minimapCameraBorderPanel = new Panel
                {
                    Identifier = "IngameMinimapCameraBorder",
                    HandleInput = false,
                    Dynamic = true,
                    DefaultMaterial = new Material("IngameMinimapCameraBorder")
                };
                Add(minimapCameraBorderPanel);
            }

            unitDotMaterial = new Material("ItemdotFull");
            healDotMaterial = new Material("healthSmall");
            towerMaterial = new Material("TowerIcon");
            nexusTowerMaterial = new Material("TowerBigIcon");

            ownPlayerBorderMaterial = new Material("MapheroYellow", Color.White);
            alliedPlayerBorderMaterial = new Material("MapheroBlue", Color.White);
            enemyPlayerBorderMaterial = new Material("MapheroRed", Color.White);
        }

        public void Apply(BasePlayer player)
        {
            // A null player clears the level, which makes UpdateControl skip all of its work.
            parentLevel = player?.ParentLevel;

            playerBorderIconList.Clear();
            healEntityIconList.Clear();
            playerIconList.Clear();
            towerIconList.Clear();
            unitIconList.Clear();

            // The name is cleared first, so a panel applied without a level shows no stale map
            // image.
            DefaultMaterial.Name = "";

            if (parentLevel != null)
            {
                DefaultMaterial.Name = parentLevel.GameMode.MiniMapMaterialName;
                minimapMargin = parentLevel.GameMode.MiniMapMargin;
            }
        }

        protected override void UpdateControl()
        {
            base.UpdateControl();

            if (parentLevel == null)
            {
                return;
            }

            playerBorderIconList.Clear();
            healEntityIconList.Clear();
            playerIconList.Clear();
            towerIconList.Clear();
            unitIconList.Clear();

            // Visibility is judged against the local character's active unit; when there is none,
            // the lists stay empty.
            var ownPlayer = MultiplayerSystem.Instance.OwnCharacter.ActivePlayerUnit;

            if (ownPlayer != null)
            {
                parentLevel.ForEachEntity(
                    entity =>
                    {
                    // Heal pickups pass the unit filter explicitly, even though it would reject
                    // them as non-units.
                    var healEntity = entity as HealPlayerEntity;

                    // exclude unit from minimap if it is not visible (to own player) or if it is not active on map (or a heal entity)
                    if (IsEntityNotConsideredAsUnit(entity, ownPlayer) && healEntity == null)
                        {
                        return true;
                        }

                    var unit = entity as BaseEnemy;
                    var player = entity as BasePlayer;

                    Material iconMaterial = null;

                    // Normalizes the world position: with Left -50 and Right 50, X = -50 gives 0,
                    // X = 0 gives 0.5 and X = 50 gives 1. Y uses Top and Bottom the same way.
                    var entityX = (entity.Position.X - minimapMargin.Left) / (minimapMargin.Right * 2);
                    var entityY = (entity.Position.Y - minimapMargin.Top) / (minimapMargin.Bottom * 2);

                    // Both axes are mirrored: a normalized 0 lands on the panel's right or bottom
                    // edge, and 1 on its left or top edge.
                    var iconPosition = DrawArea.TopLeft + new Point(DrawArea.Width - entityX * DrawArea.Width, DrawArea.Height - entityY * DrawArea.Height);

                    if (healEntity != null)
                    {
                        // Heal entities that have been picked up are left off the map.
                        if (!healEntity.IsPickedUp)
                        {
                            healEntityIconList.Add(new MiniMapIcon(healDotMaterial, iconPosition));
                        }
                    }
                    else if (unit != null)
                    {
                        // Falls back to the generic dot when the unit defines no minimap material.
                        iconMaterial = unit.MinimapInfo != null && unit.MinimapInfo.Material != null ? unit.MinimapInfo.Material : unitDotMaterial;
                        var tower = entity as Tower;
                        var nexusTower = entity as AngelNexusTower;
                        var daemonNexusTower = entity as DaemonNexusTower;

                        if (tower != null)
                        {
                            MiniMapIcon towerIcon = null;
                            // Both nexus types use the large tower icon. Any tower shows a health
                            // bar only if it does not ignore energy consumption.
                            if (nexusTower != null || daemonNexusTower != null)
                                towerIcon = new MiniMapIconTower(nexusTowerMaterial, iconPosition, tower, !tower.IgnoreEnergyConsumption);
                            else
                                towerIcon = new MiniMapIconTower(towerMaterial, iconPosition, tower, !tower.IgnoreEnergyConsumption);

                            towerIconList.Add(towerIcon);
                        }
                        else
                        {
                            // Enemies that are not towers get a health bar only when they are lane
                            // bots.
                            unitIconList.Add(new MiniMapIconUnit(iconMaterial, iconPosition, unit, unit is LaneBot));
                        }

                        return true;
                    }
                    else if (player != null)
                    {
                        // Dead players get neither an icon nor a border.
                        if (player.IsDead)
                        {
                            return true;
                        }

                        var isAlternativePlayer = false;

                        if (player.MinimapInfo != null)
                        {
                            // A blinking player switches to its alternative icon name, or to the
                            // dot when that name is empty; otherwise its own minimap material is
                            // used.
                            if (player.BlinkOnMinimap)
                            {
                                // use alternative minimap icon if it is defined
                                if (!player.AlternativeMinimapIconName.Equals(""))
                                {
                                    iconMaterial = new Material(player.AlternativeMinimapIconName);
                                }
                                else
                                {
                                    iconMaterial = unitDotMaterial;
                                }
                            }
                            else
                            {
                                iconMaterial = player.MinimapInfo.Material != null ? player.MinimapInfo.Material : unitDotMaterial;
                            }
                        }

                        // copy icon from an alternative player
                        else if (player.AlternativePlayer != null)
                        {
                            // A player without minimap info borrows its alternative player's
                            // material, and the icon below is then bound to that alternative
                            // player, so size, blinking and health bar come from it.
                            iconMaterial = player.AlternativePlayer.MinimapInfo.Material != null ? player.AlternativePlayer.MinimapInfo.Material : unitDotMaterial;
                            isAlternativePlayer = true;
                        }
                        else
                        {
                            iconMaterial = unitDotMaterial;
                        }

                        Material borderMaterial = null;

                        // Team0 players get the allied border and Team1 players the enemy border,
                        // whatever the local team is; any other team leaves the border material
                        // null.
                        if (player.Team == UnitTeam.Team0)
                        {
                            borderMaterial = alliedPlayerBorderMaterial;
                        }
                        else if (player.Team == UnitTeam.Team1)
                        {
                            borderMaterial = enemyPlayerBorderMaterial;
                        }

                        var isOwn = player == ownPlayer;

                        // The local player has no health bar and is drawn 20% larger, while its
                        // border keeps the unscaled size, so the icon is bigger than its frame.
                        var playerIcon = new MiniMapIconPlayer(iconMaterial, iconPosition, isAlternativePlayer ? player.AlternativePlayer : player, !isOwn);
                        playerIcon.AdditionalSizeModifier = isOwn ? 0.2f : 0;
                        var playerBorder = new MiniMapIcon(borderMaterial, iconPosition);
                        playerBorder.Size = playerIcon.Size;

                        playerIconList.Add(playerIcon);
                        playerBorderIconList.Add(playerBorder);

                        return true;
                    }

                    return true;
                    });
            }
        }

        protected override void DrawControl()
        {
            base.DrawControl();

            // draw, order here is important!
            foreach (var iconTower in towerIconList)
            {
                // Scale is reapplied on every draw so icons follow ScaleOrientationFactor. Towers
                // are drawn first and are covered by everything drawn after them.
                iconTower.UpdateScaleFactor(ScaleOrientationFactor);
                iconTower.Draw();
            }
            foreach (var iconUnit in unitIconList)
            {
                iconUnit.UpdateScaleFactor(ScaleOrientationFactor);
                iconUnit.Draw();
            }
            foreach (var iconEntity in healEntityIconList)
            {
                iconEntity.UpdateScaleFactor(ScaleOrientationFactor);
                iconEntity.Draw();
            }
            foreach (var iconPlayer in playerIconList)
            {
                iconPlayer.UpdateScaleFactor(ScaleOrientationFactor);
                iconPlayer.Draw();
            }
            foreach (var iconPlayerBorder in playerBorderIconList)
            {
                // Borders are drawn last so they sit over the player icons.
                iconPlayerBorder.UpdateScaleFactor(ScaleOrientationFactor);
                iconPlayerBorder.Draw();
            }

            // update camera border            
            if (BaseCamera.Current != null)
            {
                // The frame has a fixed size. The offset below subtracts its scaled half-size, so
                // the frame is centered on the camera target using the same mirrored mapping as
                // the icons.
                minimapCameraBorderPanel.Size = new Size(0.035f, 0.0225f);

                // set this values according to the world size
                var x = (BaseCamera.Current.Target.X - minimapMargin.Left) / (minimapMargin.Right * 2);
                var y = (BaseCamera.Current.Target.Y - minimapMargin.Top) / (minimapMargin.Bottom * 2);

                var drawPoint = DrawArea.TopLeft + new Point(DrawArea.Width - x * DrawArea.Width - minimapCameraBorderPanel.Size.WidthHalf * ScaleOrientationFactor,
                    DrawArea.Height - y * DrawArea.Height - minimapCameraBorderPanel.Size.HeightHalf * ScaleOrientationFactor);

                // The frame is positioned through the left and top of its margin.
                minimapCameraBorderPanel.Margin = new Margin(drawPoint.X, drawPoint.Y, 0, 0);
            }
        }

        private bool IsEntityNotConsideredAsUnit(BaseEntity entity, BasePlayer ownPlayer)
        {
            var unit = entity as BaseUnit;
            // Returns true to hide the entity: non-units, inactive or dead units, and enemy-team
            // units that are stealthed or not seen by the local character. Active, living own-team
            // units are always kept.
            return (unit == null) || !unit.IsActive || unit.IsDead ||
                // do not show entity if it is not visible to own player and is an enemy
                   (unit.Team != ownPlayer.Team && (IsConcealed(unit) || !OwnPlayerHasVisual(unit)));
        }

        private bool OwnPlayerHasVisual(BaseUnit unit)
        {
            // Any one of these grants sight: being a tower, having the Revealed buff, playing the
            // 5v5 deathmatch mode, or being unhidden while the unit's visible-to-player memory
            // holds the local character. && binds tighter than ||, so IsHidden only gates the
            // memory check.
            return unit as BaseTower != null || 
                    unit.StatProperties.HasBuff(BuffType.Revealed) ||
                    MultiplayerSystem.Instance.GameMode == SoulcraftArenaServerDatatypes.MatchmakingGameMode.Mode5v5Deathmatch ||
                    !unit.IsHidden && unit.ShortTermMemory.ContainsObject<BasePlayer>((int)Memory.MemoryCategoryType.VisibleToPlayer, MultiplayerSystem.Instance.OwnCharacter);
        }

        public bool IsConcealed(BaseUnit unit)
        {
            // Revealed overrides Stealth, so a stealthed unit that has been revealed does not
            // count as concealed.
            return unit.StatProperties.HasBuff(BuffType.Stealth) && !unit.StatProperties.HasBuff(BuffType.Revealed);
        }
    }
}
