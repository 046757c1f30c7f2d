/*
 * Contract for a lower-level player that opens a file into a window handle, reports its open and
 * play state, and draws through a callback given a Graphics. It gives time, position and frame as
 * raw uint and float values. EventArgsPaint hands a Graphics to event handlers, and
 * EventArgsDecode carries no data.
 */
using System;
using System.Drawing;

namespace IPlayer
{
	public enum OpenStateEnum { Closed, Opened }
	public enum PlayStateEnum { UnOpened, Stoped, Playing, Paused }
	public delegate void PaintCallback( Graphics graphics );

	public interface IPlayerSDK
	{
		OpenStateEnum OpenState { get; }
		PlayStateEnum PlayState { get; }
		PaintCallback PaintCallback { get; set; }
		int Width { get; }
		int Height { get; }
		int PlaySpeed { get; }
		uint GetFileTime( );
		uint GetTotalFrames( );
		uint GetFrameRate( );
		float GetPlayPos( );
		void SetPlayPos( float pos );
		uint GetPlayedTime( );
		void SetPlayedTime( uint time );
		uint GetFrameNumber( );
		void SetFrameNumber( uint number );
		bool Open( string file, IntPtr hwnd );
		bool Close( );
		bool Play( );
		bool Stop( );
		bool Pause( );
		bool Continue( );
		bool Fast( );
		bool Slow( );
	}

	public class EventArgsPaint : EventArgs
	{
		private Graphics graphics;
		public EventArgsPaint( Graphics graphics )
		{
			this.graphics = graphics;
		}
		public Graphics Graphics
		{
			get{ return graphics; }
		}
	}

	public class EventArgsDecode : EventArgs
	{
	}
}
