// Stand-in for the ministry's server (www.mobile.streamhost.example), which can't be had here. It
// answers the app's three form posts from its settings and keeps each form that arktvapp.php gets.
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace StreamHost
{
    public static class Server
    {
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            var app = builder.Build();
            var settings = app.Configuration;

            app.MapPost("/appversion.php", (HttpRequest request) =>
                settings[$"Versions:{request.Form["platform"]}:{request.Form["appname"]}"] ?? "");
            app.MapPost("/arktvlink.php", (HttpRequest request) =>
                settings[$"Links:{request.Form["platform"]}"] ?? "");
            app.MapPost("/arktvapp.php", (HttpRequest request) =>
            {
                var form = string.Join("&", request.Form.Select(field => $"{field.Key}={field.Value}"));
                File.AppendAllText(settings["FormsFile"], form + Environment.NewLine);
                app.Logger.LogInformation("form: {Form}", form);
                return "";
            });
            return app;
        }

        public static void Main(string[] args) => Build(args).Run();
    }
}
