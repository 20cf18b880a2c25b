/*
 * Forwards calls from C# to static methods of one Android Java class through a single shared
 * handle, passing arguments as object arrays and reading back strings, numbers and flags. Before
 * starting a movie, it reads subtitle text in SRT form into three parallel lists of start times,
 * end times and messages. Index i in each of those lists describes the same caption.
 */
using System;
using UnityEngine;
using Prime31;
using System.Collections.Generic;

public class DeviceExtensions
{
	/// <summary>
	/// One handle is created with the type and shared by every bridge method, so each method name
	/// passed to CallStatic must exist as a static method on that Java class.
	/// </summary>
	static AndroidJavaClass integrationClass = new AndroidJavaClass( "com.dravador.warhammer.UnityPlayerCustomActivity" );

	public static void DisplaySystemMessage( string title, string message )
	{
		Debug.Log("object[] callParams = new object[]{title, message};");	
		object[] callParams = new object[]{title, message};
		Debug.Log("integrationClass.CallStatic(\"DisplaySystemMessage\", callParams);");
		integrationClass.CallStatic("DisplaySystemMessage", callParams);
	}

	public static void PlayMovie( string moviePath, string srtFile, bool isTablet, bool isMuted, bool canSkip )
	{
		ParsedSRT parsedInfo = parseSRT(srtFile);

		Debug.Log ("object[] callParams = new object[]{moviePath, " + Application.dataPath + "/}");
		// The argument order must match the Java PlayMovie parameters. The data path gets a
		// trailing slash, and the three subtitle arrays line up by index.
		object[] callParams = new object[]{moviePath, Application.dataPath + "/", parsedInfo.messages.ToArray(), parsedInfo.startTimes.ToArray(), parsedInfo.endTimes.ToArray(), isTablet, isMuted, canSkip};
		Debug.Log ("integrationClass.CallStatic(PlayMovie, callParams);");
		integrationClass.CallStatic("PlayMovie", callParams);
	}

	public static void ScreenTappedForMovie()
	{
		integrationClass.CallStatic("ScreenTapped");
	}

	public static string GetInstalledStore()
	{
		return integrationClass.CallStatic<string>("GetInstalledStore");
	}

	public static string GetAndroidID()
	{
		return integrationClass.CallStatic<string>("GetAndroidID");
	}

	public static string GetTelephonyID()
	{
		return integrationClass.CallStatic<string>("GetTelephonyID");
	}

	public class ParsedSRT
	{
		public List<double> startTimes = new List<double>();
		public List<double> endTimes = new List<double>();
		public List<string> messages = new List<string>();
	}

	public static ParsedSRT parseSRT(string input)
	{
		// Blocks are separated by a blank line; CRLF line ends are read as "\n".
		input = input.Replace("\r\n", "\n");
		// Each block is split on one blank line, for example "1\n00:00:01,000 -->
		// 00:00:02,500\nHello\nWorld", which yields start 1000, end 2500 and message
		// "Hello\nWorld".
		string[] timecodes = input.Split (new string[]{"\n\n"}, StringSplitOptions.None);
		ParsedSRT ret = new ParsedSRT();

		for(int i=0; i<timecodes.Length; i++)
		{
			Debug.Log(""+i+" = "+timecodes[i]);
			// Empty pieces, such as the one after a trailing blank line, are skipped. Any other
			// block needs an index line and a timecode line, or reading elements[1] throws.
			if ( string.IsNullOrEmpty(timecodes[i]) )
				continue;
			string[] elements = timecodes[i].Split('\n');
			string groupNumber = elements[0];
			string timecodeString = elements[1];
			string messageText = string.Empty;
			for ( int m=2; m<elements.Length; m++ )
			{
				// Text lines after the timecode are joined with "\n". A block with no text lines
				// leaves the message empty.
				if ( m > 2 )
					messageText += "\n";
				messageText += elements[m];
			}
			// The timecode line must contain " --> " with single spaces around the arrow, or
			// times[1] is out of range.
			string[] times = timecodeString.Split(new string[]{" --> "}, StringSplitOptions.None);
			string startTimeString = times[0];
			string endTimeString = times[1];
			double startTimeMs = convertTimeStringToMSDouble(startTimeString);
			double endTimeMs = convertTimeStringToMSDouble(endTimeString);

			Debug.Log("Parsed SRT group "+i+"\n"+
			"groupNumber = "+groupNumber+"\n"+
			"startTimeString = "+startTimeString+" = "+startTimeMs+"ms\n"+
			"stopTimeString = "+endTimeString+" = "+endTimeMs+" ms\n"+
			"remainingLines = "+messageText);

			// All three lists are appended together, which keeps their lengths and indexes
			// aligned.
			ret.startTimes.Add(startTimeMs);
			ret.endTimes.Add(endTimeMs);
			ret.messages.Add(messageText);
		}
		return ret;
	}

	static double convertTimeStringToMSDouble(string input)
	{
		string[] times = input.Split(':');
		
		string hours = times[0];
		string minutes = times[1];
		string secondsMs = times[2];
		
		// The milliseconds follow a comma, as in SRT. A timestamp without a comma throws when
		// reading secondsTimes[1].
		string[] secondsTimes = secondsMs.Split(',');
		string seconds = secondsTimes[0];
		string miliseconds = secondsTimes[1];
		
		double hoursDouble = double.Parse(hours);
		double minutesDouble = double.Parse(minutes);
		double secondsDouble = double.Parse(seconds);
		double milisecondsDouble = double.Parse(miliseconds);

		// For example, "01:02:03,456" gives 1*3600000 + 2*60000 + 3*1000 + 456 = 3723456 ms.
		double convertedTimeInMS = hoursDouble * 60 * 60 * 1000 + minutesDouble * 60  * 1000 + secondsDouble * 1000 + milisecondsDouble;

		return convertedTimeInMS;
	}

	public static void DisplaySystemMessageWithCallback( string title, string message, string objectName, string objectMessage )
	{
		// The order of the four values must match the Java method's parameters.
		object[] callParams = new object[]{title, message, objectName, objectMessage};
		integrationClass.CallStatic("DisplaySystemMessageWithCallback", callParams);
	}

	public static ulong FreeDiskspace()
	{
		// The Java long is cast to ulong unchecked, so a negative result would become a very large
		// value.
		return (ulong)integrationClass.CallStatic<long>("FreeDiskspace");
	}

	public static ulong FreeExternalDiskspace()
	{
		return (ulong)integrationClass.CallStatic<long>("FreeExternalDiskspace");
	}

	public static bool HasExternalStorageMounted()
	{
		return integrationClass.CallStatic<bool>("HasExternalStorageMounted");
	}

	public static string GetExternalStoragePath()
	{
		return integrationClass.CallStatic<string>("GetExternalStoragePath");
	}

	//Helper method for the Xcode log.  On Android, does nothing.
	public static void printXCodeLog( string message )
	{
		//Do nothing on Android
	}
	
	public static void printFileHandles()
	{
		//Do Nothing on Android
	}

	public static void retrieveCookie()
	{
		//Do Nothing on Android
	}
}
