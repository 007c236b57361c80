// Stand-in for EurekaLog's exception handler (a commercial exception-reporting tool that cannot be
// had here): Activate writes unhandled errors to the error output instead of a report.
using System;

namespace EurekaLogSystem
{
    public static class ExceptionHandler
    {
        public static void Activate()
        {
            AppDomain.CurrentDomain.UnhandledException += (sender, e) => Console.Error.WriteLine(e.ExceptionObject);
        }
    }
}
