namespace SoulcraftArena.Components
{
	/// <summary>
	/// Groups child components and runs them all; the subclasses only choose where (client, server
	/// or both) the container and its children are handled.
	/// </summary>
	public abstract class ContainerComponent : BaseListStructureComponent
	{
		public override void Activate()
		{
			ActivateComponents(currentComponentList);
		}

		public override void Tick()
		{
			TickComponents(currentComponentList);
		}

		public override void Deactivate()
		{
			base.Deactivate();
			DeactivateComponents(currentComponentList);
		}

		public override void Render()
		{
			base.Render();
			RenderComponents(currentComponentList);
		}
	}
}
