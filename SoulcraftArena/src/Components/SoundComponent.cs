/*
 * Plays one randomly chosen sound from a configured list when the component is activated or
 * deactivated, on clients only. Activate starts it unless PlayAtSkillEnd is set; Deactivate then
 * either plays it without looping (PlayAtSkillEnd) or stops the running instance unless
 * PlaySoundTillEnd says to let it finish. Each playback rolls against RandomChance, varies pitch
 * by up to PitchVariance, and scales volume by the distance to the local player's unit unless the
 * sound is global. The settings round-trip through XML attributes, the socket stream in Full mode,
 * Clone and preload registration.
 */
using Delta.Multimedia;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using SoulcraftArena.Multiplayer;
using SoulcraftArenaServerDatatypes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace SoulcraftArena.Components
{

    public class SoundComponent : BaseComponent
    {

        private const string SoundNameKeyWord = "SoundName";
        private const string PlaySoundTillEndKeyWord = "PlaySoundTillEnd";
        private const string VolumeKeyWord = "Volume";
        private const string LoopSoundKeyWord = "LoopSound";
        private const string GlobalSoundKeyWord = "GlobalSound";
        private const string RandomChanceKeyWord = "RandomChance";
        private const string PitchKeyword = "Pitch";
        private const string PitchVarianceKeyword = "PitchVariance";
        private const string PlayAtSkillEndKeyword = "PlayAtSkillEnd";

        #region member

        private List<string> soundNameList;
        /// <summary>
        /// Handle of the last sound started here; Deactivate passes it to Engine.Sound.Stop.
        /// </summary>
        private Delta.Multimedia.Sound sound;
        private float Volume;

        private bool LoopSound;
        private ParameterBoolean PlaySoundTillEnd;
        private bool GlobalSound;
        /// <summary>
        /// Fraction from 0 to 1 of activations that actually play; the constructor and LoadFromXml
        /// default it to 1.
        /// </summary>
        private float RandomChance;
        public float Pitch { get; set; }
        public float PitchVariance { get; set; }

        public bool PlayAtSkillEnd { get; set; }

        #endregion

        #region constructor

        public SoundComponent()
        {
            RandomChance = 1;
            soundNameList = new List<string>();
            PlaySoundTillEnd = new ParameterBoolean();
        }

        #endregion

        #region Tick & Activate & Deactivate

        public override void Tick()
        {
        }

        public override void Activate()
        {
            if (!this.PlayAtSkillEnd)
            {
                // Looping is allowed here because Deactivate can stop this instance later.
                StartSoundInstanceScaleVolume(true);
            }
        }

        /// <summary>
        /// On the server the method does nothing, so no sound handle is stored there.
        /// </summary>
        private void StartSoundInstanceScaleVolume(bool allowLoop)
        {
            if (!MultiplayerSystem.IsServer)
            {
                // RandomInt(1, 101) yields 1..100, so a RandomChance of 0.25 plays the sound when
                // the roll is 1..25, a quarter of the time; 1 always plays it and 0 never
                // does.
                if (RandomHelper.RandomInt(1, 101) <= RandomChance * 100)
                {
                    // Picks one configured name at random, with every list entry a possible
                    // choice.
                    int index = RandomHelper.RandomInt(0, soundNameList.Count);
                    float volumeScale = 1.0f;
                    // For example a Pitch of 1 and a PitchVariance of 0.1 give a pitch between 0.9
                    // and 1.1.
                    float pitch = this.Pitch + RandomHelper.RandomFloat(-PitchVariance, PitchVariance);

                    Entities.Units.BaseUnit unit = ComponentProperties.GetUnit(ComponentUnitType.Caster);
                    Entities.Units.Player.BasePlayer ownCharacter = MultiplayerSystem.Instance.OwnCharacter.ActivePlayerUnit;
                    // Volume falls off with distance only when both the caster and the local
                    // player's unit exist and the sound is not global; otherwise the full Volume
                    // is used.
                    if (unit != null && ownCharacter != null && !GlobalSound)
                    {
                        volumeScale = Engine.Sound.GetVolume(Vector.Distance(unit.Position, ownCharacter.Position));
                    }

                    // The final loop flag needs both LoopSound and the caller's permission, so an
                    // end-of-skill sound never loops.
                    this.sound = Engine.Sound.Play(soundNameList[index], Volume * volumeScale, LoopSound && allowLoop, pitch);
                }
            }
        }

        public override void Deactivate()
        {
            base.Deactivate();

            // With PlayAtSkillEnd the sound is started here, and no Stop call is made, so it
            // always plays out.
            if (this.PlayAtSkillEnd)
            {
                StartSoundInstanceScaleVolume(false);
            }
            else if (!ParameterBoolean.GetValue(PlaySoundTillEnd, this.ComponentProperties, false))
            {
                // Stops the instance started by Activate unless PlaySoundTillEnd evaluates to true
                // for the current component properties.
                Engine.Sound.Stop(this.sound);
            }
        }

        #endregion

        #region XML

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode result = base.SaveToXml(parentNode, info);

            // Joins the names with ", ", which LoadFromXml undoes by splitting on commas and
            // removing spaces.
            string names = "";

            foreach (string entry in soundNameList)
            {
                if (names == "")
                {
                    names = names + entry;
                }
                else
                {
                    names = names + ", " + entry;
                }
            }

            result.AddAttribute(SoundNameKeyWord, names);
            result.AddAttribute(PlaySoundTillEndKeyWord, this.PlaySoundTillEnd.ToString());
            result.AddAttribute(LoopSoundKeyWord, this.LoopSound.ToString());
            result.AddAttribute(VolumeKeyWord, this.Volume.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(GlobalSoundKeyWord, this.GlobalSound.ToString());
            result.AddAttribute(RandomChanceKeyWord, this.RandomChance.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(PitchKeyword, this.Pitch.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(PitchVarianceKeyword, this.PitchVariance.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(PlayAtSkillEndKeyword, this.PlayAtSkillEnd.ToString(CultureInfo.InvariantCulture));

            return result;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            // Splitting an empty attribute yields a list holding one empty name.
            List<string> names = new List<string>(node.GetAttribute(SoundNameKeyWord, false).Split(','));
            this.soundNameList = names;

            for (int i = 0; i < this.soundNameList.Count; i++)
            {
                // Removes every space, not only the ones after commas, so spaces inside a name are
                // dropped too.
                this.soundNameList[i] = this.soundNameList[i].Replace(" ", string.Empty);
            }
            this.PlaySoundTillEnd = ParameterBoolean.Parse(node.GetAttribute(PlaySoundTillEndKeyWord));
            // Volume, LoopSound and GlobalSound are parsed with no fallback for an empty value,
            // unlike the attributes below.
            this.Volume = float.Parse(node.GetAttribute(VolumeKeyWord), CultureInfo.InvariantCulture.NumberFormat);
            this.LoopSound = bool.Parse(node.GetAttribute(LoopSoundKeyWord));
            this.GlobalSound = bool.Parse(node.GetAttribute(GlobalSoundKeyWord));
            String randomChanceString = node.GetAttribute(RandomChanceKeyWord);

            // An empty RandomChance attribute means always play, as does the constructor's
            // default.
            if (randomChanceString != "")
            {
                this.RandomChance = float.Parse(randomChanceString, CultureInfo.InvariantCulture.NumberFormat);
            }
            else
            {
                this.RandomChance = 1;
            }

            string pitchString = node.GetAttribute(PitchKeyword);
            if (!pitchString.Equals(""))
            {
                this.Pitch = float.Parse(pitchString, CultureInfo.InvariantCulture.NumberFormat);
            }
            else
            {
                this.Pitch = 1;
            }

            string pitchVarianceString = node.GetAttribute(PitchVarianceKeyword);
            if (!pitchVarianceString.Equals(""))
            {
                this.PitchVariance = float.Parse(pitchVarianceString, CultureInfo.InvariantCulture.NumberFormat);
            }
            else
            {
                this.PitchVariance = 0;
            }

            string playAtSkillEndString = node.GetAttribute(PlayAtSkillEndKeyword);
            if (!playAtSkillEndString.Equals(""))
            {
                this.PlayAtSkillEnd = bool.Parse(playAtSkillEndString);
            }
            else
            {
                this.PlayAtSkillEnd = false;
            }
        }

        #endregion

        #region Socket

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // Fields are written in a fixed order that ReadFromStream repeats exactly; the name
            // list goes as a count followed by each name.
            if (mode == ReadWriteMode.Full)
            {
                PlaySoundTillEnd.WriteToStream(writer, mode);
                writer.Write(LoopSound);
                writer.Write(Volume);
                writer.Write(GlobalSound);
                writer.Write(RandomChance);

                writer.Write(soundNameList.Count);
                foreach(string name in soundNameList )
                {
                    writer.Write(name);
                }

                writer.Write(Pitch);
                writer.Write(PitchVariance);
                writer.Write(PlayAtSkillEnd);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.Full)
            {
                PlaySoundTillEnd.ReadFromStream(reader, mode);
                LoopSound = reader.ReadBoolean();
                Volume = reader.ReadSingle();
                GlobalSound = reader.ReadBoolean();
                RandomChance = reader.ReadSingle();


                // Names are appended to whatever list is already held, so the list is not emptied
                // before reading.
                int num = reader.ReadInt32();
                for (int i = 0; i < num; i+=1)
                {
                    soundNameList.Add(reader.ReadString());
                }

                Pitch = reader.ReadSingle();
                PitchVariance = reader.ReadSingle();
                PlayAtSkillEnd = reader.ReadBoolean();
            }
        }

        #endregion

        #region clone

        public override BaseComponent Clone()
        {
            SoundComponent result = base.Clone() as SoundComponent;

            // The clone gets the same list instance, so any later change to the names shows in
            // both objects.
            result.soundNameList = this.soundNameList;
            result.PlaySoundTillEnd = this.PlaySoundTillEnd.Clone() as ParameterBoolean;
            result.Volume = this.Volume;
            result.LoopSound = this.LoopSound;
            result.GlobalSound = this.GlobalSound;
            result.RandomChance = this.RandomChance;
            result.Pitch = this.Pitch;
            result.PitchVariance = this.PitchVariance;
            result.PlayAtSkillEnd = this.PlayAtSkillEnd;

            return result;
        }

        #endregion

        #region preload
        /// <summary>
        /// Registers every configured sound name so it can be loaded before playback.
        /// </summary>
        public override void GetPreloadData(LowLevelPreloadData data)
        {
            base.GetPreloadData(data);

            foreach (string soundName in soundNameList)
            {
                data.AddSound(soundName);
            }
        }
        #endregion
    }
}
