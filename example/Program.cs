/*
 * Starts the host, then feeds it commands from standard input.
 */
using System;

namespace Example
{
    static class Program
    {
        static void Main()
        {
            var host = new Host();
            host.Start();
            host.Run(Console.In);
        }
    }
}
