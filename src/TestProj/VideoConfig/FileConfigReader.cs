/*
 * Loads VideoConfig.xml from the application base directory once, for one shared instance, and
 * answers from that document. It gives a map of area names to device names, and one device's
 * attributes, found by area and device name and read through ConfigInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using IConfig;

namespace VideoConfig
{
	public class FileConfigReader
	{
		/// <summary>
		/// A load failure in this initializer surfaces as TypeInitializationException on first use
		/// of the class.
		/// </summary>
		public static readonly FileConfigReader SingleConfig = new FileConfigReader( );
		private XmlDocument document = new XmlDocument( );
		private FileConfigReader( )
		{
			document.Load( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "VideoConfig.xml" ) );
		}
		public Dictionary<string, List<string>> GetAreaDeviceList( )
		{
			Dictionary<string, List<string>> list = new Dictionary<string, List<string>>( );
			foreach( XmlElement area in document.SelectNodes( "*/Area" ) )
			{
				List<string> devices = new List<string>( );
				foreach( XmlElement device in area.SelectNodes( "Device" ) )
					devices.Add( device.GetAttribute( "Name" ) );
				// Indexer assignment is used, so a repeated area name keeps the last one's devices
				// instead of throwing.
				list[area.GetAttribute( "Name" )] = devices;
			}
			return list;
		}
		public IConfigInfo this[ string area, string device ]
		{
			get
			{
				XmlElement element = document.SelectSingleNode( string.Format( "*/Area[@Name='{0}']/Device[@Name='{1}']", area, device ) ) as XmlElement;
				return element == null ? null : new ConfigInfo( element );
			}
		}
		private class ConfigInfo : IConfigInfo
		{
			private XmlElement element;
			public ConfigInfo( XmlElement element )
			{
				this.element = element;
			}
			public string this[ string key ]
			{
				get{ return element.GetAttribute( key ); }
			}
		}
	}
}
