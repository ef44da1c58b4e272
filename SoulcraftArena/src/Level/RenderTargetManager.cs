/*
 * Builds the render targets used for scene post-processing, but only when advanced shader features
 * are enabled; otherwise every field stays null. The scene renders at full resolution, and a
 * visibility target renders at quarter size. A PostScreen2D material combines the two as its
 * diffuse and fog-of-war maps.
 */
using Delta.Rendering;
using Delta.Rendering.Basics.Materials;
using Delta.ContentSystem.Graphics;
using Delta.Utilities.Datatypes;
using Delta.Engine;
using Delta.Graphics;

namespace SoulcraftArena.Level
{
  public class RenderTargetManager
  {
    public Material2D FinalSceneImage = null;
    public RenderToTexture SceneRT = null;
    public RenderToTexture VisibilityRT = null;
    public Material2D FoWSceneImage = null;
    private Size scaledScreenSize;

    public RenderTargetManager()
    {
      if (Settings.UseAdvancedShaderFeatures)
      {
        SceneRT = RenderToTexture.Create(Settings.Resolution, true, false, false);
        // The visibility target is a quarter of the screen in each axis: 1280x720 gives 320x180.
        scaledScreenSize = Settings.Resolution * 0.25f;
        VisibilityRT = RenderToTexture.Create(scaledScreenSize, false, false, false);
        VisibilityRT.ClearColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        FoWSceneImage = new Material2D(VisibilityRT, "TexturedShader2D");

        FinalSceneImage = new Material2D(new MaterialData { DiffuseMapName = "ShieldMasterDiffuse", ShaderName = "PostScreen2D" });
        FinalSceneImage.DiffuseMap = SceneRT;
        FinalSceneImage.FogOfWarMap = VisibilityRT;
        // The blur step is one eighth of the scaled size, inverted: for 320x180 the offset is
        // (1/40, 1/22.5), that is (0.025, ~0.044).
        FinalSceneImage.BlurKernelOffset = new Vector(1f / (scaledScreenSize.Width * 0.125f), 1f / (scaledScreenSize.Height * 0.125f), 0f);
      }
    }

    public void Render()
    {
    }

    public void Dispose()
    {
      // Both targets can be null when advanced features are off, so each is checked before
      // disposal.
      if (SceneRT != null)
        SceneRT.DisposeTexture();
      if (VisibilityRT != null)
        VisibilityRT.DisposeTexture();
    }
  }
}
