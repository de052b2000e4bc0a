using System;
using System.Globalization;
using System.Linq;

using NLog;
using NLog.Common;
using NLog.Targets;
using NLog.Targets.Wrappers;

using Lannera.VSPlugin.Core.Source.Utils;

namespace Lannera.VSPlugin.Core.Source.Infrastructure.Logging
{
    [Target("ElepsedTimeAggregation")]
    public class ElapsedTimeAggregationTarget : WrapperTargetBase
    {
        protected override void Write(AsyncLogEventInfo[] asynclogEvents)
        {
            if (asynclogEvents.Length == 0)
            {
                return;
            }

            var logEvents = asynclogEvents.Select(x => x.LogEvent).ToArray();

            var mergedEventInfo = new LogEventInfo
                                      {
                                          Message = logEvents[0].Parameters[0].ToString().ToHumanReadable(),
                                          Properties =
                                              {
                                                  {
                                                      "ElapsedTimes",
                                                      string.Join(
                                                          ", ", logEvents.Select(x => ((TimeSpan)x.Parameters[1]).TotalSeconds.ToString("0.000")))
                                                  },
                                                  {
                                                      "AvarageElapsedTime",
                                                      (logEvents.Sum(x => ((TimeSpan)x.Parameters[1]).TotalSeconds) / logEvents.Length).ToString("0.000")
                                                  },
                                                  {
                                                      "MaxElapsedTime",
                                                      logEvents.Max(x => ((TimeSpan)x.Parameters[1]).TotalSeconds).ToString("0.000")
                                                  },
                                                  {
                                                      "MinElapsedTime",
                                                      logEvents.Min(x => ((TimeSpan)x.Parameters[1]).TotalSeconds).ToString("0.000")
                                                  },
                                                  {
                                                      "Count", logEvents.Length
                                                  },
                                                  {
                                                      "StartTime",
                                                      logEvents.Min(x => x.TimeStamp).ToUniversalTime().ToString(CultureInfo.InvariantCulture)
                                                  },
                                                  {
                                                      "EndTime",
                                                      logEvents.Max(x => x.TimeStamp).ToUniversalTime().ToString(CultureInfo.InvariantCulture)
                                                  }
                                              }
                                      };

            WrappedTarget.WriteAsyncLogEvent(new AsyncLogEventInfo(mergedEventInfo, exception => asynclogEvents.ForEach(x => x.Continuation(exception))));
        }
    }
}
