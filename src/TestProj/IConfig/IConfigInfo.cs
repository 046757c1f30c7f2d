/*
 * Read-only lookup of a string setting by key.
 */
namespace IConfig
{
	public interface IConfigInfo
	{
		string this[ string key ] { get; }
	}
}
