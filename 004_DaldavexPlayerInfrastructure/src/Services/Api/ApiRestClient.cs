/*
 * Sets up the RestSharp client shared by the API services: it passes credential changes to the
 * request authenticator and plugs in a Newtonsoft JSON serializer whose date settings fix how
 * DateTime values cross the wire.
 */
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RestSharp;
using RestSharp.Serializers;
using RestSharp.Serializers.NewtonsoftJson;

namespace Daldavex.Player.Infrastructure.Services.Api;

public class ApiRestClient(RestClientOptions restClientOptions)
    : RestClient(restClientOptions, null, UseSerializer, true), IApiRestClient
{
    public void UpdateCredentials(string deviceKey, string devicePassword)
    {
        // Credentials change only when the authenticator is a PrinovioHmacSha256Authenticator;
        // otherwise the call does nothing.
        if ((Options.Authenticator is PrinovioHmacSha256Authenticator authenticator))
            authenticator.UpdateCredentials(deviceKey, devicePassword);
    }

    private static void UseSerializer(SerializerConfig serializer)
    {
        serializer.UseSerializer(() =>
            new JsonNetSerializer(new JsonSerializerSettings
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                Converters =
                {
                    new IsoDateTimeConverter
                    {
                        // The separators are quoted so they stay literal instead of following a
                        // culture's date and time separators; with the invariant culture and UTC
                        // handling, serialized dates don't depend on the device locale or time
                        // zone.
                        DateTimeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.ffffzzzz",
                        Culture = CultureInfo.InvariantCulture
                    }
                }
            }));
    }
}
