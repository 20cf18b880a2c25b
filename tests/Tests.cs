/*
 * Uses xUnit to check three things about DeviceExtensions: it passes each call to the Java side
 * with the right method name and arguments, it turns SRT subtitle text into parallel arrays, and
 * it returns what the Java side answers. Three tests replace the static AndroidJavaClass.JavaSide
 * delegate with a fake that records or answers calls. One test captures the console to read a
 * manager's log. Another connects an IrcTcpClient to a local listener.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Meebey.SmartIrc4net;
using UnityEngine;
using Xunit;

// The Java side and the console are shared by every test, so they run one at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

public class DeviceExtensionsTests
{
	/// <summary>
	/// Name and arguments of the last call that reached the fake Java side; each call overwrites
	/// them.
	/// </summary>
	string method;
	object[] args;

	/// <summary>
	/// Installs a fake Java side that records into method and args and always answers null.
	/// </summary>
	void recordJavaSide()
	{
		AndroidJavaClass.JavaSide = ( className, methodName, callArgs ) =>
		{
			method = methodName;
			args = callArgs;
			return null;
		};
	}

	[Fact]
	public void PlayMovieHandsTheJavaSideTheCuesAsParallelArrays()
	{
		recordJavaSide();
		DeviceExtensions.PlayMovie( "intro.mp4", "1\n00:00:01,000 --> 00:00:02,500\nHello\nthere\n\n2\n01:02:03,450 --> 01:02:04,000\nBye\n\n", true, false, true );

		Assert.Equal( "PlayMovie", method );
		// Cues reach Java as parallel arrays of texts, start times and end times in milliseconds;
		// 01:02:03,450 gives 1*3600000 + 2*60000 + 3*1000 + 450 = 3723450.
		Assert.Equal( new object[]{ "intro.mp4", Application.dataPath + "/", new[]{ "Hello\nthere", "Bye" }, new[]{ 1000.0, 3723450.0 }, new[]{ 2500.0, 3724000.0 }, true, false, true }, args );
	}

	[Fact]
	public void ParseSRTReadsCRLFAndGivesAnEmptyMessageForNoTextButRejectsAPeriodBeforeTheMilliseconds()
	{
		Assert.Equal( new[]{ "Hello\nthere", "Bye" }, DeviceExtensions.parseSRT( "1\r\n00:00:01,000 --> 00:00:02,500\r\nHello\r\nthere\r\n\r\n2\r\n00:00:03,000 --> 00:00:04,000\r\nBye\r\n\r\n" ).messages );
		Assert.Equal( new[]{ "" }, DeviceExtensions.parseSRT( "1\n00:00:01,000 --> 00:00:02,000" ).messages );
		// A period in place of the comma before the milliseconds makes parsing throw
		// IndexOutOfRangeException instead of giving a cue.
		Assert.Throws<IndexOutOfRangeException>( () => DeviceExtensions.parseSRT( "1\n00:00:01.000 --> 00:00:02.000\nHi" ) );
	}

	[Fact]
	public void DialogsAndTheTapReachTheJavaSide()
	{
		recordJavaSide();
		DeviceExtensions.DisplaySystemMessage( "Title", "Text" );
		Assert.Equal( "DisplaySystemMessage", method );
		Assert.Equal( new object[]{ "Title", "Text" }, args );

		DeviceExtensions.DisplaySystemMessageWithCallback( "Title", "Text", "EtceteraManager", "OnClosed" );
		Assert.Equal( "DisplaySystemMessageWithCallback", method );
		Assert.Equal( new object[]{ "Title", "Text", "EtceteraManager", "OnClosed" }, args );

		DeviceExtensions.ScreenTappedForMovie();
		Assert.Equal( "ScreenTapped", method );
		Assert.Empty( args );
	}

	[Fact]
	public void QueriesReturnWhatTheJavaSideAnswers()
	{
		Dictionary<string, object> device = new Dictionary<string, object>
		{
			{ "GetInstalledStore", "store" }, { "GetAndroidID", "android" }, { "GetTelephonyID", "phone" },
			{ "FreeDiskspace", 5000000000L }, { "FreeExternalDiskspace", 7L },
			{ "HasExternalStorageMounted", true }, { "GetExternalStoragePath", "/sdcard" },
		};
		// Answers by dictionary lookup, so a query that is not listed throws KeyNotFoundException.
		AndroidJavaClass.JavaSide = ( className, methodName, callArgs ) => device[methodName];

		Assert.Equal( "store", DeviceExtensions.GetInstalledStore() );
		Assert.Equal( "android", DeviceExtensions.GetAndroidID() );
		Assert.Equal( "phone", DeviceExtensions.GetTelephonyID() );
		// The fake answers with a long above the 32-bit range, and the query must return the same
		// value as a ulong.
		Assert.Equal( 5000000000UL, DeviceExtensions.FreeDiskspace() );
		Assert.Equal( 7UL, DeviceExtensions.FreeExternalDiskspace() );
		Assert.True( DeviceExtensions.HasExternalStorageMounted() );
		Assert.Equal( "/sdcard", DeviceExtensions.GetExternalStoragePath() );
	}
}

public class ManagerAndClientTests
{
	[Fact]
	public void EtceteraTwoManagerOnDestroyLogsItsOwnStackTrace()
	{
		// Debug.Log writes to Console.Out, so the log is captured by swapping the writer and
		// restoring it afterwards.
		TextWriter original = Console.Out;
		StringWriter console = new StringWriter();
		Console.SetOut( console );
		new EtceteraTwoManager().OnDestroy();
		Console.SetOut( original );

		string log = console.ToString();
		Assert.StartsWith( "EtceteraTwoManager destroyed! from here: ", log );
		Assert.Contains( nameof( EtceteraTwoManagerOnDestroyLogsItsOwnStackTrace ), log );
		// The line that AbstractManager.OnDestroy logs must not appear.
		Assert.DoesNotContain( "EtceteraTwoManager destroyed" + Environment.NewLine, log );
	}

	[Fact]
	public void IrcTcpClientShowsItsConnectedSocket()
	{
		// Port 0 lets the system choose a free port, which is then read back from LocalEndpoint.
		TcpListener listener = new TcpListener( IPAddress.Loopback, 0 );
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		using ( IrcTcpClient client = new IrcTcpClient() )
		{
			client.Connect( IPAddress.Loopback, port );
			Assert.True( client.Socket.Connected );
			Assert.Equal( port, ((IPEndPoint)client.Socket.RemoteEndPoint).Port );
		}
		listener.Stop();
	}
}
