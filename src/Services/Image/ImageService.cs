using System.Net.Http;

namespace Daltaria.Client.Services.Image;

/// <summary>
/// Typed client; the factory hands it the HttpClient configured in ServiceExtensions.
/// </summary>
public class ImageService : IImageService
{
	private readonly HttpClient _httpClient;

	public ImageService(HttpClient httpClient)
	{
		_httpClient = httpClient;
	}
}
