/*
 * Playback of one recording chosen by area, device and time. It exposes length, frames, rate and
 * size, a seek point settable as a fraction, a time or a frame, and transport commands that return
 * bool.
 */
using System;
using System.Drawing;

namespace IPlayer
{
	public interface IPlayerBase
	{
		DateTime StartTime { get; }
		string Area { get; }
		string Device { get; }
		TimeSpan TotalTime { get; }
		uint TotalFrame { get; }
		uint FrameRate { get; }
		Size FrameSize { get; }
		float PlayPosition { get; set; }
		TimeSpan PlayedTime { get; set; }
		uint FrameNumber { get; set; }
		int Speed { get; }
		bool Open( string area, string device, DateTime time );
		bool Close( );
		bool Play( );
		bool Stop( );
		bool Pause( );
		bool Continue( );
		bool Fast( );
		bool Slow( );
	}
}
