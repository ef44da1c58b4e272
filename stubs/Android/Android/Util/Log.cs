// Stand-in for Android's android.util.Log: there is no logcat here, each line goes to the console.
using System;

namespace Android.Util
{
	public static class Log
	{
		public static int Error(string tag, string msg) { return Write("E", tag, msg); }
		public static int Warn(string tag, string msg) { return Write("W", tag, msg); }
		public static int Info(string tag, string msg) { return Write("I", tag, msg); }
		public static int Debug(string tag, string msg) { return Write("D", tag, msg); }

		static int Write(string level, string tag, string msg)
		{
			string line = level + "/" + tag + ": " + msg;
			Console.WriteLine(line);
			return line.Length;
		}
	}
}
