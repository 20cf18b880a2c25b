// Stand-in for the Unity engine and the Android device behind it: only the members that src/ uses.
// No Java VM runs here, so every AndroidJavaClass call goes to JavaSide, which the host sets.
using System;
using System.IO;

namespace UnityEngine
{
	public class Debug
	{
		public static void Log( object message )
		{
			Console.WriteLine( message );
		}
	}

	public class Application
	{
		public static string dataPath
		{
			get { return Path.TrimEndingDirectorySeparator( AppContext.BaseDirectory ); }
		}
	}

	public class MonoBehaviour
	{
	}

	public class AndroidJavaClass
	{
		/// <summary>
		/// Plays the Java class and the device: gets the class name, the method name and the
		/// arguments, and returns the Java method's answer.
		/// </summary>
		public static Func<string, string, object[], object> JavaSide;

		string className;

		public AndroidJavaClass( string className )
		{
			this.className = className;
		}

		public void CallStatic( string methodName, params object[] args )
		{
			JavaSide( className, methodName, args );
		}

		public ReturnType CallStatic<ReturnType>( string methodName, params object[] args )
		{
			return (ReturnType)JavaSide( className, methodName, args );
		}
	}
}
