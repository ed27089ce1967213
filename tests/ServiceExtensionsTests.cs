/*
 * Verifies RegisterDaltariaApiClient in two ways. With configuration, each service interface
 * resolves to its class, and each factory client named after an interface reaches a local
 * HttpListener at ServiceUrl with the API key and user agent. With settings objects that lack
 * ServiceUrl, registration must succeed and resolving a service must throw.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using Daltaria.Client.Extensions;
using Daltaria.Client.Services.FileUpload;
using Daltaria.Client.Services.Image;
using Daltaria.Client.Services.JobOrder;
using Daltaria.Client.Settings;

using Xunit;

namespace Daltaria.Client.Tests;

public class ServiceExtensionsTests
{
	[Fact]
	public async Task ConfigurationOverloadSendsEachClientToServiceUrlWithKey()
	{
		// Port 0 lets the OS pick a free port, and the probe is stopped so that HttpListener can
		// bind that port.
		TcpListener probe = new(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		using HttpListener listener = new();
		listener.Prefixes.Add($"http://127.0.0.1:{port}/api/");
		listener.Start();

		IConfiguration cfg = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
		{
			["Daltaria:AuthSettings:ApiKey"] = "key-1",
			["Daltaria:ServiceSettings:ServiceUrl"] = $"http://127.0.0.1:{port}/api/",
			["Daltaria:ServiceSettings:AppName"] = "tests",
		}).Build();
		using ServiceProvider provider = new ServiceCollection().RegisterDaltariaApiClient(cfg).BuildServiceProvider();

		Assert.IsType<FileUploadService>(provider.GetRequiredService<IFileUploadService>());
		Assert.IsType<ImageService>(provider.GetRequiredService<IImageService>());
		Assert.IsType<JobOrderService>(provider.GetRequiredService<IJobOrderService>());

		IHttpClientFactory factory = provider.GetRequiredService<IHttpClientFactory>();
		foreach (string name in new[] { nameof(IFileUploadService), nameof(IImageService), nameof(IJobOrderService) })
		{
			// The relative "ping" resolves against ServiceUrl to /api/ping because ServiceUrl ends
			// in a slash, and the task is awaited only after the listener answers.
			Task<HttpResponseMessage> sending = factory.CreateClient(name).GetAsync("ping");
			// WaitAsync caps the wait at ten seconds, so a client that never sends fails the test
			// instead of hanging it.
			HttpListenerContext context = await listener.GetContextAsync().WaitAsync(TimeSpan.FromSeconds(10));
			// Closing the response sends the default 200 status, which lets the pending GetAsync
			// finish.
			context.Response.Close();
			Assert.Equal("/api/ping", context.Request.Url.AbsolutePath);
			Assert.Equal("key-1", context.Request.Headers["X-Api-Key"]);
			Assert.Equal("Daltaria.Client", context.Request.UserAgent);
			(await sending).EnsureSuccessStatusCode();
		}
	}

	[Fact]
	public void MissingServiceUrlFailsOnResolveNotOnRegistration()
	{
		using ServiceProvider provider = new ServiceCollection()
			.RegisterDaltariaApiClient(new ServiceSettings(), new AuthSettings { ApiKey = "key-1" })
			.BuildServiceProvider();

		Assert.ThrowsAny<ArgumentNullException>(() => provider.GetRequiredService<IImageService>());
	}
}
