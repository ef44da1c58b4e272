// Stand-in for Mono.Android's Android.OS: Bundle and Parcel keep what is written to them in memory; IBinder is
// the remote end of a bound service.
using System.Collections.Generic;
using Android.Runtime;

namespace Android.OS
{
	// Callers pass 0 for both.
	public enum TransactionFlags { }

	public enum ParcelableWriteFlags { }

	public interface IBinder : IJavaObject
	{
		bool Transact(int code, Parcel data, Parcel reply, TransactionFlags flags);
	}

	public interface IParcelable : IJavaObject { }

	public interface IParcelableCreator : IJavaObject
	{
		Java.Lang.Object CreateFromParcel(Parcel source);
	}

	public sealed class Bundle : Java.Lang.Object, IParcelable
	{
		Dictionary<string, object> values = new Dictionary<string, object>();

		public static IParcelableCreator Creator { get; } = new BundleCreator();

		public void PutStringArrayList(string key, IList<string> value)
		{
			values[key] = value == null ? null : new List<string>(value);
		}

		public IList<string> GetStringArrayList(string key) { return Get(key) as IList<string>; }
		public int GetInt(string key, int defaultValue) { return Get(key) is int value ? value : defaultValue; }
		public IParcelable GetParcelable(string key) { return Get(key) as IParcelable; }
		public void WriteToParcel(Parcel dest, ParcelableWriteFlags flags) { dest.Write(new Dictionary<string, object>(values)); }

		object Get(string key)
		{
			values.TryGetValue(key, out object value);
			return value;
		}

		sealed class BundleCreator : Java.Lang.Object, IParcelableCreator
		{
			public Java.Lang.Object CreateFromParcel(Parcel source)
			{
				return new Bundle { values = source.Read() as Dictionary<string, object> ?? new Dictionary<string, object>() };
			}
		}
	}

	public sealed class Parcel : Java.Lang.Object
	{
		readonly List<object> data = new List<object>();
		int position;

		public static Parcel Obtain() { return new Parcel(); }

		public void WriteInterfaceToken(string interfaceName) { Write(interfaceName); }
		public void WriteInt(int val) { Write(val); }
		public void WriteString(string val) { Write(val); }
		public int ReadInt() { return Read() is int value ? value : 0; }
		public string ReadString() { return Read() as string; }

		// A reply starts with 0, or with an error code and a message that is thrown here.
		public void ReadException()
		{
			int code = ReadInt();
			if (code != 0)
			{
				throw new System.InvalidOperationException(ReadString());
			}
		}

		public void Recycle()
		{
			data.Clear();
			position = 0;
		}

		internal void Write(object value) { data.Add(value); }

		// Reading past the end gives 0/null, as on Android.
		internal object Read()
		{
			return position < data.Count ? data[position++] : null;
		}
	}
}
