/*
 * Builds the HTTP pipeline: CORS open to any origin, method and header, two path-prefix branches
 * for the icevault and cryptovault handlers, and a routed root endpoint returning a plain-text
 * version banner. Requests diverted by MapWhen never reach the routing below.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using RaltaDor.IceNet.AspNetCore.VaultServer.Middleware;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.VaultServer.AspNetCore
{
  public class Startup
  {
    public void ConfigureServices(IServiceCollection services)
    {
      services.AddCors();
    }

    public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
    {
      if (env.IsDevelopment())
      {
        app.UseDeveloperExceptionPage();
      }

      // Exposing ice_status, ice_size and ice_repl lets browser scripts from any origin read these
      // response headers.
      app.UseCors(builder =>
          builder
                .AllowAnyOrigin()
                .AllowAnyMethod()
                .AllowAnyHeader()
                .WithExposedHeaders("ice_status", "ice_size", "ice_repl")
              );

      // Vault HTTP operations

      app.MapWhen(
        context => context.Request.Path.StartsWithSegments("/icevault", System.StringComparison.OrdinalIgnoreCase),
        appBranch =>
        {
          // StartsWithSegments matches whole segments case-insensitively, so /IceVault/x enters
          // this branch but /icevaults does not.
          appBranch.UseIceVaultServerHttpHandler();
        });

      // A MapWhen branch does not rejoin the main pipeline, so matched requests end in the
      // handler.
      app.MapWhen(
        context => context.Request.Path.StartsWithSegments("/cryptovault", System.StringComparison.OrdinalIgnoreCase),
        appBranch =>
        {
          appBranch.UseCryptoVaultServerHttpHandler();
        });

      app.UseRouting();

      app.UseEndpoints(endpoints =>
      {
        // Only reached by requests outside both vault prefixes.
        endpoints.MapGet("/", async context =>
        {
          context.Response.ContentType = "text/plain";
          await context.Response.WriteAsync($"ice.NET Vault Server version {ReflectionUtils.AssemblyFileVersion<Startup>.VersionWithBuildDate}\n");
          await context.Response.WriteAsync($"Copyright (c) Northwind Systems. All rights reserved.\n");
        });
      });
    }
  }
}
