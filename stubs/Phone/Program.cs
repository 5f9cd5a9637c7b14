// Stand-in for the Android phone: the console. Starts the app (first argument: the URL of the starting intent),
// then reads one command a line from stdin and prints what each did, until `quit` or the end of the input.
using System;
using Xamarin.Forms;

namespace Solrivik.Phone
{
    public static partial class Program
    {
        // The app the phone runs (what MainActivity creates); set by the app's start.
        public static Func<Application> AppFactory { get; set; }

        public static int Main(string[] args)
        {
            if (AppFactory == null)
            {
                Console.Error.WriteLine("no app");
                return 1;
            }
            // SOLRIVIK_PHONE_LOG=1: every exception thrown in the app, caught or not, goes to stderr (the phone's log).
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("SOLRIVIK_PHONE_LOG")))
            {
                AppDomain.CurrentDomain.FirstChanceException += (sender, e) => Console.Error.WriteLine("log: " + e.Exception.GetType().Name + ": " + e.Exception.Message + "\n" + e.Exception.StackTrace);
            }
            using (var phone = new Phone())
            {
                phone.Start(AppFactory, args.Length > 0 ? args[0] : null);
                Console.WriteLine(phone.Execute("wait"));
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0)
                    {
                        continue;
                    }
                    Console.WriteLine(phone.Execute(line));
                    if (line.Trim() == "quit")
                    {
                        break;
                    }
                }
            }
            return 0;
        }
    }
}
