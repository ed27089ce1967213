using System.Net.Http;

namespace Daltaria.Client.Services.FileUpload;

/// <summary>
/// Typed client; the factory hands it the HttpClient configured in ServiceExtensions.
/// </summary>
public class FileUploadService : IFileUploadService
{
	private readonly HttpClient _httpClient;

	public FileUploadService(HttpClient httpClient)
	{
		_httpClient = httpClient;
	}
}
