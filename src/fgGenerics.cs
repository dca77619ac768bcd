using System;
using System.Diagnostics;

namespace velralix
{
    public static class fgGenerics
    {
        //! Opens a URL or a file with the system's handler; a failure is logged, not thrown
        public static void ShellExecute(string target)
        {
            try
            {
                Process.Start(new ProcessStartInfo(target) { UseShellExecute = true });
            }
            catch (Exception e)
            {
                fgLogger.Log("ShellExecute " + target + " failed: " + e.Message);
            }
        }
    }
}
