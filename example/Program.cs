// Plays the host's part: Unity, which loads the managers and calls the scripts, and the Android
// device, whose Java activity answers every call of DeviceExtensions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class Example
{
	// The device's state, as its Java activity answers the queries.
	static Dictionary<string, object> device = new Dictionary<string, object>
	{
		{ "GetInstalledStore", "GooglePlay" },
		{ "GetAndroidID", "5f1c2a9be04d7c31" },
		{ "GetTelephonyID", "356938035643809" },
		{ "FreeDiskspace", 2147483648L },
		{ "FreeExternalDiskspace", 17179869184L },
		{ "HasExternalStorageMounted", true },
		{ "GetExternalStoragePath", "/storage/emulated/0" },
	};

	public static void Main( string[] args )
	{
		AndroidJavaClass.JavaSide = ( className, methodName, callArgs ) =>
		{
			Console.WriteLine( "Java: " + methodName + "(" + string.Join( ", ", callArgs.Select( show ) ) + ")" );
			object answer;
			device.TryGetValue( methodName, out answer );
			return answer;
		};

		// Unity creates the managers when the scene loads.
		EtceteraManager etceteraManager = new EtceteraManager();
		EtceteraTwoManager etceteraTwoManager = new EtceteraTwoManager();

		DeviceExtensions.DisplaySystemMessage( "Welcome", "The campaign begins." );
		DeviceExtensions.PlayMovie( "intro.mp4", File.ReadAllText( args[0] ), false, false, true );
		DeviceExtensions.ScreenTappedForMovie();
		DeviceExtensions.DisplaySystemMessageWithCallback( "Quit", "Leave the campaign?", etceteraManager.GetType().Name, "OnQuitAnswered" );

		Console.WriteLine( "GetInstalledStore = " + DeviceExtensions.GetInstalledStore() );
		Console.WriteLine( "GetAndroidID = " + DeviceExtensions.GetAndroidID() );
		Console.WriteLine( "GetTelephonyID = " + DeviceExtensions.GetTelephonyID() );
		Console.WriteLine( "FreeDiskspace = " + DeviceExtensions.FreeDiskspace() );
		Console.WriteLine( "FreeExternalDiskspace = " + DeviceExtensions.FreeExternalDiskspace() );
		Console.WriteLine( "HasExternalStorageMounted = " + DeviceExtensions.HasExternalStorageMounted() );
		Console.WriteLine( "GetExternalStoragePath = " + DeviceExtensions.GetExternalStoragePath() );

		// Unity destroys the managers when the scene ends.
		etceteraManager.OnDestroy();
		etceteraTwoManager.OnDestroy();
	}

	// An argument on one line: strings quoted with their line ends shown as \n, arrays element by element.
	static string show( object arg )
	{
		if ( arg is string )
			return "\"" + ((string)arg).Replace( "\n", "\\n" ) + "\"";
		if ( arg is IEnumerable )
			return "[" + string.Join( ", ", ((IEnumerable)arg).Cast<object>().Select( show ) ) + "]";
		return "" + arg;
	}
}
