/*
 * Times a caller-supplied delegate with a Stopwatch that starts just before the call. It returns
 * either the raw milliseconds or a formatted line giving the delegate's reflected type, method
 * name, start and end times, and elapsed milliseconds. PrintMessage writes that line to the
 * console.
 */
using System;
using System.Diagnostics;

namespace RalmeVia.Utils
{
    public class ElapsedTime
    {
        public static Int64 GetMillisencods(Action action)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            action();
            return sw.ElapsedMilliseconds;
        }

        public static string GetMessage(Action action)
        {
            // start and the End value both come from DateTime.Now, so they are local wall-clock
            // times, while Elapsed comes from the stopwatch.
            DateTime start = DateTime.Now;
            Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            action();
            return string.Format("Method: {0}.{1} Start: {2} End: {3} Elapsed: {4}",
                                 action.Method.ReflectedType.FullName,
                                 action.Method.Name,
                                 start,
                                 DateTime.Now,
                                 sw.ElapsedMilliseconds);
        }

        public static void PrintMessage(Action action)
        {
            Console.WriteLine(GetMessage(action));
        }

    }
}
