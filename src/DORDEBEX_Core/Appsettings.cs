using Microsoft.Extensions.Configuration;

namespace DORDEBEX_Core
{
    /// <summary>
    /// Reads appsettings.json beside the program; a path such as { "Response", "ModifySuccess" }
    /// gives the value at that place.
    /// </summary>
    public static class Appsettings
    {
        static readonly IConfiguration Configuration = new ConfigurationBuilder()
            .SetBasePath(AppContext.BaseDirectory)
            .AddJsonFile("appsettings.json")
            .Build();

        public static string app(params string[] sections)
        {
            return Configuration[string.Join(":", sections)];
        }
    }
}
