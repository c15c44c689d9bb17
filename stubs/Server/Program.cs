// Stand-in for the course server: console entry point.
using System;
using System.Configuration;
using System.IO;
using System.Threading;

namespace CourseServerStandIn;

static class Program
{
    static void Main(string[] args)
    {
        string prefix = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["serverUrl"];
        var server = new CourseServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json"));
        server.Start(prefix);
        Console.WriteLine("Course server stand-in listening on " + prefix);
        Thread.Sleep(Timeout.Infinite);
    }
}
