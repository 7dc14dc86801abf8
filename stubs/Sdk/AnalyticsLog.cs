// Stand-in helper (no SDK API): the record the analytics SDK stand-ins (TalkingData, DataEye, DR, Zennebex) write instead of sending.
using System.Collections.Generic;
using System.Linq;

namespace StandIn
{
    /// <summary>Every analytics call, oldest first, as "Class.method(arg, arg)"; nothing leaves the program.</summary>
    public static class AnalyticsLog
    {
        public static readonly List<string> Calls = new List<string>();

        public static void Record(string call, params object[] args)
        {
            string line = call + "(" + string.Join(", ", args.Select(Format)) + ")";
            lock (Calls)
            {
                Calls.Add(line);
            }
        }

        static string Format(object arg)
        {
            IDictionary<string, string> dic = arg as IDictionary<string, string>;
            if (dic != null)
            {
                return "{" + string.Join(", ", dic.Select(p => p.Key + "=" + p.Value)) + "}";
            }
            return arg == null ? "null" : arg.ToString();
        }
    }
}
