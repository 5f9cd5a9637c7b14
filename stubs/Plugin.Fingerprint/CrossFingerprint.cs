// Stand-in for the Plugin.Fingerprint package (not served here): the fingerprint service of a phone with no sensor.
using System.Threading;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        static readonly IFingerprint current = new NoSensorFingerprint();

        public static IFingerprint Current => current;

        // This phone has no fingerprint sensor: nothing is available and every request fails.
        class NoSensorFingerprint : IFingerprint
        {
            public Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false)
            {
                return Task.FromResult(FingerprintAvailability.NoSensor);
            }

            public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default)
            {
                var message = cancellationToken.IsCancellationRequested
                    ? "Authentication was canceled."
                    : "This device has no fingerprint sensor.";
                return Task.FromResult(new FingerprintAuthenticationResult(false, message));
            }
        }
    }
}

namespace Plugin.Fingerprint.Abstractions
{
    public interface IFingerprint
    {
        Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false);

        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default);
    }

    public enum FingerprintAvailability
    {
        Unknown,
        NoSensor
    }

    // What the system dialog would show: Reason as its text, CancelTitle and FallbackTitle on its buttons.
    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string reason)
        {
            Reason = reason;
        }

        public string Reason { get; }

        public string CancelTitle { get; set; }

        public string FallbackTitle { get; set; }

        // Let the device PIN or pattern stand in for the fingerprint.
        public bool AllowAlternativeAuthentication { get; set; }
    }

    public class FingerprintAuthenticationResult
    {
        public FingerprintAuthenticationResult(bool authenticated, string errorMessage)
        {
            Authenticated = authenticated;
            ErrorMessage = errorMessage;
        }

        public bool Authenticated { get; }

        public string ErrorMessage { get; }
    }
}
