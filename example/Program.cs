// The host's part, and no more: it sets the plug-in context from the command line (terminal name,
// restaurant name, department code), loads the plug-in, waits for Enter and unloads it.
using System;

using Plugin;

using Resto.Front.Api;
using Resto.Front.Api.Data.Organization;

PluginContext.Log = new ConsoleLog();
PluginContext.Operations = new Host(args);

var plugin = new EntryPoint();
Console.ReadLine();
plugin.Dispose();

public class ConsoleLog : ILog
{
    public void Info(string message)
    {
        Console.WriteLine($"INFO  {message}");
    }

    public void Warn(string message)
    {
        Console.WriteLine($"WARN  {message}");
    }

    public void Error(string message)
    {
        Console.WriteLine($"ERROR {message}");
    }

    public void Error(string message, Exception exception)
    {
        Console.WriteLine($"ERROR {message} {exception}");
    }
}

public class Host(string[] args) : IOperationService
{
    public ITerminal GetHostTerminal()
    {
        return new Terminal(Guid.NewGuid(), args[0]);
    }

    public IRestaurant GetHostRestaurant()
    {
        return new Restaurant(args[1], args[2]);
    }
}

public record Terminal(Guid Id, string Name) : ITerminal;

public record Restaurant(string Name, string DepartmentCode) : IRestaurant;
