/*
 * Builds and starts the web host. It registers controllers, Swagger, MediatR and a CORS policy,
 * then sets up the request pipeline. MediatR scans each assembly loaded at startup, so request
 * handlers are found by their type.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Translator.Server;

public class Program
{
    public static void Main(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);

        builder.Services.AddControllers();
        builder.Services.AddEndpointsApiExplorer();
        builder.Services.AddSwaggerGen();

        foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            builder.Services.AddMediatR(cfg =>
            {
                cfg.RegisterServicesFromAssemblies(assembly);
            });
        }
        var MyAllowSpecificOrigins = "_myAllowSpecificOrigins";
        builder.Services.AddCors(options =>
        {
            options.AddPolicy(name: MyAllowSpecificOrigins,
                builder =>
                {
                    builder.WithOrigins("https://app.example", "*").AllowAnyHeader();
                });
        });
        var app = builder.Build();

        app.UseDefaultFiles();
        app.UseStaticFiles();

        if (app.Environment.IsDevelopment())
        {
            app.UseSwagger();
            app.UseSwaggerUI();
        }

        // The policy name must match the one added above, and CORS is applied before controllers
        // are mapped so their responses get its headers.
        app.UseCors(MyAllowSpecificOrigins);
        app.UseHttpsRedirection();
        app.UseAuthorization();
        app.MapControllers();

        // Any route left unmatched returns index.html, which lets client-side routing handle it.
        app.MapFallbackToFile("/index.html");

        app.Run();
    }
}
