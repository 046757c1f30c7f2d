// Stand-in for the camera maker's player SDK, not to be had here.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using IPlayer;

namespace PlayerSDK
{
	public class PlayerSDK : IPlayerSDK
	{
		private PlayStateEnum playState;
		private PaintCallback paintCallback;
		private Control window;
		private Timer timer = new Timer( );
		private int width, height, playSpeed;
		private uint frameRate, totalFrames;
		private double fileTime, playedTime;
		public PlayerSDK( )
		{
			timer.Tick += TimerTick;
		}
		private void TimerTick( object sender, EventArgs e )
		{
			playedTime = Math.Min( playedTime + timer.Interval * Math.Pow( 2, playSpeed ), fileTime );
			using( Graphics graphics = window.CreateGraphics( ) )
			{
				graphics.Clear( window.BackColor );
				paintCallback( graphics );
			}
			if( playedTime < fileTime )
				return;
			Message message = Message.Create( window.Handle, 0x1111, IntPtr.Zero, IntPtr.Zero );
			window.WindowTarget.OnMessage( ref message );
		}
		public OpenStateEnum OpenState
		{
			get{ return playState == PlayStateEnum.UnOpened ? OpenStateEnum.Closed : OpenStateEnum.Opened; }
		}
		public PlayStateEnum PlayState
		{
			get{ return playState; }
		}
		public PaintCallback PaintCallback
		{
			get{ return paintCallback; }
			set{ paintCallback = value; }
		}
		public int Width
		{
			get{ return width; }
		}
		public int Height
		{
			get{ return height; }
		}
		public int PlaySpeed
		{
			get{ return playSpeed; }
		}
		public uint GetFileTime( )
		{
			return (uint)( fileTime / 1000 );
		}
		public uint GetTotalFrames( )
		{
			return totalFrames;
		}
		public uint GetFrameRate( )
		{
			return frameRate;
		}
		public float GetPlayPos( )
		{
			return (float)( playedTime / fileTime );
		}
		public void SetPlayPos( float pos )
		{
			playedTime = pos * fileTime;
		}
		public uint GetPlayedTime( )
		{
			return (uint)playedTime;
		}
		public void SetPlayedTime( uint time )
		{
			playedTime = time;
		}
		public uint GetFrameNumber( )
		{
			return (uint)( playedTime * frameRate / 1000 );
		}
		public void SetFrameNumber( uint number )
		{
			playedTime = number * 1000.0 / frameRate;
		}
		public bool Open( string file, IntPtr hwnd )
		{
			ProcessStartInfo info = new ProcessStartInfo( "ffprobe", "-v 0 -select_streams v:0 -show_entries stream=width,height,r_frame_rate,duration,nb_frames -of csv=p=0 \"" + file + "\"" );
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			Process process = Process.Start( info );
			string[] values = process.StandardOutput.ReadToEnd( ).Split( ',', '/' );
			if( values.Length != 6 )
				return false;
			width = int.Parse( values[0] );
			height = int.Parse( values[1] );
			frameRate = uint.Parse( values[2] ) / uint.Parse( values[3] );
			fileTime = XmlConvert.ToDouble( values[4] ) * 1000;
			totalFrames = uint.Parse( values[5] );
			window = Control.FromHandle( hwnd );
			return Stop( );
		}
		private bool SetState( PlayStateEnum state )
		{
			timer.Enabled = state == PlayStateEnum.Playing;
			playState = state;
			return true;
		}
		public bool Close( )
		{
			return SetState( PlayStateEnum.UnOpened );
		}
		public bool Play( )
		{
			return SetState( PlayStateEnum.Playing );
		}
		public bool Stop( )
		{
			playedTime = 0;
			playSpeed = 0;
			return SetState( PlayStateEnum.Stoped );
		}
		public bool Pause( )
		{
			return SetState( PlayStateEnum.Paused );
		}
		public bool Continue( )
		{
			return Play( );
		}
		public bool Fast( )
		{
			playSpeed++;
			return true;
		}
		public bool Slow( )
		{
			playSpeed--;
			return true;
		}
	}
}
