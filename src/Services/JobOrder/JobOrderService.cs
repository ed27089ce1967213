using System.Net.Http;

namespace Daltaria.Client.Services.JobOrder;

/// <summary>
/// Typed client; the factory hands it the HttpClient configured in ServiceExtensions.
/// </summary>
public class JobOrderService : IJobOrderService
{
	private readonly HttpClient _httpClient;

	public JobOrderService(HttpClient httpClient)
	{
		_httpClient = httpClient;
	}
}
