using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Enumerable = System.Linq.Enumerable;

namespace Brarovo.Solrivik.Comun.Services
{

    /// <summary>
    /// Singleton that runs stored jobs one at a time and pauses failed or unfinished ones for 60
    /// seconds before they are picked up again.
    /// </summary>
    public class JobsOrchestrator : IDisposable
    {
        /// <summary>
        /// Delays in seconds handed to Retry.DoAsync; the three entries match the attempt count of
        /// 3 passed with them.
        /// </summary>
        private int[] delayPerAttemptInSeconds = { 2, 10, 20 };

        private static JobsOrchestrator instance;
        private readonly Logger log = LoggerFactory.GetLogger(typeof(JobsOrchestrator));
        private readonly IJobsStorage jobsStorage = DependencyService.Get<IJobsStorage>();

        private CancellationTokenSource cancellationTokenSource;

        // flag que marca si inicializado el proceso por primera vez
        private bool hasBeenInitialized;
        // flag que indica si hay un proceso de ejecución de jobs actualmente en ejecución
        private bool isRunning;

        public static JobsOrchestrator Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new JobsOrchestrator();
                }
                return instance;
            }
        }

        /// <summary>
        /// Inicialización, debe llamarse al iniciar el sistema
        /// </summary>
        public void Initialize()
        {
            // por si ya se hubiera inicializado primero cerramos cualquier anterior inicio
            if (hasBeenInitialized)
            {
                AbortExecution();
            }
            hasBeenInitialized = true;
            // inciamos todas las cosas relacionadas con el job orchestrator
            isRunning = false;
            // A fresh token source, since any previous one was cancelled by AbortExecution.
            cancellationTokenSource = new CancellationTokenSource();

            // nos subscribimos al evento de añdir jobs
            MessagingCenter.Instance.SubscribeOnThreadSafe<Job>(this, JobsService.ADD_JOB, AddJobEventHandler);
            
            // reactivamos todos los jobs que pudieran haber quedado en pausa por si se hubiera abortado la ejecución
            // para que los job que estuvieran en espera puedan continuar con su ejecución
            ReactivatePausedJobs();
            // empezamos la ejecución de los jobs pendientes guardados
            ExecutePendingJobs().ConfigureAwait(false);
        }

        /// <summary>
        /// Cancela la ejecución de todos los jobs pendientes y los elimina totalmente
        /// </summary>
        public void CancelAndRemoveJobs()
        {
            // The running loop stops after its current job, because it checks the token source it
            // started with.
            cancellationTokenSource?.Cancel();

            // Every stored job is removed, completed and paused ones included.
            foreach (Job job in GetAllJobs())
                jobsStorage.Remove(job);
            
            isRunning = false;
            // A new token source lets jobs added later run, while the old loop still sees its own
            // cancelled source.
            cancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// Cierra la ejecución de todos los jobs, se para toda ejecución y se quita la susbcripción al 
        /// evento de añadido de nuevos jobs
        /// </summary>
        public void AbortExecution()
        {
            cancellationTokenSource?.Cancel();
            // With isRunning false, a later Initialize or added job starts a new loop.
            isRunning = false;
            
            // nos quitamos también la subsciripción al servicio de la adición de jobs
            MessagingCenter.Instance.UnsubscribeOnThreadSafe<Job>(this, JobsService.ADD_JOB);
        }
		 
		// reactiva todos los jobs que se quedaron en pausa por si la inicialización del orchestrator
		// se hubiera terminado antes de retomar la ejecución de algún job pausado
		private void ReactivatePausedJobs()
		{
            List<Job> pausedJobs = GetPausedJobs();
			foreach (Job job in pausedJobs)
			{
				job.IsPaused = false;
				jobsStorage.Update(job);
			}
		}

        private void AddJobEventHandler(Job job)
        {
            // miramos de ejecutar el job por si no hubiera otro "thread" en ejecución
            // si hubiera algún otro este empezaría con todos los pendientes y no sería necesario
            // volver a lanzar otro
            if (!isRunning)
            {
                // Not awaited, so the handler returns while the jobs run.
                ExecutePendingJobs().ConfigureAwait(false);
            }
        }
        
        /// <summary>
        /// Each pass reads storage again, so jobs added while one runs are picked up by this same
        /// loop; the method recurses once per executed job.
        /// </summary>
        private async Task ExecutePendingJobs()
        {
            // miramos el primer job pendiente (que no esté completado y no esté en pausa)
            var pendingJob = GetAllPendingJobs().FirstOrDefault();
            if (pendingJob == null)
            {
                // flagg que indica que ya no se están ejecutando jobs
                isRunning = false;
                // si no hay jobs pendientes salimos
                return;
            }
            // a partir de aquí ya hay ejecucion
            isRunning = true;
            
            // se guarda la referencia actual a la que apunta el cancelation token
            // para luego comprobar si ora vez es el mismo
            var currentCancellationTokenSource = cancellationTokenSource;
            // ejecutamos el job
            await ExecuteJob(pendingJob, cancellationTokenSource);
            // comprovamos si se ha cancelado toda la ejecución
            // en ese caso simplemente salimos
            if (currentCancellationTokenSource.IsCancellationRequested)
            {
                // Returns without touching isRunning, because the canceller has already reset it.
                return;
            }
            // comprovamos si hay otros jobs pendientes de ejecutar
            if (ContainsPendingJobs())
            {
                // si hay lanzamos la ejecución de los pendientes
                await ExecutePendingJobs();
            }
            else
            {
                // si no seguimos hacia el exit (que desmarca el flag de estar ejecutando)
                isRunning = false;
            }
        }
        
        /// <summary>
        /// Runs one job with retries. A completed job is removed, an unfinished or failing one is
        /// stored and paused, and a cancelled one is left in storage as it was.
        /// </summary>
        private async Task ExecuteJob(Job job, CancellationTokenSource cts)
        {
            try
            {
                // Exceptions that still escape after the retries land in the handlers below.
                await Retry.DoAsync(() => job.Execute(cts.Token), delayPerAttemptInSeconds, 3, typeof(OperationCanceledException));

                if (!job.IsCompleted)
                {
                    // Storing here keeps whatever state the job reached before it is paused.
                    jobsStorage.Update(job);
                    PostponeJobExecution(job);
                    return;
                }
                jobsStorage.Remove(job);
            }
            catch (OperationCanceledException e)
            {
                // The stored job is not changed; the caller then checks its token source to decide
                // whether to stop.
                log.WriteLine(e);
                //No seguimos tratando la excepción para que el bucle del job se detenga
            }
            catch (Exception e)
            {
                log.WriteLine(e);
                jobsStorage.Update(job);
                PostponeJobExecution(job);
            }
        }

        /// <summary>
        /// The pending query skips paused jobs, so in the meantime the loop moves on to the next
        /// job.
        /// </summary>
        private void PostponeJobExecution(Job job)
        {
            // marcamos el job actual en pausa
            job.IsPaused = true;
            jobsStorage.Update(job);
            // lanzamos un timer que en 60 segundos retomará la ejecución
            // programa un timer que lanzará un evento que obligará a mirar si hay algo pendiente
            StoppableTimer.Start(TimeSpan.FromSeconds(60), () =>
            {
                // activamos de nuevo el job
                job.IsPaused = false;
                // Storage is updated before the loop starts, so the pending query sees the job as
                // active.
                jobsStorage.Update(job);
                // lanzamos la ejecución de jobs pendientes si no hay otro bucle en marcha
                if (!isRunning)
                {
                    ExecutePendingJobs().ConfigureAwait(false);
                }
                return false;
            }, cancellationTokenSource);
        }

        private bool ContainsPendingJobs()
        {
            // Uses the same filter as GetAllPendingJobs: pending means neither completed nor
            // paused.
            return jobsStorage.GetAll().Any(j => !j.IsCompleted && !j.IsPaused);
        }
        
        // obtiene de todos los jobs los pendientes que que no estén completados y no estén en pausa
        // devuelve una lista según el orden de la ejecución
        private List<Job> GetAllPendingJobs()
        {
            return Enumerable.ToList(Enumerable.Where(jobsStorage.GetAll(), j => !j.IsCompleted && !j.IsPaused));
        }
        
        // obtiene de todos los jobs los que tengan el flag de pausado, independientemente de si estén completados o no
        // devuelve una lista según el orden de la ejecución
        private List<Job> GetPausedJobs()
        {
            return Enumerable.ToList(Enumerable.Where(jobsStorage.GetAll(), j => j.IsPaused));
        }
        
        private List<Job> GetAllJobs()
        {
            return Enumerable.ToList(jobsStorage.GetAll());
        }

        /// <summary>
        /// Only the token source is disposed; the message subscription is removed by
        /// AbortExecution.
        /// </summary>
        public void Dispose()
        {
            cancellationTokenSource?.Dispose();
        }
    }
}
