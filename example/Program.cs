// Plays the till's part and no more: its log is standard output, its host terminal and restaurant
// come from the arguments. It creates the plug-in, waits for one line on standard input, then
// disposes it. The till's licence check is not rebuilt: this starts behind it.
using System;
using Resto.Front.Api;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            PluginContext.Log = new ConsoleLog();
            PluginContext.Operations = new Host(args);
            var plugin = new Plugin.EntryPoint();
            Console.ReadLine();
            plugin.Dispose();
        }
    }

    internal sealed class ConsoleLog : ILog
    {
        public void Info(string message) => Console.WriteLine("INFO " + message);
        public void Warn(string message) => Console.WriteLine("WARN " + message);
        public void Error(string message) => Console.WriteLine("ERROR " + message);
        public void Error(string message, Exception exception) => Error(message + " " + exception.Message);
    }

    internal sealed class Host : IOperationService
    {
        private readonly string[] _args;

        public Host(string[] args)
        {
            _args = args;
        }

        public Terminal GetHostTerminal()
        {
            if (_args.Length < 1)
                throw new InvalidOperationException("The till cannot give its terminal.");
            return new Terminal { Id = Guid.NewGuid(), Name = _args[0] };
        }

        public Restaurant GetHostRestaurant()
        {
            if (_args.Length < 3)
                throw new InvalidOperationException("The till cannot give its restaurant.");
            return new Restaurant { Name = _args[1], DepartmentCode = _args[2] };
        }
    }
}
