/*
 * Fills a dictionary through chained Add calls, starting from the dictionary passed in or from a
 * new one. Build returns that same instance, and a repeated key makes Add throw.
 */
using System.Collections.Generic;

public class AnalyticsParameterBuilder
{
    private Dictionary<string, object> dictionary;

    public AnalyticsParameterBuilder(Dictionary<string, object> dictionary = null)
    {
        this.dictionary = dictionary != null ? dictionary : new Dictionary<string, object>();
    }

    public AnalyticsParameterBuilder() : this((Dictionary<string, object>)null)
    {
    }

    public AnalyticsParameterBuilder Add(string key, object value)
    {
        dictionary.Add(key, value);
        return this;
    }

    public Dictionary<string, object> Build()
    {
        return dictionary;
    }
}
