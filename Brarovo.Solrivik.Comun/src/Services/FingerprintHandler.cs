/*
 * Runs fingerprint authentication through one shared handler, so that at most one request made
 * here holds a live cancellation source at a time. Each new request first cancels the one before
 * it and then asks the fingerprint plugin with its own token. Availability checks go straight to
 * the plugin, and a synchronous failure becomes an Unknown result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Services
{
	public class FingerprintHandler : IDisposable
	{
		private static FingerprintHandler instance;
		private CancellationTokenSource cancellation;

		/// <summary>
		/// Created on first read and reused after that.
		/// </summary>
		public static FingerprintHandler Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new FingerprintHandler();
				}
				return instance;
			}
		}

		public void Cancel()
		{
			cancellation?.Cancel();
		}

		public async Task<FingerprintAuthenticationResult> AuthenticateAsync(string reason, string cancel, string fallback)
		{
			// Cancels any earlier request still waiting before it replaces the token source it
			// used.
			Cancel();

			cancellation = new CancellationTokenSource();
			// Alternative authentication, such as a device credential, is offered only when
			// running on Android.
			var allowAlternativeAuthentication = Device.RuntimePlatform == "Android";

			var authRequestConfig = new AuthenticationRequestConfiguration(reason)
			{
				CancelTitle = cancel,
				FallbackTitle = fallback,
				AllowAlternativeAuthentication = allowAlternativeAuthentication
			};

			return await CrossFingerprint.Current.AuthenticateAsync(authRequestConfig, cancellation.Token);
		}

		public Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false)
		{
			try
			{
				return CrossFingerprint.Current.GetAvailabilityAsync(allowAlternativeAuthentication);
			}
			catch (Exception)
			{
				return Task.FromResult(FingerprintAvailability.Unknown);
			}
		}

		public void Dispose()
		{
			cancellation?.Dispose();
		}
	}
}
