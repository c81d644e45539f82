// Stand-in for Google Analytics V3 for Unity (GoogleAnalyticsV3 and its hit builders): each hit is one log line.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Writes each session start, screen view, event or transaction as one Debug.Log line, using the
/// builder's Describe text for hits, whereas the Google Analytics plug-in sends these hits to
/// Google Analytics.
/// </summary>
public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void StartSession()
    {
        Debug.Log("Analytics: session started");
    }

    public void LogScreen(string title)
    {
        LogScreen(new AppViewHitBuilder().SetScreenName(title));
    }

    public void LogScreen(AppViewHitBuilder builder)
    {
        Debug.Log("Analytics screen: " + builder.Describe());
    }

    public void LogEvent(EventHitBuilder builder)
    {
        Debug.Log("Analytics event: " + builder.Describe());
    }

    public void LogTransaction(TransactionHitBuilder builder)
    {
        Debug.Log("Analytics transaction: " + builder.Describe());
    }
}

// The fields every hit builder has; SetX returns the builder.
public abstract class HitBuilder<T> where T : HitBuilder<T>
{
    SortedDictionary<int, string> customDimensions = new SortedDictionary<int, string>();
    List<string> fields = new List<string>();

    public T SetCustomDimension(int dimensionNumber, string value)
    {
        customDimensions[dimensionNumber] = value;
        return (T)this;
    }

    protected T Field(string name, object value)
    {
        fields.RemoveAll(f => f.StartsWith(name + "="));
        fields.Add(name + "=" + System.Convert.ToString(value, CultureInfo.InvariantCulture));
        return (T)this;
    }

    // The set fields as "name=value, ..." in the order they were set, then the custom dimensions.
    public string Describe()
    {
        StringBuilder text = new StringBuilder(string.Join(", ", fields));
        foreach (KeyValuePair<int, string> d in customDimensions)
        {
            text.Append(text.Length > 0 ? ", " : "").Append("dimension" + d.Key + "=" + d.Value);
        }
        return text.ToString();
    }
}

public class EventHitBuilder : HitBuilder<EventHitBuilder>
{
    public EventHitBuilder SetEventCategory(string eventCategory) { return Field("category", eventCategory); }
    public EventHitBuilder SetEventAction(string eventAction) { return Field("action", eventAction); }
    public EventHitBuilder SetEventLabel(string eventLabel) { return Field("label", eventLabel); }
}

public class AppViewHitBuilder : HitBuilder<AppViewHitBuilder>
{
    public AppViewHitBuilder SetScreenName(string screenName) { return Field("screen", screenName); }
}

public class TransactionHitBuilder : HitBuilder<TransactionHitBuilder>
{
    public TransactionHitBuilder SetTransactionID(string transactionID) { return Field("id", transactionID); }
    public TransactionHitBuilder SetAffiliation(string affiliation) { return Field("affiliation", affiliation); }
    public TransactionHitBuilder SetRevenue(double revenue) { return Field("revenue", revenue); }
    public TransactionHitBuilder SetTax(double tax) { return Field("tax", tax); }
    public TransactionHitBuilder SetShipping(double shipping) { return Field("shipping", shipping); }
    public TransactionHitBuilder SetCurrencyCode(string currencyCode) { return Field("currency", currencyCode); }
}
