/*
 * Base for components that own child components and pass activation, ticking, deactivation and
 * rendering down to them. Each helper does the same steps for every child: it passes on
 * ForceHandleChildComponents, skips children that IsComponentConsidered rejects, gives the child
 * this component's own ComponentProperties object, and then calls the lifecycle method. The
 * structure component itself reports ConsiderEverytime.
 */
using SoulcraftArena.Helpers;
using SoulcraftArena.Multiplayer;
using System.Collections.Generic;

namespace SoulcraftArena.Components
{
	public abstract class BaseStructureComponent : BaseComponent
	{
		public override ServerSynchronizationMode ServerSynchronizationMode
		{
			get
			{
				return ServerSynchronizationMode.ConsiderEverytime;
			}
		}

		/// <summary>
		/// A child counts if it is ConsiderEverytime, if there are no properties, or if handling is
		/// forced. It also counts unless this machine is a multiplayer client whose caster is its
		/// own character or titan. Otherwise IsActiveByServer decides: HandleByServer children run
		/// only when it is set, and HandleByClient children only when it is not. Example: on a
		/// client with its own caster and the flag false, a HandleByServer child is skipped.
		/// </summary>
		protected bool IsComponentConsidered(BaseComponent component)
		{
			if (component.ServerSynchronizationMode == ServerSynchronizationMode.ConsiderEverytime ||
				this.ComponentProperties == null || ForceHandleChildComponents)
			{
				return true;
			}

			var componentUnit = this.ComponentProperties.GetUnit(ComponentUnitType.Caster);
			var isNotServerPlayer = MultiplayerSystem.Instance.Mode != MultiplayerMode.Client ||
				componentUnit == null || !this.ComponentProperties.GetUnit(ComponentUnitType.Caster).IsOwnMultiplayerCharacterOrTitan;
			if (isNotServerPlayer)
			{
				return true;
			}

			var isActiveByServer =
				this.ComponentProperties.GetBoolean(ComponentBooleanType.IsActiveByServer);

			if (component.ServerSynchronizationMode == ServerSynchronizationMode.HandleByServer && !isActiveByServer)
			{
				return false;
			}

			if (component.ServerSynchronizationMode == ServerSynchronizationMode.HandleByClient && isActiveByServer)
			{
				return false;
			}

			return true;
		}

		protected void ActivateComponents(IList<BaseComponent> components)
		{
			foreach (var component in components)
			{
				// The flag is only copied down when it is true, so a false value here never clears
				// a child's flag that was set earlier.
				if (ForceHandleChildComponents)
				{
					component.ForceHandleChildComponents = ForceHandleChildComponents;
				}

				if (!IsComponentConsidered(component))
				{
					continue;
				}

				// Each child receives the same properties object, not a copy, so anything a child
				// writes into it is seen by its siblings and by this component.
				component.ComponentProperties = this.ComponentProperties;
				component.Activate();
			}
		}

		protected void ReactivateComponents(IList<BaseComponent> components)
		{
			foreach (var component in components)
			{
				if (ForceHandleChildComponents)
				{
					component.ForceHandleChildComponents = ForceHandleChildComponents;
				}

				if (!IsComponentConsidered(component))
				{
					continue;
				}

				component.ComponentProperties = this.ComponentProperties;
				// A child is deactivated and then activated, which restarts it from its activation
				// state.
				component.Deactivate();
				component.Activate();
			}
		}

		protected void TickComponents(IList<BaseComponent> components)
		{
			foreach (var component in components)
			{
				if (ForceHandleChildComponents)
				{
					component.ForceHandleChildComponents = ForceHandleChildComponents;
				}

				if (!IsComponentConsidered(component))
				{
					continue;
				}

				component.ComponentProperties = this.ComponentProperties;
				component.Tick();
			}
		}

		protected void DeactivateComponents(IList<BaseComponent> components)
		{
			foreach (var component in components)
			{
				if (ForceHandleChildComponents)
				{
					component.ForceHandleChildComponents = ForceHandleChildComponents;
				}

				if (!IsComponentConsidered(component))
				{
					continue;
				}

				component.ComponentProperties = this.ComponentProperties;
				component.Deactivate();
			}
		}

		protected void RenderComponents(IList<BaseComponent> components)
		{
			foreach (var component in components)
			{
				if (ForceHandleChildComponents)
				{
					component.ForceHandleChildComponents = ForceHandleChildComponents;
				}

				if (!IsComponentConsidered(component))
				{
					continue;
				}

				component.ComponentProperties = this.ComponentProperties;
				component.Render();
			}
		}
	}
}
