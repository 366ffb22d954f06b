// Stand-in for the game's outside logging library: Log.E writes its line to the log.
using System;

namespace SuperPush.Require
{
    public static class Log
    {
        public static void E(string message) => Console.WriteLine("[E] " + message);
    }
}
