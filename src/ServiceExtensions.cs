/*
 * Registers typed HTTP clients for the file upload, image and job order services, each with the
 * same base address, user agent, API key handler, pooled sockets handler and standard resilience
 * pipeline. The configuration overload reads the settings from configuration keys and passes them
 * to the settings overload, which does all the registration.
 */
using System;
using System.Net.Http;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;

using Daltaria.Client.Handler;
using Daltaria.Client.Services.FileUpload;
using Daltaria.Client.Services.Image;
using Daltaria.Client.Services.JobOrder;
using Daltaria.Client.Settings;

namespace Daltaria.Client.Extensions;

public static class ServiceExtensions
{
	/// <summary>
	/// Minutes a pooled connection is kept before new requests open a fresh one; shared by all
	/// three clients.
	/// </summary>
	private const int PoolConnectionLifetime = 5;

	/// <summary>
	/// Register the Daltaria API services to DI container.
	/// Will also register a typed HttpClient for each service.
	/// </summary>
	public static IServiceCollection RegisterDaltariaApiClient(this IServiceCollection services, ServiceSettings serviceOptions, AuthSettings authOptions)
	{
		// Register settings for DI
		services.AddSingleton(serviceOptions);
		services.AddSingleton(authOptions);
		// Transient because the client factory resolves a new handler instance for each handler
		// pipeline it builds.
		services.AddTransient<DaltariaApiKeyMessageHandler>();

		// Apply some global config for all client.
		services.ConfigureAll<HttpClientFactoryOptions>(options =>
		{
			// Set global HttpClient timeout.
			options.HttpClientActions.Add(client => { client.Timeout = TimeSpan.FromSeconds(30); });
		});

		// The configure lambda runs whenever the factory creates this client, so an invalid or
		// missing ServiceUrl throws then, not at registration. The API key handler is added before
		// the resilience handler, so it sits outside it and runs once per call while retries
		// repeat only the inner send.
		services.AddHttpClient<IFileUploadService, FileUploadService>(nameof(IFileUploadService), (_, httpClient) =>
		{
				httpClient.DefaultRequestHeaders.Add("User-Agent", "Daltaria.Client");
				httpClient.BaseAddress = new Uri(serviceOptions.ServiceUrl);
			})
			.AddHttpMessageHandler<DaltariaApiKeyMessageHandler>()
			.ConfigurePrimaryHttpMessageHandler(() => new SocketsHttpHandler
			{
				PooledConnectionLifetime = TimeSpan.FromMinutes(PoolConnectionLifetime)
			})
			.AddStandardResilienceHandler();

		// Register service.
		services.AddHttpClient<IImageService, ImageService>(nameof(IImageService), (_, httpClient) =>
		{
				httpClient.DefaultRequestHeaders.Add("User-Agent", "Daltaria.Client");
				httpClient.BaseAddress = new Uri(serviceOptions.ServiceUrl);
			})
			.AddHttpMessageHandler<DaltariaApiKeyMessageHandler>()
			.ConfigurePrimaryHttpMessageHandler(() => new SocketsHttpHandler
			{
				PooledConnectionLifetime = TimeSpan.FromMinutes(PoolConnectionLifetime)
			})
			.AddStandardResilienceHandler();

		// Register service.
		services.AddHttpClient<IJobOrderService, JobOrderService>(nameof(IJobOrderService), (_, httpClient) =>
			{
				httpClient.DefaultRequestHeaders.Add("User-Agent", "Daltaria.Client");
				httpClient.BaseAddress = new Uri(serviceOptions.ServiceUrl);
			})
			.AddHttpMessageHandler<DaltariaApiKeyMessageHandler>()
			.ConfigurePrimaryHttpMessageHandler(() => new SocketsHttpHandler
			{
				PooledConnectionLifetime = TimeSpan.FromMinutes(PoolConnectionLifetime)
			})
			.AddStandardResilienceHandler();

		return services;
	}

	public static IServiceCollection RegisterDaltariaApiClient(this IServiceCollection services, IConfiguration cfg)
	{

		// A missing configuration key leaves its setting null; nothing here checks for that.
		AuthSettings authOptions = new()
		{
			ApiKey = cfg["Daltaria:AuthSettings:ApiKey"]
		};
		ServiceSettings serviceOptions = new()
		{
			ServiceUrl = cfg["Daltaria:ServiceSettings:ServiceUrl"],
			AppName = cfg["Daltaria:ServiceSettings:AppName"],
		};
		services.RegisterDaltariaApiClient(serviceOptions, authOptions);

		return services;
	}

}
