// Stand-in for the AppCenter telemetry service (Microsoft.AppCenter, .Analytics, .Crashes, .Distribute):
// nothing goes to the network; Crashes.TrackError writes the error and its properties to stderr.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>
        /// Empty here, ignoring both arguments, unlike the SDK's Start, which configures it with
        /// the secret and starts the listed services.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }

    // The enabled flag of one service, kept in memory.
    public class ServiceSwitch
    {
        private bool enabled;

        public Task SetEnabledAsync(bool value)
        {
            enabled = value;
            return Task.CompletedTask;
        }

        public Task<bool> IsEnabledAsync() => Task.FromResult(enabled);
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        private static readonly ServiceSwitch Switch = new ServiceSwitch();

        public static Task SetEnabledAsync(bool enabled) => Switch.SetEnabledAsync(enabled);

        public static Task<bool> IsEnabledAsync() => Switch.IsEnabledAsync();
    }
}

namespace Microsoft.AppCenter.Distribute
{
    public static class Distribute
    {
        private static readonly ServiceSwitch Switch = new ServiceSwitch();

        public static Task SetEnabledAsync(bool enabled) => Switch.SetEnabledAsync(enabled);

        public static Task<bool> IsEnabledAsync() => Switch.IsEnabledAsync();
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public enum UserConfirmation
    {
        DontSend,
        Send,
        AlwaysSend
    }

    public static class Crashes
    {
        private static readonly ServiceSwitch Switch = new ServiceSwitch();

        public static Task SetEnabledAsync(bool enabled) => Switch.SetEnabledAsync(enabled);

        public static Task<bool> IsEnabledAsync() => Switch.IsEnabledAsync();

        /// <summary>
        /// Empty here; the SDK sends or drops the pending crash reports by the user's choice.
        /// </summary>
        public static void NotifyUserConfirmation(UserConfirmation userConfirmation)
        {
        }

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            Console.Error.WriteLine($"TrackError: {exception}");
            foreach (var property in properties ?? new Dictionary<string, string>())
                Console.Error.WriteLine($"  {property.Key}: {property.Value}");
        }
    }
}
