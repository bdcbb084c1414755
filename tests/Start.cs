// Runs the start (example/) in this process with a command script and returns what it prints.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Start
{
    /// <summary>Runs the script on a fresh start; prefs is the saved-prefs file, a new one when not given.</summary>
    public static string Run(string script, string prefs = null)
    {
        PlayerPrefs.FilePath = prefs ?? NewPrefs();
        var output = new StringWriter();
        Program.Run(new StringReader(script), output);
        return output.ToString();
    }

    public static string NewPrefs()
    {
        return Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
    }

    /// <summary>The last number printed after the label, as in "Money: 1241$".</summary>
    public static int Last(string output, string label)
    {
        var ms = Regex.Matches(output, Regex.Escape(label) + @"\s*(-?\d+)");
        Assert.NotEmpty(ms);
        return int.Parse(ms[ms.Count - 1].Groups[1].Value);
    }

    public static float Field(string output, string name)
    {
        var ms = Regex.Matches(output, @"\b" + Regex.Escape(name) + @"=(-?[\d.]+)");
        Assert.NotEmpty(ms);
        return float.Parse(ms[ms.Count - 1].Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
    }
}
