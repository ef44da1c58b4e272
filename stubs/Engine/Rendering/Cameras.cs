// Stand-in for the Delta engine's cameras: position, target and field of view; the newest camera is the current one.
using Delta.Utilities.Datatypes;

namespace Delta.Rendering.Cameras
{
	public class BaseCamera
	{
		protected Vector target;

		protected BaseCamera()
		{
			Current = this;
		}

		/// <summary>The camera made last and not yet disposed.</summary>
		public static BaseCamera Current { get; private set; }

		public Vector Position { get; set; }
		public virtual Vector Target { get => target; set => target = value; }

		/// <summary>Unit vector from the position towards the target.</summary>
		public Vector LookDirection
		{
			get
			{
				Vector direction = Target - Position;
				float length = direction.Length;
				return length > 0 ? direction * (1f / length) : direction;
			}
		}

		/// <summary>Called once a frame for the current camera by <see cref="CameraManager"/>.</summary>
		public virtual void Run() { }

		public virtual void Dispose()
		{
			if (Current == this)
			{
				Current = null;
			}
		}
	}

	public class Camera : BaseCamera { }

	public class LookAtCamera : Camera
	{
		public LookAtCamera(Vector position) : this(position, Vector.Zero) { }

		public LookAtCamera(Vector position, Vector lookTarget)
		{
			Position = position;
			target = lookTarget;
		}

		/// <summary>Vertical field of view in radians.</summary>
		public float FOV { get; set; } = 0.785f;
		public bool IsLocked { get; set; }

		/// <summary>Rebuilds the view from position and target (there is no view to rebuild).</summary>
		public void UpdatePosition() { }
	}

	/// <summary>Runs the current camera once a frame while enabled.</summary>
	public class CameraManager
	{
		public static CameraManager Instance { get; } = new CameraManager();

		public bool IsEnabled { get; set; } = true;

		public void Run()
		{
			if (IsEnabled && BaseCamera.Current != null)
			{
				BaseCamera.Current.Run();
			}
		}
	}
}
