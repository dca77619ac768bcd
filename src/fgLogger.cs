using System;

namespace velralix
{
    /// <summary>
    /// Writes the framework's log lines to the console.
    /// </summary>
    public static class fgLogger
    {
        public static void Log(string text)
        {
            Console.WriteLine(text);
        }
    }
}
