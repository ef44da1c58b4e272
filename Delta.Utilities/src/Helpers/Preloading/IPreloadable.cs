namespace Delta.Utilities.Helpers.Preloading
{
	/// <summary>An object that names the content it needs, so it can be loaded ahead of use.</summary>
	public interface IPreloadable<T> where T : BasePreloadData
	{
		void GetPreloadData(T data);
	}
}
