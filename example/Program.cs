/*
 * Prints each configured area with its device names. Then it gathers the recordings for the area
 * and device given in the first two arguments, across the month of the date in the third, and
 * plays the first one found in a form. The form closes when playback ends, which ends
 * Application.Run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using IPlayer;
using Player;

namespace Example
{
	class Program
	{
		static void Main( string[] args )
		{
			foreach( KeyValuePair<string, List<string>> area in PlayerBase.GetAreaDeviceList( ) )
				Console.WriteLine( area.Key + ": " + string.Join( ", ", area.Value ) );
			List<DateTime> records = new List<DateTime>( );
			// Needs three arguments. With fewer, args[0] throws IndexOutOfRangeException after the
			// area list has already printed.
			foreach( DateTime date in PlayerBase.GetAreaDeviceMonthDates( args[0], args[1], DateTime.Parse( args[2] ) ) )
				records.AddRange( PlayerBase.GetAreaDeviceDateRecords( args[0], args[1], date ) );
			Console.WriteLine( string.Join( ", ", records ) );
			if( records.Count == 0 )
				return;
			Form form = new Form( );
			PlayerBase player = new PlayerBase( );
			form.Controls.Add( player );
			player.Open( args[0], args[1], records[0] );
			Console.WriteLine( "{0} {1} {2} {3} frames {4} fps {5}", player.Area, player.Device, player.TotalTime, player.TotalFrame, player.FrameRate, player.FrameSize );
			player.PlayerPaint += delegate( object sender, EventArgsPaint e ) { e.Graphics.DrawString( player.PlayedTime.ToString( ), form.Font, Brushes.Black, 0, 0 ); };
			player.PlayEnd += delegate { form.Close( ); };
			player.Play( );
			Application.Run( form );
		}
	}
}
