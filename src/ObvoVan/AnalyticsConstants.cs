namespace ObvoVan
{
  /// <summary>
  /// Base class for the per-service settings. Only the subclass constructors fill these values;
  /// everything but Mode and APIKey has a protected setter, so callers see them as read-only.
  /// </summary>
  public class AnalyticsConstants
  {
    public AnalyticsConstants ()
    {
    }

    public AnalyticsMode Mode { get; set; }

    public string APIKey { get; set; }

    /// <summary>
    /// Delay in seconds between events sent in one stream; both services use 0.5.
    /// </summary>
    public float SleepTime { get; protected set; }

    public string APIURL { get; protected set; }

    public string TestAPIURL { get; protected set; }

    public string APIURLSSL { get; protected set; }

    public string TestAPIURLSSL { get; protected set; }

    public bool IsForTestAPI { get; protected set; }

    public bool IsForNormalAPI { get; protected set; }

    public string EventTypeLoad { get; protected set; }

    public string EventTypeLinkID { get; protected set; }

    public string EventTypeRevenue { get; protected set; }

    public string EventTypeUser { get; protected set; }

    public string ParamNameAPIKey { get;  protected set; }

    public string ParamNameUserID { get;protected set; }

    public string ParamNameLinkID { get;  protected set; }

    public string ParamNameUserLang { get;  protected set; }

    public string ParamNameEventType { get;  protected set; }

    public string ParamNameLoadRefCode { get;  protected set; }

    public string ParamNameLoadAndroidDevice { get;  protected set; }

    public string ParamNameLoadAndroidHardware { get;  protected set; }

    public string ParamNameLoadAndroidSerial { get;  protected set; }

    public string ParamNameLoadAndroidID { get;  protected set; }

    public string ParamNameLoadIOSBundleID { get;  protected set; }

    public string ParamNameLoadIOSBundleVersionShort { get;  protected set; }

    public string ParamNameLoadIOSBundleVersion { get;  protected set; }

    public string ParamNameLoadNumDiscared { get;  protected set; }

    public string ParamNameLoadDevice { get;  protected set; }

    public string ParamNameLoadPlatform { get;  protected set; }

    public string ParamNameLoadOSVersion { get;  protected set; }

    public string ParamNameLoadSDKVersion { get;  protected set; }

    public string ParamNameRevenueTotal { get;  protected set; }

    public string ParamNameRevenueCurrCode { get;  protected set; }

    public string ParamNameUserCountry { get;  protected set; }

    public string ParamNameUserGender { get;  protected set; }

    public string ParamNameDelta { get;  protected set; }

    public string ParamNameRetries { get;  protected set; }

    public string ParamNameVersion { get;  protected set; }

    public string ParamNameSession { get;  protected set; }

    public string DefaultEventPrefix { get;  protected set; }

  }
  
  /// <summary>
  /// When initialized, builds the constants for for a Catalytics analytics provider instance
  /// </summary>
  public class CatalyticsConstants : AnalyticsConstants
  {
    /// <summary>
    /// Sets every field the base class defines, so none is left unset; a field the service lacks is
    /// set to null.
    /// </summary>
    public CatalyticsConstants(AnalyticsMode mode, string apiKey)
    {
      // copy constructor params
      Mode = mode;
      APIKey = apiKey;

      // wait 0.5 seconds between each event in en event stream
      SleepTime = 0.5f;

      APIURL = "analytics.obvovan.com/trackEvent";
      APIURLSSL = "analytics.obvovan.com/trackEvent";
      // The test endpoints use separate ports, 8888 plain and 8889 SSL, while the live plain and
      // SSL addresses are the same string. None of these addresses carries a scheme, so the caller
      // adds it.
      TestAPIURL = "staging.obvovan.com:8888/trackEvent";
      TestAPIURLSSL = "staging.obvovan.com:8889/trackEvent";

      // Every event name below starts with this prefix; changing it here does not rename them.
      DefaultEventPrefix = "cp";

      // TEST and STAGING both select the test endpoints; RELEASE alone selects the live ones. A
      // mode outside these three leaves both flags false.
      IsForTestAPI = ((mode == AnalyticsMode.TEST) || (mode == AnalyticsMode.STAGING));
      IsForNormalAPI = (mode == AnalyticsMode.RELEASE);

      // core event names
      EventTypeLoad = "cp_load";
      EventTypeLinkID = "cp_link_id";
      EventTypeRevenue = "cp_revenue";
      EventTypeUser = "cp_user";

      // field names for core event required parameters
      ParamNameAPIKey = "apiKey";
      ParamNameUserID = "uid";
      ParamNameLinkID = "extid";
      // This key differs between the two services ("eventType" here, "om_event_type" for Omniata),
      // so look it up here and never write it as a literal.
      ParamNameEventType = "eventType";

      // params for "load" event
      ParamNameLoadRefCode = "ref_code";
      ParamNameLoadAndroidDevice = "cp_android_device";
      ParamNameLoadAndroidHardware = "cp_android_hardware";
      ParamNameLoadAndroidSerial = "cp_android_serial";
      ParamNameLoadAndroidID = "cp_android_id";
      ParamNameLoadIOSBundleID = "cp_bundle_identifier";
      ParamNameLoadIOSBundleVersionShort = "cp_bundle_short_version_string";
      ParamNameLoadIOSBundleVersion = "cp_bundle_version";
      // Null marks a field this service does not take; code that builds events must check for null
      // and skip the field rather than send a null key.
      ParamNameLoadNumDiscared = null; // not supported
      ParamNameLoadDevice = "cp_device";
      ParamNameLoadPlatform = "platform";
      ParamNameLoadOSVersion = "cp_os_version";
      ParamNameLoadSDKVersion = "cp_sdk_version";

      // params for revenue
      ParamNameRevenueTotal = "total";
      ParamNameRevenueCurrCode = "currency_code";

      // params for user
      ParamNameUserCountry = "country";
      ParamNameUserLang = "lang";
      ParamNameUserGender = "gender";

      // for batch events, field names specific to events being written as a batch (not supported)
      ParamNameDelta = null;
      ParamNameRetries = null;

      // Event parameters to all event types
      ParamNameVersion = "version";
      ParamNameSession = "session";
    }
  }
  
  public class OmniataConstants : AnalyticsConstants
  {
    /// <summary>
    /// Sets every field the base class defines; unlike Catalytics, this service supports the
    /// discard count and the batch fields.
    /// </summary>
    public OmniataConstants(AnalyticsMode mode, string apiKey)
    {
      // copy constructor params
      Mode = mode;
      APIKey = apiKey;

      // wait 0.5 seconds between each event in en event stream
      SleepTime = 0.5f;

      // All four addresses carry no scheme; the caller adds it. Plain and SSL share one address
      // for each mode.
      APIURL = "api.omniata.com/event";
      APIURLSSL = "api.omniata.com/event";
      TestAPIURL = "api-test.omniata.com/event";
      TestAPIURLSSL = "api-test.omniata.com/event";

      // Every event name below starts with this prefix; changing it here does not rename them.
      DefaultEventPrefix = "om";

      // As in Catalytics, TEST and STAGING select the test endpoints and RELEASE alone the live ones.
      IsForTestAPI = ((mode == AnalyticsMode.TEST) || (mode == AnalyticsMode.STAGING));
      IsForNormalAPI = (mode == AnalyticsMode.RELEASE);

      // core event names
      EventTypeLoad = "om_load";
      EventTypeLinkID = "om_link_id";
      EventTypeRevenue = "om_revenue";
      EventTypeUser = "om_user";

      // field names for core event required parameters
      ParamNameAPIKey = "api_key";
      ParamNameUserID = "uid";
      ParamNameLinkID = "extid";
      ParamNameEventType = "om_event_type";

      // params for "load" event
      ParamNameLoadRefCode = "ref_code";
      ParamNameLoadAndroidDevice = "om_android_device";
      ParamNameLoadAndroidHardware = "om_android_hardware";
      ParamNameLoadAndroidSerial = "om_android_serial";
      ParamNameLoadAndroidID = "om_android_id";
      ParamNameLoadIOSBundleID = "om_ios_bundle_identifier";
      ParamNameLoadIOSBundleVersionShort = "om_ios_bundle_short_version_string";
      ParamNameLoadIOSBundleVersion = "om_ios_bundle_version";
      ParamNameLoadNumDiscared = "om_discarded";
      ParamNameLoadDevice = "om_device";
      ParamNameLoadPlatform = "om_platform";
      ParamNameLoadOSVersion = "om_os_version";
      ParamNameLoadSDKVersion = "om_sdk_version";

      // params for revenue
      ParamNameRevenueTotal = "total";
      ParamNameRevenueCurrCode = "currency_code";

      // params for user
      ParamNameUserCountry = "country";
      ParamNameUserLang = "lang";
      ParamNameUserGender = "gender";

      // for batch events, field names specific to events being written as a batch
      ParamNameDelta = "om_delta";
      ParamNameRetries = "om_retries";

      // Event parameters to all event types
      ParamNameVersion = "version";
      ParamNameSession = "session";
    }
  }
}
