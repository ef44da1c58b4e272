/*
 * Shows a visual effect on a buffed unit while the buff lasts. On a client, activation spawns the
 * named effect at a bone of the target or above its position and turns it to face along the
 * target's direction. Render then follows the target each frame and hides the effect while the
 * target is inactive, and Deactivate stops the effect. The effect and bone names are resolved from
 * component properties and are saved, cloned and streamed after the base buff fields.
 */
using Delta.Graphics.Gui.Layout;
using Delta.Graphics.Gui.Widgets;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;
using SoulcraftArena.Components;
using SoulcraftArena.Effects;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Helpers;
using SoulcraftArena.Level;
using System.IO;
using SoulcraftArenaServerDatatypes;
using SoulcraftArena.Multiplayer.Messages;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Engine;

namespace SoulcraftArena.AttributeModifiers
{
    public class EffectBuff : BaseBuff
    {
        #region Attributes

        private const string EffectNameProperty = "EffectName";

        private const string BoneNameProperty = "BoneName";

        /// <summary>
        /// Index of the bone the effect follows, or -1 to follow the unit position instead; set in
        /// Activate.
        /// </summary>
        private int boneId;

        /// <summary>
        /// Handle of the spawned effect. It is null before activation, after deactivation, or when
        /// spawning returned nothing.
        /// </summary>
        protected EditorEffect effect;

        public ParameterString EffectName
        {
            get;
            set;
        }

        public ParameterString BoneName
        {
            get;
            set;
        }

        /// <summary>
        /// Set to CasterVisibility by both constructors; any other value routes the effect through
        /// a TeamEffect on the level.
        /// </summary>
        public VisibilityType VisibilityType
        {
            get;
            set;
        }

        #endregion

        #region Methods

        public EffectBuff(ParameterString effectName, ParameterString boneName, ParameterValue setDuration, ParameterValue setModifier)
            : base(setDuration, setModifier)
        {
            EffectName = effectName;
            BoneName = boneName;

            VisibilityType = VisibilityType.CasterVisibility;
        }

        public EffectBuff()
        {
            EffectName = new ParameterString();
            BoneName = new ParameterString();

            VisibilityType = VisibilityType.CasterVisibility;
        }

        public override bool Activate(BaseUnit target)
        {
            // On the server no effect is spawned and the buff is not attached to the target at
            // all.
            if (MultiplayerSystem.IsServer)
            {
                return false;
            }

            if (base.Activate(target))
            {
                // The bone id is reset on each activation, so an empty BoneName falls back to the
                // unit position.
                boneId = -1;

                if (BoneName.Value != "")
                {
                    boneId = target.GetBoneId(BoneName.Value);
                }

                if (EffectName.Value == "")
                {
                    Log.Warning("EffectBuff: No effect name set, ask the artist.");
                    return false;
                }

                // With a bone, the effect starts at the bone matrix translation; without one, it
                // starts at the unit position plus the level's ground offset.
                effect = EditorEffect.Activate(EffectName.Value, boneId != -1 ? target.GetBoneMatrix(boneId).Translation : target.Position + SoulcraftLevel.EffectOffsetFromGround);

                if (effect != null)
                {
                    // Only the Z rotation is set, to the negated angle of the target's
                    // interpolated direction.
                    effect.Effect.Rotation = new Delta.Utilities.Datatypes.Vector(0, 0, -AngleHelper.AngleFromDirection(Target.DirectionInterpolated));

                    if (VisibilityType != VisibilityType.CasterVisibility)
                    {
                        // The TeamEffect's Caster is the buffed target, not this buff's Caster.
                        // The buff's Caster is used only to reach the level, and it must be set
                        // when the visibility type is not CasterVisibility.
                        TeamEffect teamEffect = new TeamEffect();
                        teamEffect.Caster = target;
                        teamEffect.Effect = effect;
                        teamEffect.VisibilityType = VisibilityType;

                        if (Caster.ParentLevel != null)
                        {
                            Caster.ParentLevel.AddLevelEffect(teamEffect);
                        }
                    }
                }

                // True is returned even if EditorEffect.Activate produced no effect; Render and
                // Deactivate then skip the null handle.
                return true;
            }

            return false;
        }

        public override void Render()
        {
            base.Render();

            if (Target != null && effect != null)
            {
                // While the target is inactive, the effect is hidden only if DeactivateWhenDead is
                // set; otherwise it stays visible.
                if (!Target.IsActive && DeactivateWhenDead)
                {
                    effect.Effect.IsVisible = false;
                }
                else
                {
                    effect.Effect.IsVisible = true;
                }

                // Position and rotation stop updating once the target is dead, so the effect stays
                // where the unit died.
                if (!Target.IsDead)
                {
                    // Render uses the interpolated position, while Activate used the plain
                    // position, so the effect follows the smoothed motion.
                    effect.Effect.Position = boneId != -1 ? Target.GetBoneMatrix(boneId).Translation : (Target.PositionInterpolated + SoulcraftLevel.EffectOffsetFromGround);

                    effect.Effect.Rotation = new Delta.Utilities.Datatypes.Vector(0, 0, -AngleHelper.AngleFromDirection(Target.DirectionInterpolated));
                }
            }
        }

        public override void Deactivate()
        {
            base.Deactivate();

            // Nulling the handle after stopping it keeps a second Deactivate or a later Render
            // from touching the old effect.
            if (effect != null)
            {
                effect.Deactivate();
                effect = null;
            }
        }

        public override void SetupParameters(ComponentProperties componentProperties)
        {
            base.SetupParameters(componentProperties);

            // Both names are resolved against the component properties and stored back into the
            // existing parameter objects.
            EffectName.Value = ParameterString.GetValue(EffectName, componentProperties);
            BoneName.Value = ParameterString.GetValue(BoneName, componentProperties);
        }

        public override AttributeModifier Clone()
        {
            // Only the names are cloned. The spawned effect and the bone id are not carried over,
            // and Activate sets both again.
            EffectBuff clone = base.Clone() as EffectBuff;

            clone.EffectName = this.EffectName.Clone() as ParameterString;
            clone.BoneName = this.BoneName.Clone() as ParameterString;

            return clone;
        }

        protected override bool FulFillsCondition(BuffConditionOperation operation)
        {
            // Base conditions are checked first; the effect name and visibility type are consulted
            // only when the base returns false.
            if (base.FulFillsCondition(operation))
            {
                return true;
            }

            switch (operation.ParameterName)
            {
                case BuffConditionParameterName.EffectName:
                    return operation.ConditionValue.Fulfills(EffectName.Value, operation.CheckType);
                case BuffConditionParameterName.VisibilityType:
                    return operation.ConditionValue.Fulfills(VisibilityType, operation.CheckType);
            }

            return false;
        }

        public override void GetPreloadData(LowLevelPreloadData data)
        {
            base.GetPreloadData(data);

            // Registers the effect name with the preload data.
            data.AddEffect(EffectName.Value, 3);
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode effectBuffNode = base.SaveToXml(parentNode, info);

            effectBuffNode.AddAttribute(EffectNameProperty, EffectName.ToString());
            effectBuffNode.AddAttribute(BoneNameProperty, BoneName.ToString());

            return effectBuffNode;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            EffectName = ParameterString.Parse(node.GetAttribute(EffectNameProperty));
            BoneName = ParameterString.Parse(node.GetAttribute(BoneNameProperty));
        }

        public override void WriteComponentParamsToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteComponentParamsToStream(writer, mode);

            switch (mode)
            {
                case (ReadWriteMode.AsMultiplayerState):
                    EffectName.WriteToStream(writer, ReadWriteMode.AsMultiplayerState);
                    BoneName.WriteToStream(writer, ReadWriteMode.AsMultiplayerState);
                    break;
                default:
                    break;
            }
        }

        public override void ReadComponentParamsFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadComponentParamsFromStream(reader, mode);

            switch (mode)
            {
                case (ReadWriteMode.AsMultiplayerState):
                    EffectName.ReadFromStream(reader, ReadWriteMode.AsMultiplayerState);
                    BoneName.ReadFromStream(reader, ReadWriteMode.AsMultiplayerState);
                    break;
                default:
                    break;
            }
        }

        #region Multiplayer

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            // Multiplayer state layout is NetworkId, Modifier and Duration, then EffectName and
            // BoneName; ReadFromStream must consume them in this order.
            base.WriteToStream(writer, mode);

            switch (mode)
            {
                case (ReadWriteMode.AsMultiplayerState):
                    EffectName.WriteToStream(writer, ReadWriteMode.AsMultiplayerState);
                    BoneName.WriteToStream(writer, ReadWriteMode.AsMultiplayerState);
                    break;
                default:
                    break;
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            switch (mode)
            {
                case (ReadWriteMode.AsMultiplayerState):
                    EffectName.ReadFromStream(reader, ReadWriteMode.AsMultiplayerState);
                    BoneName.ReadFromStream(reader, ReadWriteMode.AsMultiplayerState);
                    break;
                default:
                    break;
            }
        }

        #endregion

        #endregion
    }
}
