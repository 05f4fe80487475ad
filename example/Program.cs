/*
 * Runs one command-line pass: starts the wrapped library, feeds arguments through a
 * ParameterHelper's Start then Stop, prints its collected pairs, and exits the library.
 */
using System;
using WrappedReaper;

namespace Example
{
    // Example ACTION [INPUT1 [INPUT2 [INPUT3 [ERRORCODE [RESULT]]]]]: the app's part, once.
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("StartReaper: " + ReaperHelper.StartReaper(IntPtr.Zero));

            // Throws if no argument is given or args[0] names no action; matching is
            // case-sensitive.
            var action = (AnyShareAction)Enum.Parse(typeof(AnyShareAction), args[0]);
            var helper = new ParameterHelper(action);
            helper.Start(Arg(args, 1), Arg(args, 2), Arg(args, 3));
            helper.Stop(args.Length > 4 ? int.Parse(args[4]) : 0, Arg(args, 5));
            foreach (ParamPair pair in helper.param)
            {
                Console.WriteLine(pair.Key + "=" + pair.Value);
            }

            Console.WriteLine("getAvatarStatus: " + ReaperHelper.getAvatarStatus());
            ReaperHelper.ExitReaper();
        }

        /// <summary>
        /// Missing inputs become null, so two arguments give Start(args[1], null, null).
        /// </summary>
        static string Arg(string[] args, int index)
        {
            return index < args.Length ? args[index] : null;
        }
    }
}
