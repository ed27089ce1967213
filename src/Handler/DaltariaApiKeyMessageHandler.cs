using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using Daltaria.Client.Settings;

namespace Daltaria.Client.Handler;

/// <summary>
/// Adds the configured API key to every outgoing request as the X-Api-Key header.
/// </summary>
public class DaltariaApiKeyMessageHandler : DelegatingHandler
{
	private readonly AuthSettings _authSettings;

	public DaltariaApiKeyMessageHandler(AuthSettings authSettings)
	{
		_authSettings = authSettings;
	}

	protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
	{
		request.Headers.Add("X-Api-Key", _authSettings.ApiKey);
		return base.SendAsync(request, cancellationToken);
	}
}
