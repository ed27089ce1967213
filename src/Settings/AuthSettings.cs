namespace Daltaria.Client.Settings;

/// <summary>
/// Credentials sent with every request to the Daltaria API.
/// </summary>
public class AuthSettings
{
	public string ApiKey { get; set; }
}
