namespace Daltaria.Client.Settings;

/// <summary>
/// Where the Daltaria API is served and which application calls it.
/// </summary>
public class ServiceSettings
{
	public string ServiceUrl { get; set; }

	public string AppName { get; set; }
}
