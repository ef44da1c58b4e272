using System;
using Delta.Engine;
using Delta.ContentSystem.Xml;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using Delta.Rendering.Basics.Materials;
using Delta.Utilities.Datatypes;
using Delta.Rendering;
using Delta.Rendering.Basics.Models;
using Delta.Rendering.Effects;
using Delta.Rendering.IntermediateRepresentations.Elements.Models;
using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.Effects
{
	/// <summary>
	/// Effect which fades in and out a texture with animations
	/// </summary>
	public class Animation2DEffect : IPreloadable<LowLevelPreloadData>
	{
		/// <summary>
		/// Time until the fade-out effect begins
		/// </summary>
		private float fadeStartTime;
		/// <summary>
		/// Time the effect needs to fade out
		/// </summary>
		private float fadeOutTime;
		/// <summary>
		/// Indicates whether the animation is currently played or not
		/// </summary>
		private bool isPlaying;
		/// <summary>
		/// Current deactivation time (for fade out stuff)
		/// </summary>
		private float currentTime;
		/// <summary>
		/// Name of the effect material
		/// </summary>
		private string effectMaterialName;
		/// <summary>
		/// Material used in the effect
		/// </summary>
		private Material2DColored effectMaterial;
		/// <summary>
		/// The animation speed of the effect
		/// </summary>
		private float animationSpeed;
		/// <summary>
		/// Center offset in relation to the screen center
		/// </summary>
		private Point centerOffset;
		//Width of the effect
		private float width;
		/// <summary>
		/// Computed in LoadResources from the center offset at that moment; Activate(Point)
		/// moves this area to the new offset.
		/// </summary>
		private Rectangle drawArea;

		/// <summary>
		/// Create an instance of the Animation2DEffect-Class
		/// </summary>
		/// <param name="effectMaterialName">Material name of the effect</param>
		/// <param name="fadeOutTime">Time to fade-out the effect</param>
		/// <param name="fadeStartTime">Time to keep in the first time period</param>
		/// <param name="animationSpeed">Speed of the animation effect</param>
		/// <param name="centerOffset">Center offset of the effect in relation to the center of the screen</param>
		/// <param name="width">Width of the effect, height is automatically used according to dimensions of material</param>
		public Animation2DEffect(string effectMaterialName, float fadeOutTime, float fadeStartTime, float animationSpeed, Point centerOffset, float width)
		{
			this.effectMaterialName = effectMaterialName;
			this.fadeOutTime = fadeOutTime;
			this.fadeStartTime = fadeStartTime;
			this.animationSpeed = animationSpeed;
			this.centerOffset = centerOffset;
			this.width = width;
		}

		/// <summary>
		/// Activates the effect
		/// </summary>
		/// <param name="centerOffset">Center offset of the effect in relation to the center of the screen</param>
		public void Activate(Point centerOffset)
		{
			isPlaying = true;
			currentTime = 0;
			this.centerOffset = centerOffset;
			Size size = new Size(drawArea.Width, drawArea.Height);
			drawArea = new Rectangle(Screen.Area.Center - (Point)(size/2) + centerOffset, size);
			// Reset to frame 0 and restarted, so a second activation replays from the start
			// instead of resuming.
			effectMaterial.SetAnimationFrame(0);
			effectMaterial.AnimationSpeed = animationSpeed;
			effectMaterial.StopAnimation();
			effectMaterial.StartAnimation();
		}

		/// <summary>
		/// Activates the effect.
		/// </summary>
		public void Activate()
		{
			Activate(centerOffset);
		}

		/// <summary>
		/// Deactivates the effect.
		/// </summary>
		public void Deactivate()
		{
			isPlaying = false;
		}

		/// <summary>
		/// Called every update and draw cycle to update effect logic and draw the effect
		/// </summary>
		public void Update()
		{
			if (isPlaying)
			{
				// Timeline: full alpha up to fadeStartTime, a linear fade over fadeOutTime, then
				// hidden. With start 1 and fade 2, time 2 gives alpha 0.5.
				if (currentTime > fadeOutTime + fadeStartTime)
				{
					isPlaying = false;
					effectMaterial.BlendColor.A = 0;
				}
				else if (currentTime > fadeStartTime)
				{
					// A fadeOutTime of 0 divides by zero during the one tick where currentTime
					// equals the fade start exactly.
					effectMaterial.BlendColor.A = 1 - (currentTime - fadeStartTime) / fadeOutTime;
				}
				else
				{
					effectMaterial.BlendColor.A = 1;
				}
				// Drawn before the time advances, so the first frame always shows at alpha 1.
				effectMaterial.Draw(GetDrawArea(), 0);
				currentTime += Time.TickDelta;
			}
		}

		/// <summary>
		/// Loads all the resources used in the effect (loads materials and sounds)
		/// </summary>
		public void LoadResources()
		{
			if (effectMaterial == null)
			{
				effectMaterial = new Material2DColored(effectMaterialName);
				effectMaterial.DrawLayer = Delta.Rendering.Enums.RenderLayer.SeeThroughOverlay2D;
				// Both pixel sizes are divided by 1024, so the scale cancels out: height = width *
				// pixelHeight / pixelWidth. For example a 512x256 material at width 0.4 gives a
				// height of 0.2.
				float aspect = effectMaterial.PixelSize.Width / 1024;
				float height = effectMaterial.PixelSize.Height / 1024;
				Size size = new Size(width, (width/aspect) * height);
				// Centered on the screen center, shifted by centerOffset.
				drawArea = new Rectangle(Screen.Area.Center - (Point)(size/2) + centerOffset, size);
			}
		}

		public void GetPreloadData(LowLevelPreloadData data)
		{
			data.AddMaterial(effectMaterialName);
			// This material needs one extra named material preloaded as well.
			if (effectMaterialName.Equals("NewQuest"))
				data.AddMaterial("NewQuest0004");
		}

		public Rectangle GetDrawArea()
		{
			return drawArea;
		}
	}
}
