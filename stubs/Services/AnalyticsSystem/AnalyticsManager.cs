// Stands in for the analytics service (Firebase Analytics): events are printed, not sent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace AnalyticsSystem
{
    /// <summary>
    /// A named value sent with an event.
    /// </summary>
    public class Parameter
    {
        public string name;
        public object value;

        public Parameter(string name, object value)
        {
            this.name = name;
            this.value = value;
        }
    }

    /// <summary>
    /// Prints each event with its parameters, and counts the hours since the first run.
    /// </summary>
    public class AnalyticsManager : Singleton<AnalyticsManager>
    {
        public const string InstallTimeKey = "analytics.installTime";

        public float hoursSinceInstall
        {
            get
            {
                RecordInstallTime();
                return (float)TimeSpan.FromTicks(DateTime.UtcNow.Ticks - long.Parse(PlayerPrefs.GetString(InstallTimeKey))).TotalHours;
            }
        }

        public void LogEvent(string name)
        {
            LogEvent(name, new List<Parameter>());
        }

        public void LogEvent(string name, List<Parameter> parameters)
        {
            Debug.Log("[Analytics] " + name + string.Concat(parameters.Select(p => " " + p.name + "=" + Convert.ToString(p.value, CultureInfo.InvariantCulture))));
        }

        // The first run's time (UTC ticks) is kept in PlayerPrefs.
        protected void RecordInstallTime()
        {
            if (!PlayerPrefs.HasKey(InstallTimeKey))
            {
                PlayerPrefs.SetString(InstallTimeKey, DateTime.UtcNow.Ticks.ToString());
                PlayerPrefs.Save();
            }
        }

        protected override void AwakeBehavior()
        {
            base.AwakeBehavior();
            RecordInstallTime();
        }
    }
}
