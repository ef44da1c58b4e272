/*
 * Builds particle effects from XML and pools them by effect name. LoadedEffects keeps the first
 * instance of each name that loaded successfully, and CreateEffectInstance clones it so the XML is
 * not read again. EffectCache keeps a queue of instances per name: Preload fills it, GetEffect
 * takes from it and ReleaseEffect returns to it, while the cached Activate rotates through it.
 * EmitterLineEffect places child effects along a line and keeps them in position on each Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SoulcraftArena.Effects;
using Delta.Rendering.Effects;
using Delta.ContentSystem.Xml;
using Delta.Utilities.Xml;
using Delta.Engine;
using Delta.Utilities.Datatypes;
using SoulcraftArena.Engine;
using Delta.Utilities.Helpers;
using Delta.Rendering.Effects.Emitters;
using Delta.Rendering.Basics.Models;
using Delta.Rendering.Basics.Materials;
using Delta.Rendering.Disk;

namespace SoulcraftArena.Effects
{
	public class EditorEffect
	{
		public ParticleEffect Effect { get; set; }
		public string SoundName { get; set; }
		public float SoundVolume { get; set; }
		public bool LoadSuccessful { get; protected set; }
		#region Effect Cache
		private const string EffectKeyword = "Effect";
		private const string EmitterKeyword = "Emitter";

		private const string SoundNameKeyword = "SoundName";
		private const string SoundVolumeKeyword = "SoundVolume";
		private const string KillWhenFinishedProperty = "KillWhenFinished";

		/// <summary>
		/// The cached Activate dequeues and then re-enqueues. GetEffect removes an instance until
		/// ReleaseEffect puts it back.
		/// </summary>
		private static Dictionary<string, Queue<EditorEffect>> EffectCache = new Dictionary<string, Queue<EditorEffect>>();
		private static Dictionary<string, EditorEffect> LoadedEffects = new Dictionary<string,EditorEffect>();
		/// <summary>
		/// Preload stops at this count, and the cached Activate adds new instances only while the
		/// queue is below it.
		/// </summary>
		private const int EffectCacheCount = 40;

		private bool isLineEffect;
		public static EditorEffect CreateEffectInstance(string effectName)
		{
			EditorEffect alreadyloadedeffect;
			if (LoadedEffects.TryGetValue(effectName, out alreadyloadedeffect))
			{
				return alreadyloadedeffect.Clone();
			}
			else
			{
				return new EditorEffect(effectName);
			}
		}

		/// <summary>
		/// Held by reference and shared with clones, which rebuild their emitters from it.
		/// </summary>
		private IList<SavedEffectVariables> savedEffectVariables;

		#endregion
		private EditorEffect()
		{

		}


		public EditorEffect(string effectName, bool isLineEffect = false)
		{
			this.isLineEffect = isLineEffect;

			// Created before Load runs, because Load adds the parsed emitters to it.
			Effect = isLineEffect ? new EmitterLineEffect(effectName) : new ParticleEffect(effectName);

			//Load was not successful!
			LoadSuccessful = false;
			SoundName = "";

			// A name ending in .xml or containing a path separator is read as a file. Any other
			// name is looked up as XML content.
			if (effectName.EndsWith(".xml") || effectName.Contains("/") || effectName.Contains("\\"))
			{
				XmlNode documentNode = XmlNode.LoadFile(effectName);
				Load(documentNode, effectName);
			}
			else
			{
				XmlContent xmlContent = new XmlContent(effectName);
				Load(xmlContent.XmlData, effectName);
			}
			// Only the first successful plain (non-line) load is kept as the template for clones.
			if (!isLineEffect && !LoadedEffects.ContainsKey(effectName) && LoadSuccessful)
				LoadedEffects.Add(effectName, this);
		}

		public static void Preload(string effectName, int requiredNum)
		{
			Queue<EditorEffect> ec;
			if (!EffectCache.TryGetValue(effectName, out ec))
			{
				//Create it!
				ec = new Queue<EditorEffect>();
				EffectCache.Add(effectName, ec);
			}
			// Meshes and materials are drawn only when this name's queue started out empty.
			bool createAMesh = ec.Count == 0;
			EditorEffect eff = null;
			if (ec.Count > 0)
				eff = ec.Peek();


			// Fills the queue up to the smaller of requiredNum and 40. With 2 queued and
			// requiredNum 5, three are added, each cloned from the one before it. After a failed
			// load, every new instance is constructed again instead.
			while (!(ec.Count >= requiredNum || ec.Count >= EffectCacheCount))
			{
				if (eff != null && eff.LoadSuccessful)
					eff = eff.Clone();
				else
					eff = new EditorEffect(effectName);
				ec.Enqueue(eff);
			}
			if (createAMesh)
				PreloadMeshAndMaterial(eff);
		}
		/// <summary>
		/// Draws each emitter's model, or its material at x = -1000 or in a 0.001-wide rectangle,
		/// once ahead of real use.
		/// </summary>
		private static void PreloadMeshAndMaterial(EditorEffect effect)
		{
			int emitterCount = effect.Effect.EmitterCount;
			for (int i = 0; i < emitterCount; i++)
			{
				SpawnEmitter em = effect.Effect.GetEmitter(i);
				if (em.AssociatedModel == null)
				{
					Material3DColored m = em.ParticleMaterial as Material3DColored;
					if (m != null)
						m.Draw(new Vector(-1000, 0, 0), Size.One, 0);
					else
					{
						Material2DColored m2 = em.ParticleMaterial as Material2DColored;
						if (m2 != null)
							m2.Draw(new Rectangle(0, 0, 0.001f, 0.001f), 0);
					}
				}
				else
				{
					em.AssociatedModel.DrawCentered();
				}
			}
		}



		private void Load(XmlNode documentNode, string effectName)
		{
			if (documentNode != null)
			{
				// Only a root element named Effect is read. Any other root leaves LoadSuccessful
				// false and adds no emitters.
				if (documentNode.Name.Equals(EffectKeyword))
				{
					XmlInfo xmlInfo = new XmlInfo(documentNode);

					Effect.KillWhenFinished = bool.Parse(documentNode.GetAttribute(
						KillWhenFinishedProperty, false
						));

					savedEffectVariables =
						xmlInfo.ListFromXml<SavedEffectVariables>(documentNode, EffectKeyword);

					//Load the sound name
					string t_SoundName = documentNode.GetAttribute(SoundNameKeyword, false), t_SoundVolume = documentNode.GetAttribute(SoundVolumeKeyword, false);
					// Sound is set only when both name and volume are given. The volume uses
					// invariant culture, so "0.5" parses the same in every locale.
					if (!t_SoundName.Equals("") && !t_SoundVolume.Equals(""))
					{
						SoundName = t_SoundName;
						SoundVolume = float.Parse(t_SoundVolume, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
					}

					foreach (SavedEffectVariables savedVariables in savedEffectVariables)
					{
						Effect.Add(SavedEffectVariables.AddEmitter(savedVariables));
					}
					xmlInfo.LoadSaveFinished();

					LoadSuccessful = true;
				}
			}
		}
		/// <summary>
		/// The instance is taken out of the queue and should come back through ReleaseEffect. If
		/// the queue is missing or empty, a new instance is created, a warning is logged and
		/// nothing is added to the cache.
		/// </summary>
		public static EditorEffect GetEffect(string effectName)
		{

			EditorEffect eff = null;
			Queue<EditorEffect> q = null;
			EffectCache.TryGetValue(effectName, out q);
			if (q != null && q.Count > 0)
			{
				if (q.Peek().Effect.IsActive)
					Log.Warning("Effect used with Activate and GetEffect! Only use it with one method! Name: " + effectName);
				eff = q.Dequeue();
			}
			else
			{
				eff = CreateEffectInstance(effectName);
				Log.Warning(LogCategory.LoadingFailed, 8, "EditorEffect.Get: Effect not found in cache: " + effectName, true);
			}
			return eff;
		}
		/// <summary>
		/// Enqueues under the effect's own name, creating the queue if needed, with no upper limit.
		/// </summary>
		public static void ReleaseEffect(EditorEffect effect)
		{
			effect.Effect.Deactivate();
			Queue<EditorEffect> q;
			if (EffectCache.TryGetValue(effect.Effect.Name, out q))
			{
				//Add it!
				q.Enqueue(effect);
			}
			else
			{
				q = new Queue<EditorEffect>();
				q.Enqueue(effect);
				EffectCache.Add(effect.Effect.Name, q);
			}
		}
		public static void Activate(EditorEffect effect, Vector position)
		{


			if (effect == null || effect.Effect == null)
				return;
			// An effect that is already running is deactivated first, so it restarts at the new
			// position. The sound plays on every activation.
			if (effect.Effect.IsActive)
				effect.Effect.Deactivate();
			effect.Effect.Activate(position);

			if (effect.SoundName != "")
				Sound.Play(effect.SoundName, effect.SoundVolume);
		}
		public static EditorEffect Activate(string effectName, Vector position)
		{
			return Activate(effectName, position, true);
		}

		public static EditorEffect Activate(string effectName, Vector position, bool useCache, bool isLineEffect = false)
		{
			if (effectName == null || effectName == "")
			{
				Log.Warning("Trying to activate invalid effect! (name was null or empty)");
				return null;
			}
			EditorEffect eff = null;

			// These instances are never cached. Line effects are always built by the constructor,
			// so their Effect is an EmitterLineEffect.
			if (!useCache || isLineEffect)
			{
				eff = isLineEffect ? new EditorEffect(effectName, true) : CreateEffectInstance(effectName);
			}
			else
			{
				Queue<EditorEffect> q;
				if (EffectCache.TryGetValue(effectName, out q))
				{

					// A new instance is created when the queue is empty, or when its front is
					// still active and the queue is below 40. Otherwise the front is reused even
					// if it is active and gets restarted. Either way the instance goes to the
					// back, so with 40 active instances the oldest one restarts.
					if (q.Count == 0 || (q.Peek().Effect.IsActive && q.Count < EffectCacheCount))
						eff = CreateEffectInstance(effectName);
					else
						eff = q.Dequeue();



					q.Enqueue(eff);
				}
				else
				{
					eff = CreateEffectInstance(effectName);
					q = new Queue<EditorEffect>();
					q.Enqueue(eff);
					EffectCache.Add(effectName, q);
				}
			}
			Activate(eff, position);


			return eff;
		}

		public void Deactivate()
		{
			Effect.Deactivate();
		}
		/// <summary>
		/// Builds a new effect with the same name, copies KillWhenFinished and the sound, and
		/// re-adds emitters from the shared saved variables. Returns null if this instance never
		/// loaded.
		/// </summary>
		public EditorEffect Clone()
		{
			string n = Effect != null ? Effect.Name : "";
			if (!LoadSuccessful)
			{
				Log.Warning("Failed to clone an unloaded effect '" + n + "'.");
				return null;
			}
			if (n == "")
			{
				Log.Warning("Failed to clone an effect with no specific name.");
			}
			EditorEffect clone = new EditorEffect();
			clone.Effect = isLineEffect ? new EmitterLineEffect(n) : new ParticleEffect(n);
			clone.LoadSuccessful = false;
			clone.Effect.KillWhenFinished = Effect.KillWhenFinished;
			clone.SoundName = SoundName;
			clone.SoundVolume = SoundVolume;
			if (savedEffectVariables != null)
			{
				foreach (SavedEffectVariables savedVariables in savedEffectVariables)
				{
					clone.Effect.Add(SavedEffectVariables.AddEmitter(savedVariables));
				}
				clone.savedEffectVariables = savedEffectVariables;
			}
			clone.LoadSuccessful = true;
			return clone;
		}
	}

	public class EmitterLineEffect : ParticleEffect
	{
		private EditorEffect[] effects;
		private float currentDot;
		private bool moveFromStartToEnd;

		public Vector StartPosition { get; set; }
		public Vector EndPosition { get; set; }

		/// <summary>
		/// Starts the line effect at startPosition, then one cached child per step at evenly spaced
		/// points that stop short of endPosition. With 4 steps these are at 0, 0.25, 0.5 and 0.75
		/// of the way.
		/// </summary>
		public static EditorEffect Activate(string effectName,
			Vector startPosition, Vector endPosition, int steps)
		{
			EditorEffect effect;
			effect = EditorEffect.Activate(effectName, startPosition, true, true);
			// Line effects are always created fresh, so Effect is an EmitterLineEffect.
			EmitterLineEffect lineEffect = effect.Effect as EmitterLineEffect;
			lineEffect.StartPosition = startPosition;
			lineEffect.EndPosition = endPosition;
			lineEffect.effects = new EditorEffect[steps];
			for (int i = 0; i < steps; i++)
			{
				float progress = (float)i / (float)steps;
				Vector t = startPosition + (endPosition - startPosition) * progress;
				EditorEffect newEffect = EditorEffect.Activate(effectName,
					t);
				lineEffect.effects[i] = newEffect;
			}
			return effect;
		}

		public EmitterLineEffect(string setEffectName)
			: base(setEffectName)
		{
		}

		/// <summary>
		/// Stops the children's emitters before deactivating itself.
		/// </summary>
		public override void Deactivate()
		{
			if (effects != null)
			{
				for (int i = 0; i < effects.Length; i++)
				{
					if (effects[i] != null)
						effects[i].Effect.StopEmitters();
				}
			}
			base.Deactivate();
		}

		/// <summary>
		/// Each run restarts any child that has finished and moves the active ones. As a result,
		/// changing StartPosition or EndPosition moves the whole line.
		/// </summary>
		public override void Run()
		{
			if (effects == null)
				return;
			if (!IsActive)
				return;
			for (int i = 0; i < effects.Length; i++)
			{
				if (effects[i] != null)
				{
					float progress = (float)i / (float)effects.Length;
					Vector location = StartPosition + (EndPosition - StartPosition) * progress;
					if (effects[i].Effect.IsActive == false)
					{
						EditorEffect.Activate(effects[i], location);
					}
					else
					{
						effects[i].Effect.Position = location;
					}
				}
			}
		}
	}
}
