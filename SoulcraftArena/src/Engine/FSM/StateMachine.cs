using System.Collections.Generic;
using SoulcraftArena.Entities.Units;

namespace SoulcraftArena.Engine.FSM
{
	/// <summary>
	/// Finite state machine of a unit's AI. States are registered under int ids; setting State exits
	/// the current state and enters the new one, Tick updates the current state.
	/// </summary>
	public class StateMachine
	{
		#region Fields
		private readonly BaseUnit owner;
		private readonly Dictionary<int, State> states = new Dictionary<int, State>();
		private int state;
		private State current;
		private bool started;
		#endregion

		#region Properties
		/// <summary>
		/// Id of the current state. Setting it (also to the same id) exits the current state, keeps
		/// the old id in LastState and enters the state registered under the new id; an id without a
		/// state leaves the machine without a current state.
		/// </summary>
		public int State
		{
			get
			{
				return state;
			}
			set
			{
				if (current != null)
				{
					current.OnExit();
				}
				started = true;
				LastState = state;
				state = value;
				states.TryGetValue(value, out current);
				if (current != null)
				{
					current.OnEntry();
				}
			}
		}

		/// <summary>Id of the state before the last switch.</summary>
		public int LastState { get; private set; }
		#endregion

		#region Constructor
		public StateMachine(BaseUnit setOwner)
		{
			owner = setOwner;
		}
		#endregion

		#region Methods
		public void Add(int id, State newState)
		{
			newState.Unit = owner;
			newState.StateMachine = this;
			states[id] = newState;
		}

		/// <summary>
		/// Updates the current state. Before the first switch the machine stands in state 0, which is
		/// entered on the first tick.
		/// </summary>
		public void Tick()
		{
			if (!started)
			{
				State = state;
			}
			if (current != null)
			{
				current.OnUpdate();
			}
		}
		#endregion
	}
}
