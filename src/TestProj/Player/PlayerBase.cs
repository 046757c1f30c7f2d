/*
 * Plays recorded mp4 files for an area and device at a given time inside a WinForms control,
 * loading the playback engine by reflection from that device's configuration. Open resolves the
 * configuration, creates or reuses the IPlayerSDK instance, builds the file path and opens it
 * against this control's window handle. The info properties return zero or empty values unless the
 * engine reports Opened, and every playback command returns false while no engine exists. A custom
 * window message stops playback and raises PlayEnd, and engine paints are re-raised as
 * PlayerPaint.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

using IConfig;
using IPlayer;
using VideoConfig;
using VideoFile;

namespace Player
{
	public class PlayerBase : UserControl, IPlayerBase
	{
		private IContainer components = null;
		private DateTime startTime = new DateTime( );
		private string area = string.Empty;
		private string device = string.Empty;
		private IConfigInfo configInfo;
		private IPlayerSDK player;
		public PlayerBase( )
		{
			InitializeComponent( );
		}
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose( );
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent( )
		{
			components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}

		/// <summary>
		/// Static lookups go straight to the shared configuration singleton, so they work before
		/// any control is opened.
		/// </summary>
		public static Dictionary<string, List<string>> GetAreaDeviceList( )
		{
			return FileConfigReader.SingleConfig.GetAreaDeviceList( );
		}
		public static DateTime[] GetAreaDeviceMonthDates( string area, string device, DateTime time )
		{
			// The device's "record" setting is the root that FilePath searches for recordings.
			string record = FileConfigReader.SingleConfig[area, device]["record"];
			return FilePath.GetYearMonthPathDate( record, area, device, time );
		}
		public static DateTime[] GetAreaDeviceDateRecords( string area, string device, DateTime time )
		{
			string record = FileConfigReader.SingleConfig[area, device]["record"];
			return FilePath.GetDatePathFileInfo( record, area, device, "mp4", time );
		}
		/// <summary>
		/// Loads the assembly from a path, finds the type by full name and calls its parameterless
		/// constructor; any failure along the way is rethrown as ApplicationException with the
		/// original as inner exception.
		/// </summary>
		private object CreateType( string assemblyFile, string typename )
		{
			try
			{
				Assembly assembly = Assembly.LoadFrom( assemblyFile );
				Type type = assembly.GetType( typename );
				ConstructorInfo info = type.GetConstructor( new Type[] {} );
				return info.Invoke( null );
			}
			catch( Exception e )
			{
				throw new ApplicationException( string.Format( "Load Assembly {0} Type {1} Failed!|Initialize", assemblyFile, typename ), e );
			}
		}

		/// <summary>
		/// Set as the engine's PaintCallback in Open, so engine drawing reaches subscribers through
		/// PlayerPaint.
		/// </summary>
		private void PlayerPaintCall( Graphics graphics )
		{
			OnPlayerPaint( new EventArgsPaint( graphics ) );
		}

		protected virtual void OnPlayerPaint( EventArgsPaint e )
		{
			if( PlayerPaint != null )
				PlayerPaint( this, e );
		}
		protected IConfigInfo ConfigInfo
		{
			get{ return configInfo; }
		}
		protected IPlayerSDK Player
		{
			get{ return player; }
		}
		protected override void WndProc (ref Message m)
		{
			const int StopPlay = 0x1111;
			// On this message the engine is stopped, the control repainted and PlayEnd raised with
			// null args; every message, this one included, still goes to the base handler.
			if( m.Msg == StopPlay )
			{
				player.Stop( );
				Invalidate( );
				if( PlayEnd != null )
					PlayEnd( this, null );
			}
			base.WndProc (ref m);
		}
		public event EventHandler PlayEnd;
		public event EventHandler<EventArgsPaint> PlayerPaint;
		public event EventHandler<EventArgsDecode> Decode;
		#region IPlayerBase Members

		public DateTime StartTime
		{
			get{ return startTime; }
		}

		public string Area
		{
			get { return area; }
		}

		public string Device
		{
			get{ return device; }
		}

		public TimeSpan TotalTime
		{
			get 
			{
				// GetFileTime is in seconds, so 90 becomes a 1:30 span.
				if( player != null && player.OpenState == OpenStateEnum.Opened )
					return new TimeSpan( player.GetFileTime( ) * TimeSpan.TicksPerSecond );
				return new TimeSpan( );
			}
		}

		public uint TotalFrame
		{
			get
			{
				if( player != null && player.OpenState == OpenStateEnum.Opened )
					return player.GetTotalFrames( );
				return 0;
			}
		}

		public uint FrameRate
		{
			get
			{
				if( player != null && player.OpenState == OpenStateEnum.Opened )
					return player.GetFrameRate( );
				return 0;
			}
		}

		public Size FrameSize
		{
			get
			{
				if( player != null && player.OpenState == OpenStateEnum.Opened )
					return new Size( player.Width, player.Height );
				return new Size( );
			}
		}

		[Browsable( false )]
		public float PlayPosition
		{
			get
			{
				if( player != null && player.OpenState == OpenStateEnum.Opened )
					return player.GetPlayPos( );
				return 0;
			}
			set
			{
				// Position is a fraction of the file; values outside 0 to 1 are ignored without
				// error.
				if( player != null && player.OpenState == OpenStateEnum.Opened && value <= 1.0f && value >= 0 )
				{
					player.SetPlayPos( value );
				}
			}
		}

		[Browsable( false )]
		public TimeSpan PlayedTime
		{
			get
			{
				// GetPlayedTime is in milliseconds, so 1500 gives 1.5 seconds.
				if( player != null && player.OpenState == OpenStateEnum.Opened )
					return new TimeSpan( player.GetPlayedTime( ) * TimeSpan.TicksPerMillisecond );
				return new TimeSpan( );
			}
			set
			{
				// Only times shorter than the file length are applied, sent as whole milliseconds:
				// two minutes becomes 120000.
				if( player != null && player.OpenState == OpenStateEnum.Opened && value < new TimeSpan( player.GetFileTime( ) * TimeSpan.TicksPerSecond ) )
					player.SetPlayedTime( Convert.ToUInt32( value.Ticks / TimeSpan.TicksPerMillisecond ) );
			}
		}

		[Browsable( false )]
		public uint FrameNumber
		{
			get
			{
				if( player != null && player.OpenState == OpenStateEnum.Opened )
					return player.GetFrameNumber( );
				return 0;
			}
			set
			{
				if( player != null && player.OpenState == OpenStateEnum.Opened )
					player.SetFrameNumber( value );
			}
		}

		[Browsable( false )]
		public int Speed
		{
			get
			{
				if( player == null )
					return 0;
				return player.PlaySpeed;
			}
		}
		/// <summary>
		/// Reuses the loaded engine when area and device are unchanged, otherwise discards it so
		/// one is built from the new device's configuration; StartTime, Area and Device change only
		/// after a successful open.
		/// </summary>
		public bool Open( string area, string device, DateTime time )
		{
			if( player != null )
			{
				if( player.OpenState != OpenStateEnum.Closed )
					player.Close( );
				if( this.area != area || this.device != device )
				{
					player.Close( );
					player = null;
				}
				Invalidate( );
			}
			if( player == null )
			{
				// A missing configuration for the pair is an exception rather than a false return.
				configInfo = FileConfigReader.SingleConfig[area,device];
				if( configInfo == null )
					throw new ApplicationException( string.Format( "Get area {0} device {1} config failed!|Initialize", area, device ) );
				player = CreateType( configInfo["PlayerFile"], configInfo["PlayerType"] ) as IPlayerSDK;
				player.PaintCallback = PlayerPaintCall;
			}
			string path = FilePath.GetDatePathTimeFile( configInfo["record"], area, device, time, "mp4" );
			// A missing recording returns false, leaving any previous file already closed.
			if( File.Exists( path ) == false )
				return false;
			// The engine renders into this control's window.
			if( player.Open( path, this.Handle ) )
			{
				this.area = area;
				this.device = device;
				this.startTime = time;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns false only when no engine exists; the engine is closed and dropped only while a
		/// file is Opened, otherwise it is kept and true is returned.
		/// </summary>
		public bool Close()
		{
			if( player == null )
				return false;
			if( player.OpenState == OpenStateEnum.Opened )
			{
				player.Close( );
				player = null;
			}
			return true;
		}

		/// <summary>
		/// Calling Play while already playing succeeds without touching the engine.
		/// </summary>
		public bool Play()
		{
			if( player == null )
				return false;
			if( player.PlayState != PlayStateEnum.Playing )
				return player.Play( );
			return true;
		}

		public bool Stop()
		{
			if( player == null )
				return false;
			// Nothing to stop when unopened or already stopped, which still counts as success; a
			// real stop repaints the control.
			if( player.PlayState != PlayStateEnum.UnOpened && player.PlayState != PlayStateEnum.Stoped )
			{
				bool bResult = player.Stop( );
				Invalidate( );
				return bResult;
			}
			return true;
		}

		/// <summary>
		/// Pause, Continue, Fast and Slow act only in their matching state and treat any other
		/// state as a successful no-op.
		/// </summary>
		public bool Pause()
		{
			if( player == null )
				return false;
			if( player.PlayState == PlayStateEnum.Playing )
				return player.Pause( );
			return true;
		}

		public bool Continue()
		{
			if( player == null )
				return false;
			if( player.PlayState == PlayStateEnum.Paused )
				return player.Continue( );
			return true;
		}

		public bool Fast()
		{
			if( player == null )
				return false;
			if( player.PlayState == PlayStateEnum.Playing )
				return player.Fast( );
			return true;
		}

		public bool Slow()
		{
			if( player == null )
				return false;
			if( player.PlayState == PlayStateEnum.Playing )
				return player.Slow( );
			return true;
		}
		#endregion
	}
}
