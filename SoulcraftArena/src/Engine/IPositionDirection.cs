namespace SoulcraftArena.Engine
{
	/// <summary>
	/// Something with a position and a facing direction (units, camera targets).
	/// </summary>
	public interface IPositionDirection : IPosition, IDirection
	{
	}
}
