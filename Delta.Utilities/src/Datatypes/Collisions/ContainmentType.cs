namespace Delta.Utilities.Datatypes.Collisions
{
    /// <summary>
    /// Describes the spatial relationship between two bounding volumes.
    /// </summary>
	public enum ContainmentType
	{
	    /// <summary>
	    /// Disjoint is zero, so it is the default value.
	    /// </summary>
	    Disjoint,
	    Contains,
	    Intersects
	}
}
