/*
 * xUnit tests that run PlayerBase against configuration and recordings expected on disk. They
 * cover listing, the days and start times found, file properties after opening, speed changes
 * under each play state, seeking in three units, and paint and end events during real playback.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

using Player;

namespace Tests
{
	public class PlayerBaseTests
	{
		private DateTime first = new DateTime( 2026, 12, 5, 9, 30, 0 );
		/// <summary>
		/// xUnit makes a new instance per test, so each test starts with a fresh player.
		/// </summary>
		private PlayerBase player = new PlayerBase( );

		[Fact]
		public void ListsAreasAndDevices( )
		{
			Assert.Equal( new string[] { "Hall", "Gate" }, PlayerBase.GetAreaDeviceList( ).Keys );
			Assert.Equal( new string[] { "Cam1", "Cam2" }, PlayerBase.GetAreaDeviceList( )["Hall"] );
		}

		[Fact]
		public void FindsMonthDates( )
		{
			Assert.Equal( new DateTime[] { first.Date, first.Date.AddDays( 13 ) }, PlayerBase.GetAreaDeviceMonthDates( "Hall", "Cam1", first ) );
			Assert.Empty( PlayerBase.GetAreaDeviceMonthDates( "Hall", "Cam1", first.AddMonths( -1 ) ) );
		}

		[Fact]
		public void FindsDateRecords( )
		{
			Assert.Equal( new DateTime[] { first, first.AddHours( 4.5 ) }, PlayerBase.GetAreaDeviceDateRecords( "Hall", "Cam1", first ) );
		}

		[Fact]
		public void OpensAndCloses( )
		{
			player.Open( "Hall", "Cam1", first.AddHours( 4.5 ) );
			Assert.Equal( TimeSpan.FromSeconds( 3 ), player.TotalTime );
			Assert.Equal( 30u, player.TotalFrame );
			Assert.Equal( 10u, player.FrameRate );
			Assert.Equal( new Size( 80, 60 ), player.FrameSize );
			player.Close( );
			// After Close, Play is expected to fail. Opening a minute with no recording is
			// expected to return false rather than throw.
			Assert.False( player.Play( ) );
			Assert.False( player.Open( "Hall", "Cam1", first.AddMinutes( 1 ) ) );
			Assert.Throws<ApplicationException>( delegate { player.Open( "Gate", "Cam9", first ); } );
		}

		[Fact]
		public void PlaysByStateRules( )
		{
			player.Open( "Hall", "Cam1", first );
			player.Play( );
			player.Slow( );
			player.Pause( );
			player.Slow( );
			// Slow while paused is expected to be ignored: Play then Slow gives -1, and the paused
			// Slow keeps it. Continue and two Fasts then reach 1.
			Assert.Equal( -1, player.Speed );
			player.Continue( );
			player.Fast( );
			player.Fast( );
			Assert.Equal( 1, player.Speed );
			player.Stop( );
			Assert.Equal( 0, player.Speed );
		}

		[Fact]
		public void Seeks( )
		{
			player.Open( "Hall", "Cam1", first );
			player.PlayPosition = 0.5f;
			Assert.Equal( TimeSpan.FromSeconds( 1 ), player.PlayedTime );
			player.FrameNumber = 2;
			Assert.Equal( 0.2f, player.PlayPosition );
			player.PlayedTime = TimeSpan.FromMilliseconds( 1500 );
			// The seeks above imply 2 s at 5 fps. Frame 7 fits the 1.5 s set just before, so a
			// position above 1 is expected to be ignored.
			player.PlayPosition = 1.5f;
			Assert.Equal( 7u, player.FrameNumber );
		}

		[Fact]
		public void PaintsAndEnds( )
		{
			int paints = 0, ends = 0;
			player.PlayerPaint += delegate { paints++; };
			player.PlayEnd += delegate { ends++; };
			player.Open( "Gate", "Cam1", new DateTime( 2026, 12, 1, 12, 0, 0 ) );
			player.Play( );
			// DoEvents pumps the message queue for 3 seconds so that message-driven playback can
			// advance on this thread.
			for( DateTime limit = DateTime.Now.AddSeconds( 3 ); DateTime.Now < limit; )
				Application.DoEvents( );
			Assert.True( paints > 0 );
			Assert.Equal( 1, ends );
		}
	}
}
