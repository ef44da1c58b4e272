using SoulcraftArena.Entities.Units;

namespace SoulcraftArena.Engine.FSM
{
	/// <summary>
	/// One state of a unit's StateMachine: entered when the machine switches to it, updated every
	/// tick while current, exited when the machine switches away.
	/// </summary>
	public abstract class State
	{
		#region Properties
		/// <summary>The unit that owns the state machine (set by StateMachine.Add).</summary>
		public BaseUnit Unit { get; internal set; }

		/// <summary>The machine this state belongs to; states switch by setting its State.</summary>
		public StateMachine StateMachine { get; internal set; }
		#endregion

		#region Methods
		public virtual void OnEntry()
		{
		}

		public virtual void OnUpdate()
		{
		}

		public virtual void OnExit()
		{
		}
		#endregion
	}
}
