/*
 * Plays a named visual effect on clients at a point offset along the component's direction and
 * keeps it following that point. Activate does nothing on the server. On clients it ends any
 * effect still held, places a new or reused effect at TargetPosition plus Direction times the
 * offset, and seeds a two-entry offset history. Tick appends the current offset each tick, and
 * Render moves the effect using the interpolated position, direction and offset. DeactivateRender
 * ends the effect and hands unmanaged instances back through ReleaseEffect.
 */
using System;
using System.Globalization;
using System.IO;
using Delta.Rendering.Effects;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;
using SoulcraftArena.Effects;
using SoulcraftArena.Engine.Interpolators;
using SoulcraftArena.Helpers;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Engine;
using SoulcraftArenaServerDatatypes;
using Delta.Engine;

namespace SoulcraftArena.Components
{
    public class NativeEffectComponent : BaseComponent
    {
        private const string EffectNameProperty = "EffectName";
        private const string OffsetProperty = "Offset";
        private const string KillProperty = "Kill";

        /// <summary>
        /// Fallback handed to the EffectName lookup in both Activate and GetPreloadData.
        /// </summary>
        private const string DefaultEffectName = "LevelUp";
        /// <summary>
        /// Fallback handed to the Offset lookup wherever the offset is resolved in this class.
        /// </summary>
        private const float DefaultOffset = 2.5f;

        /// <summary>
        /// Effect currently held. It is null until Activate places one and again after
        /// DeactivateRender, and Render and DeactivateRender skip their work while it is null.
        /// </summary>
        protected EditorEffect effect = null;

        /// <summary>
        /// Keeps the newest two offsets (capacity 2) so Render can blend between the previous and
        /// the current tick with FloatInterpolator.
        /// </summary>
        private DataHistory<float> offsetHistory;

        public ParameterString EffectName { get; set; }
        public ParameterValue Offset { get; set; }
        public ParameterBoolean Kill { get; set; }

        /// <summary>
        /// When true, every Activate takes a new effect from EditorEffect.Activate. When false, one
        /// instance is fetched once, reused by later activations, and stepped and drawn in Render.
        /// </summary>
        public bool IsManaged { get; set; }

        public NativeEffectComponent()
        {
            EffectName = new ParameterString();
            Offset = new ParameterValue();
            Kill = new ParameterBoolean();

            offsetHistory = new DataHistory<float>(2, new FloatInterpolator());
        }

        public override void Activate()
        {
            Profiler.BeginProfile(ProfileTickType.String);

            // The server skips effect placement and the offset history entirely.
            if (!MultiplayerSystem.IsServer)
            {
                // Activating again while an effect is still held ends the old one first: with Kill
                // true it is deactivated, otherwise only its emitters are stopped.
                if (effect != null)
                {
                    if (ParameterBoolean.GetValue(Kill, ComponentProperties, false))
                    {
                        effect.Deactivate();
                    }
                    else
                    {
                        effect.Effect.StopEmitters();
                    }
                }

                string effectName = ParameterString.GetValue(EffectName, ComponentProperties, DefaultEffectName);
                // An empty resolved name places no effect, but the offset history is still reset
                // below.
                if (effectName != "")
                {
                    // Example: TargetPosition (4,0,0), Direction (0,1,0) and an offset of 2.5 left
                    // unchanged by the Offset multiplier place the effect at (4,2.5,0). The
                    // rotation set below is the negated direction angle about Z.
                    Vector position = ComponentProperties.GetVector(ComponentVectorType.TargetPosition) + ComponentProperties.GetVector(ComponentVectorType.Direction) * ComponentProperties.GetMultiplier(ParameterValue.GetValue(Offset, ComponentProperties, DefaultOffset), ComponentMultiplierType.Offset);

                    if (IsManaged)
                    {
                        effect = EditorEffect.Activate(effectName, position);
                    }
                    else
                    {
                        // An unmanaged instance is fetched only once and flagged unmanaged on the
                        // effect itself. DeactivateRender checks that flag to decide whether to
                        // release it.
                        if (effect == null)
                        {
                            effect = EditorEffect.GetEffect(effectName);
                            ((Delta.Rendering.Effects.Effect)effect.Effect).IsManaged = IsManaged;
                        }
                        
                        EditorEffect.Activate(effect, position);
                    }

                    ((Delta.Rendering.Effects.Effect)effect.Effect).Rotation = new Vector(0, 0, -AngleHelper.AngleFromDirection(ComponentProperties.GetVector(ComponentVectorType.Direction)));
                }

                // Restarts the history from the activation offset so Render does not blend against
                // a value left over from an earlier activation.
                offsetHistory.Clear();
                offsetHistory.Add(ComponentProperties.GetMultiplier(ParameterValue.GetValue(Offset, ComponentProperties, DefaultOffset), ComponentMultiplierType.Offset));
            }

            Profiler.EndProfile(ProfileTickType.String);
        }

        public override void Tick()
        {
            Profiler.BeginProfile(ProfileTickType.String);

            // Appends the current offset each tick. The history keeps only the newest two values
            // for Render to blend.
            offsetHistory.Add(ComponentProperties.GetMultiplier(ParameterValue.GetValue(Offset, ComponentProperties, DefaultOffset), ComponentMultiplierType.Offset));

            Profiler.EndProfile(ProfileTickType.String);
        }

        public override void Render()
        {
            base.Render();

            // Uses the interpolated position and direction, with the offset blended by
            // Time.TickToRenderAdvance, so the effect moves smoothly between ticks.
            if (effect != null)
            {
                ((Delta.Rendering.Effects.Effect)effect.Effect).Position = ComponentProperties.GetVector(ComponentVectorType.TargetPositionInterpolated) + ComponentProperties.GetVector(ComponentVectorType.DirectionInterpolated) * offsetHistory.Interpolate(Time.TickToRenderAdvance);
                ((Delta.Rendering.Effects.Effect)effect.Effect).Rotation = new Vector(0, 0, -AngleHelper.AngleFromDirection(ComponentProperties.GetVector(ComponentVectorType.DirectionInterpolated)));

                // Unmanaged effects are stepped and drawn here; this method does not run managed
                // ones.
                if (!IsManaged)
                {
                    ((Delta.Rendering.Effects.Effect)effect.Effect).Run();
                    ((Delta.Rendering.Effects.Effect)effect.Effect).Render();
                }
            }
        }

        public override void Deactivate()
        {
            base.Deactivate();
        }

        public override void DeactivateRender()
        {
            if (effect != null)
            {
                // Same Kill rule as in Activate: deactivate the effect outright or only stop its
                // emitters.
                if (ParameterBoolean.GetValue(Kill, ComponentProperties, false))
                {
                    effect.Deactivate();
                }
                else
                {
                    effect.Effect.StopEmitters();
                }

                // Reads the flag stored on the effect, set when it was fetched unmanaged, so only
                // those instances go back through ReleaseEffect.
                if (!((Delta.Rendering.Effects.Effect)effect.Effect).IsManaged)
                {
                    EditorEffect.ReleaseEffect(effect);
                }
                // Clearing the field makes the next unmanaged Activate fetch a fresh instance
                // instead of reusing a released one.
                effect = null;
            }
        }

        public override Delta.Utilities.Xml.XmlNode SaveToXml(Delta.Utilities.Xml.XmlNode parentNode, Delta.Utilities.Xml.XmlInfo info)
        {
            var node = base.SaveToXml(parentNode, info);
            NumberFormatInfo numberInfo = CultureInfo.InvariantCulture.NumberFormat;

            // Each parameter is stored in its ToString form, a '$' or '!' name or the literal,
            // which the matching Parse calls in LoadFromXml read back.
            node.AddAttribute(EffectNameProperty, EffectName.ToString());
            node.AddAttribute(OffsetProperty, Offset.ToString());
            node.AddAttribute(KillProperty, Kill.ToString());

            return node;
        }

        public override void LoadFromXml(Delta.Utilities.Xml.XmlNode node, Delta.Utilities.Xml.XmlInfo info)
        {
            base.LoadFromXml(node, info);
            NumberFormatInfo numberInfo = CultureInfo.InvariantCulture.NumberFormat;

            EffectName = ParameterString.Parse(node.GetAttribute(EffectNameProperty, false));
            Offset = ParameterValue.Parse(node.GetAttribute(OffsetProperty, false));
            Kill = ParameterBoolean.Parse(node.GetAttribute(KillProperty, false));
        }

        public override void WriteToStream(BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // Parameters are written only in Global mode and in this order, which ReadFromStream
            // must follow.
            if (mode == ReadWriteMode.Global)
            {
                EffectName.WriteToStream(writer, mode);
                Offset.WriteToStream(writer, mode);
                Kill.WriteToStream(writer, mode);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.Global)
            {
                EffectName.ReadFromStream(reader, mode);
                Offset.ReadFromStream(reader, mode);
                Kill.ReadFromStream(reader, mode);
            }
        }

        public override void GetPreloadData(SoulcraftArena.Engine.LowLevelPreloadData data)
        {
            base.GetPreloadData(data);

            // Registers one instance of the resolved effect name with the preload data.
            string effectName = ParameterString.GetValue(EffectName, ComponentProperties, DefaultEffectName);
            data.AddEffectCount(effectName, 1);
        }

        public override BaseComponent Clone()
        {
            var component = base.Clone() as NativeEffectComponent;

            component.EffectName = EffectName.Clone() as ParameterString;
            component.Offset = Offset.Clone() as ParameterValue;
            component.Kill = Kill.Clone() as ParameterBoolean;
            // IsManaged is copied so the clone handles its effect the same way.
            component.IsManaged = IsManaged;

            return component;
        }
    }
}
