using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils.Globals;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Decorador de BaseService
    /// </summary>
    public class BaseServiceDecorator : BaseService
    {
        /// <summary>
        /// Resolved once per instance at construction; if no implementation is registered the field
        /// stays null and later calls through it fail.
        /// </summary>
        private readonly IOpenIdService openIdService = DependencyService.Get<IOpenIdService>();
        private readonly IErrorPopupService errorPopupService = DependencyService.Get<IErrorPopupService>();
        private readonly ILoadingPopupService loadingPopupService = DependencyService.Get<ILoadingPopupService>();
        private readonly IRetryDialogService retryDialogService = DependencyService.Get<IRetryDialogService>();

        /// <summary>
        /// Configuración de servicio por defecto.
        /// </summary>
        /// <value>The default service configuration.</value>
        private readonly ServiceConfiguration DefaultServiceConfiguration = ServiceConfiguration.Default;

        /// <summary>
        /// The log.
        /// </summary>
        private readonly Logger log = LoggerFactory.GetLogger(typeof(BaseServiceDecorator));

        /// <summary>
        /// Serialises token refresh so that concurrent requests failing authentication at the same
        /// time refresh the token one at a time instead of all at once.
        /// </summary>
        private SemaphoreSlim authenticateExceptionSemaphore = new SemaphoreSlim(1);

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Brarovo.Inet.Comun.Services.BaseServiceDecorator"/> class.
        /// </summary>
        public BaseServiceDecorator()
        {
        }

        /// <summary>
        /// Gets an asynchronous result. Doesn't control "FormatException".
        /// </summary>
        /// <returns>The asynchronous.</returns>
        /// <param name="urlPattern">URL pattern.</param>
        /// <param name="serviceConfiguration">Service configuration.</param>
        /// <typeparam name="TResult">The 1st type parameter.</typeparam>
        protected Task<TResult> GetAsync<TResult>(string urlPattern, ServiceConfiguration serviceConfiguration = null)
        {
            // The lambda defers the base call so the wrapper can show the indicator first and
            // rerun the same request after a token refresh.
            return InternalExecuteOperationAsync(urlPattern, () => base.GetAsync<TResult>(urlPattern, serviceConfiguration), serviceConfiguration);
        }

        /// <summary>
        /// Executes de GetAsync operation and so serialization name location.
        /// </summary>
        /// <returns>The get asynchronous.</returns>
        /// <param name="urlPattern">URL pattern.</param>
        /// <param name="parameters">Parameters.</param>
        /// <param name="serviceConfiguration">Service configuration.</param>
        /// <typeparam name="TResult">The 1st type parameter.</typeparam>
        protected Task<TResult> GetAsync<TResult>(string urlPattern, Dictionary<string, string> parameters, ServiceConfiguration serviceConfiguration = null)
        {
            return InternalExecuteOperationAsync(urlPattern, () => base.GetAsync<TResult>(urlPattern, parameters, serviceConfiguration), serviceConfiguration);
        }

        /// <summary>
        /// Gets an asynchronous result from a URL using a json payload
        /// </summary>
        /// <returns>The asynchronous.</returns>
        /// <param name="urlPattern">URL pattern.</param>
        /// <param name="payload">Json content.</param>
        /// <param name="serviceConfiguration">Service configuration.</param>
        /// <typeparam name="TResult">The 1st type parameter.</typeparam>
        protected Task<TResult> GetAsync<TResult>(string urlPattern, object payload, ServiceConfiguration serviceConfiguration = null)
        {
            return InternalExecuteOperationAsync(urlPattern, () => base.GetAsync<TResult>(urlPattern, payload, serviceConfiguration), serviceConfiguration);
        }

        /// <summary>
        /// Gets a json string response
        /// </summary>
        /// <returns>The async.</returns>
        /// <param name="url">URL pattern.</param>
        /// <param name="serviceConfiguration">Service configuration.</param>
        /// <typeparam name="TResult">The 1st type parameter.</typeparam>
        protected Task<TResult> GetUrlAsync<TResult>(string url, ServiceConfiguration serviceConfiguration = null)
        {
            // Wrapped like the other operations, so a failure returns default(TResult) unless the
            // configuration asks for the exception to be rethrown.
            return InternalExecuteOperationAsync(url, () => base.GetUrlAsync<TResult>(url, serviceConfiguration), serviceConfiguration);
        }

        /// <summary>
        /// Posts an asynchronous.
        /// </summary>
        /// <returns>The asynchronous.</returns>
        /// <param name="urlPattern">URL pattern.</param>
        /// <param name="parameters">Parameters.</param>
        /// <param name="serviceConfiguration">Service configuration.</param>
        /// <typeparam name="TResult">The 1st type parameter.</typeparam>
        protected Task<TResult> PostAsync<TResult>(string urlPattern, Dictionary<string, string> parameters, ServiceConfiguration serviceConfiguration = null)
        {
            return InternalExecuteOperationAsync(urlPattern, () => base.PostAsync<TResult>(urlPattern, parameters, serviceConfiguration), serviceConfiguration);
        }

        /// <summary>
        /// Posts an asynchronous and retrieves the JsessionID and FFCookies
        /// </summary>
        /// <returns>The string with cookies async.</returns>
        /// <param name="urlPattern">URL pattern.</param>
        /// <param name="parameters">Parameters.</param>
        /// <param name="serviceConfiguration">Service configuration.</param>
        protected Task<CookieSession> PostStringWithCookiesAsync(string urlPattern, Dictionary<string, string> parameters, ServiceConfiguration serviceConfiguration = null)
        {
            return InternalExecuteOperationAsync(urlPattern, () => base.PostStringWithCookiesAsync(urlPattern, parameters, serviceConfiguration), serviceConfiguration);
        }

        /// <summary>
        /// Posts an asynchronous.
        /// </summary>
        /// <returns>The JSON asynchronous.</returns>
        /// <param name="urlPattern">URL pattern.</param>
        /// <param name="payload">Payload.</param>
        /// <param name="urlParameters">Parameters.</param>
        /// <param name="serviceConfiguration">Service configuration.</param>
        /// <typeparam name="TResult">The 1st type parameter.</typeparam>
        protected Task<TResult> PostJsonAsync<TResult>(string urlPattern, Object payload, Dictionary<string, string> urlParameters = null, ServiceConfiguration serviceConfiguration = null)
        {
            return InternalExecuteOperationAsync(urlPattern, () => base.PostJsonAsync<TResult>(urlPattern, payload, urlParameters, serviceConfiguration), serviceConfiguration);
        }

        /// <summary>
        /// Posts an asynchronous.
        /// </summary>
        /// <returns>The JSON file asynchronous.</returns>
        /// <param name="urlPattern">URL pattern.</param>
        /// <param name="payload">Payload.</param>
        /// <param name="mediaParts">Set md parts.</param>
        /// <param name="namePublish">Name Publish.</param>
        /// <param name="urlParameters">Parameters.</param>
        /// <param name="serviceConfiguration">Service configuration.</param>
        /// <typeparam name="TResult">The 1st type parameter.</typeparam>
        protected Task<TResult> PostJsonWithMediaPartAsync<TResult>(string urlPattern, Object payload, IEnumerable<MediaPart> mediaParts, string namePublish, Dictionary<string, string> urlParameters = null, ServiceConfiguration serviceConfiguration = null)
        {
            return InternalExecuteOperationAsync(urlPattern, () => base.PostJsonWithMediaPartAsync<TResult>(urlPattern, payload, mediaParts, namePublish, urlParameters, serviceConfiguration), serviceConfiguration);
        }

        /// <summary>
        /// Gets the binary data asynchronous.
        /// </summary>
        /// <returns>The data asynchronous.</returns>
        /// <param name="url">URL.</param>
        /// <param name="serviceConfiguration">Service configuration.</param>
        /// <param name="progressReporter">Progress reporter.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        protected async Task<byte[]> GetDataAsync(string url, ServiceConfiguration serviceConfiguration = null, System.IProgress<DownloadProgress> progressReporter = null, CancellationToken? cancellationToken = null)
        {
            // Awaited here rather than returned directly; the result and the error handling are
            // the same as in the non-async wrappers.
            return await InternalExecuteOperationAsync(url, () => base.GetDataAsync(url, serviceConfiguration, progressReporter, cancellationToken), serviceConfiguration);
        }

        /// <summary>
        /// Gets the contenct's file name.
        /// </summary>
        /// <returns>The filename async.</returns>
        /// <param name="url">URL.</param>
        /// <param name="serviceConfiguration">Service configuration.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        protected async Task<string> GetFileNameAsync(string url, ServiceConfiguration serviceConfiguration = null, CancellationToken? cancellationToken = null)
        {
            return await InternalExecuteOperationAsync(url, () => base.GetFileNameAsync(url, serviceConfiguration, cancellationToken), serviceConfiguration);
        }

        protected Task<Byte[]> GetImageAsync(string urlPattern, Dictionary<string, string> parameters = null, ServiceConfiguration serviceConfiguration = null)
        {
            return InternalExecuteOperationAsync(urlPattern, () => base.GetImageAsync(urlPattern, parameters, serviceConfiguration), serviceConfiguration);
        }

        protected Task<Byte[]> GetImageUrlAsync(string url, ServiceConfiguration serviceConfiguration = null)
        {
            return InternalExecuteOperationAsync(url, () => base.GetImageUrlAsync(url, serviceConfiguration), serviceConfiguration);
        }

        /// <summary>
        /// Deletes an asynchronous.
        /// </summary>
        /// <returns>The asynchronous.</returns>
        /// <param name="urlPattern">URL pattern.</param>
        /// <param name="parameters">Parameters.</param>
        /// <param name="serviceConfiguration">Service configuration.</param>
        /// <typeparam name="TResult">The 1st type parameter.</typeparam>
        protected Task<TResult> DeleteAsync<TResult>(string urlPattern, Dictionary<string, string> parameters = null, ServiceConfiguration serviceConfiguration = null)
        {
            return InternalExecuteOperationAsync(urlPattern, () => base.DeleteAsync<TResult>(urlPattern, parameters, serviceConfiguration), serviceConfiguration);
        }

        /// <summary>
        /// Puts an asynchronous.
        /// </summary>
        /// <returns>The asynchronous.</returns>
        /// <param name="urlPattern">URL pattern.</param>
        /// <param name="parameters">Parameters.</param>
        /// <param name="serviceConfiguration">Service configuration.</param>
        /// <typeparam name="TResult">The 1st type parameter.</typeparam>
        protected Task<TResult> PutAsync<TResult>(string urlPattern, Dictionary<string, string> parameters = null, ServiceConfiguration serviceConfiguration = null)
        {
            return InternalExecuteOperationAsync(urlPattern, () => base.PutAsync<TResult>(urlPattern, parameters, serviceConfiguration), serviceConfiguration);
        }

        protected Task<TResult> PutJsonAsync<TResult>(string urlPattern, Object payload, Dictionary<string, string> urlParameters = null, ServiceConfiguration serviceConfiguration = null)
        {
            return InternalExecuteOperationAsync(urlPattern, () => base.PutJsonAsync<TResult>(urlPattern, payload, urlParameters, serviceConfiguration), serviceConfiguration);
        }

        protected Task<HttpResponseMessage> HeadAsync(string url)
        {
            // No configuration is passed, so the default configuration always applies to HEAD
            // requests.
            return InternalExecuteOperationAsync(url, () => base.HeadAsync(url));
        }

        /// <summary>
        /// Execute BaseService operation
        /// </summary>
        /// <returns>The execute operation asynchronously.</returns>
        /// <param name="urlPattern">URL pattern.</param>
        /// <param name="executeAction">BaseService operation.</param>
        /// <param name="serviceConfiguration">Service configuration.</param>
        /// <typeparam name="TResult">The 1st type parameter.</typeparam>
        protected async Task<TResult> InternalExecuteOperationAsync<TResult>(string urlPattern, Func<Task<TResult>> executeAction, ServiceConfiguration serviceConfiguration = null)
        {
            try
            {
                // A null configuration falls back to the default, so the handlers further down
                // never see null.
                serviceConfiguration = serviceConfiguration ?? DefaultServiceConfiguration;

                await BeforeExecution(serviceConfiguration);

                // AfterExecution runs only on success; on failure the indicator is closed through
                // ManageException or the authentication handlers instead.
                TResult operationResult = await executeAction();

                await AfterExecution(serviceConfiguration);

                return operationResult;
            }
            catch (AuthenticationException authenticationException)
            {
                // An authentication failure is not reported as a normal error; it goes to the
                // refresh path, which may run the same operation a second time.
                return await ManageAuthenticationException(authenticationException, executeAction, serviceConfiguration);
            }
            catch (BackendException backendException)
            {
                await log.ErrorAsync("Backend:" + backendException.Message);
                // Backend errors are tracked with their own properties, while other exceptions
                // only get a fixed tag naming this method.
                Tracker.TrackError(backendException.Message, backendException.GetType(), backendException.ToProperties());
                await ManageException(serviceConfiguration, backendException);
                // Reached only when ManageException does not rethrow, so callers must treat
                // default(TResult) as a failed call: null for reference types, zero or false for
                // value types.
                return default(TResult);
            }
            catch (Exception operationException)
            {
                await log.ErrorAsync("Operation", operationException);
                var properties = new Dictionary<string, string>();
                properties["duration"] = "BaseServiceDecorator.InternalExecuteOperationAsync";
                Tracker.TrackError(operationException.Message, operationException.GetType(), properties);
                await ManageException(serviceConfiguration, operationException);
                return default(TResult);
            }
        }

        /// <summary>
        /// Befores the execution.
        /// </summary>
        /// <returns>The execution.</returns>
        /// <param name="serviceConfiguration">Service configuration.</param>
        private async Task BeforeExecution(ServiceConfiguration serviceConfiguration)
        {
            // The loading service is checked for null here, but ManageException calls it without a
            // check.
            if (serviceConfiguration.LoadingOverlay && loadingPopupService != null)
            {
                await loadingPopupService.ShowIndicatorAsync();
            }

            // Open retry views are closed before a new attempt so that a stale one does not stay
            // over the request's outcome.
            if (serviceConfiguration.RetryModal || serviceConfiguration.RetryToast)
            {
                retryDialogService.CloseAllRetryViews();
            }
        }

        /// <summary>
        /// After the execution.
        /// </summary>
        /// <returns>The execution.</returns>
        /// <param name="serviceConfiguration">Service configuration.</param>
        private async Task AfterExecution(ServiceConfiguration serviceConfiguration)
        {
            if (serviceConfiguration.LoadingOverlay && loadingPopupService != null)
            {
                await loadingPopupService.DismissIndicatorAsync();
            }
        }

        /// <summary>
        /// Managing the exception.
        /// </summary>
        /// <returns>The exception.</returns>
        /// <param name="serviceConfiguration">Service configuration.</param>
        /// <param name="exception">Exception.</param>
        private async Task ManageException(ServiceConfiguration serviceConfiguration, Exception exception = null)
        {
            // The indicator is closed before the exception can be rethrown, so it is not left on
            // screen whichever path is taken.
            await loadingPopupService.CloseIndicatorAsync();

            if (serviceConfiguration.AvoidExceptionHandling
                || (serviceConfiguration.AvoidBackendExceptionHandling && exception is BackendException))
            {
                // With AvoidExceptionHandling the caller gets the original exception and no popup
                // is shown; with AvoidBackendExceptionHandling, server errors only.
                throw exception;
            }

            if (!serviceConfiguration.AvoidPopupException && exception is BackendException backendException)
            {
                var code = backendException.CodeError;
                if (!string.IsNullOrEmpty(backendException.ResponseData?.Code))
                {
                    // A numeric code in the response data replaces CodeError; if parsing fails,
                    // TryParse sets code to 0 and does not keep CodeError.
                    int.TryParse(backendException.ResponseData?.Code, out code);
                }
                await errorPopupService.ShowErrorPopupAsync(code, backendException.ResponseData);
            }
        }

        /// <summary>
        /// Managing the authentication exception.
        /// </summary>
        /// <returns>The authentication exception async.</returns>
        /// <param name="authenticationException">Authentication exception.</param>
        /// <param name="executeAction">BaseService operation.</param>
        /// <param name="configuration">Configuration.</param>
        /// <typeparam name="TResult">The 1st type parameter.</typeparam>
        private async Task<TResult> ManageAuthenticationException<TResult>(AuthenticationException authenticationException, Func<Task<TResult>> executeAction, ServiceConfiguration configuration = null)
        {
            try
            {
                // Every exit below must release exactly once, which is why the success path and
                // each catch all call Release.
                await authenticateExceptionSemaphore.WaitAsync();

                // A request that was waiting on the semaphore may find the token already refreshed
                // by an earlier caller; in that case it retries without refreshing again.
                if (openIdService.HasExpiredAccessToken())
                {
                    await openIdService.UpdateAuthenticateRefreshToken();
                }

                await BeforeExecution(configuration);

                // The operation is retried once only; an authentication failure here goes to
                // the catch below and is not refreshed again.
                TResult operationResult = await executeAction();

                await AfterExecution(configuration);

                authenticateExceptionSemaphore.Release();

                return operationResult;
            }
            catch (AuthenticationException authException)
            {
                // Released before handling, because ManageAuthenticationError may rethrow.
                authenticateExceptionSemaphore.Release();
                await ManageAuthenticationError(authException, configuration);
                return await Task.FromResult(default(TResult));
            }
            catch (Exception otherException)
            {
                Tracker.TrackErrorInfo("BaseServiceDecorator", "ManageAuthenticationException",
                    otherException.Message, otherException);
                authenticateExceptionSemaphore.Release();
                // Handled like a failure of the first attempt: the indicator is closed and the
                // configuration decides between a popup and a rethrow.
                await ManageException(configuration, otherException);
                return await Task.FromResult(default(TResult));
            }
        }

        /// <summary>
        /// Managing the authentication error.
        /// </summary>
        /// <returns>The authentication error async.</returns>
        /// <param name="authenticationException">Authentication exception.</param>
        /// <param name="configuration">Configuration.</param>
        private async Task ManageAuthenticationError(AuthenticationException authenticationException, ServiceConfiguration configuration)
        {
            Tracker.TrackError(new ErrorTrace(authenticationException, authenticationException.ToProperties()));

            // With AvoidAuthenticationHandling the exception reaches the caller without closing
            // the indicator or the session.
            if (configuration.AvoidAuthenticationHandling)
            {
                throw authenticationException;
            }

            await loadingPopupService?.CloseIndicatorAsync();

            // The session is closed only for non-OpenID authentication; under OpenID only the
            // indicator is dismissed.
            if (!Globals.IsOpenIdAuth)
            {
                authenticationException.CloseSession();
            }
        }
    }
}
