/*
 * Maps recordings onto a folder tree of root, area, device, year-month and day, holding files
 * named by start time. It lists which days of a month and which start times of a day exist on
 * disk.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace VideoFile
{
	public static class FilePath
	{
		public static string GetDatePathTimeFile( string record, string area, string device, DateTime time, string ext )
		{
			// A time of 09:30:00 on the 5th gives root/area/device/yyyyMM/05/093000.ext.
			return Path.Combine( record, area, device, time.ToString( "yyyyMM" ), time.ToString( "dd" ), time.ToString( "HHmmss" ) + "." + ext );
		}
		public static DateTime[] GetYearMonthPathDate( string record, string area, string device, DateTime time )
		{
			List<DateTime> dates = new List<DateTime>( );
			// Walks from day 1 until AddDays leaves the month. Only the day folder's existence
			// counts, so the empty extension doesn't matter.
			for( DateTime date = time.Date.AddDays( 1 - time.Day ); date.Month == time.Month; date = date.AddDays( 1 ) )
				if( Directory.Exists( Path.GetDirectoryName( GetDatePathTimeFile( record, area, device, date, "" ) ) ) )
					dates.Add( date );
			return dates.ToArray( );
		}
		public static DateTime[] GetDatePathFileInfo( string record, string area, string device, string ext, DateTime time )
		{
			List<DateTime> times = new List<DateTime>( );
			string path = Path.GetDirectoryName( GetDatePathTimeFile( record, area, device, time, ext ) );
			if( Directory.Exists( path ) )
				foreach( string file in Directory.GetFiles( path, "*." + ext ) )
				{
					DateTime start;
					// Names that are not six-digit HHmmss are skipped; 133000 becomes 13:30 on the
					// queried day.
					if( DateTime.TryParseExact( Path.GetFileNameWithoutExtension( file ), "HHmmss", null, DateTimeStyles.None, out start ) )
						times.Add( time.Date + start.TimeOfDay );
				}
			// Directory.GetFiles order is not guaranteed, hence the sort.
			times.Sort( );
			return times.ToArray( );
		}
	}
}
