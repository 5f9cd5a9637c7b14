using System;
using System.Threading;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Comun.Model
{
    public partial class Job
    {
        /// <summary>
        /// The unique identifier of the Job. This value is generated automatically
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The Type name of the type running the job. This value is generated automatically
        /// </summary>
        public string JobType { get; set; }

        /// <summary>
        /// The attached Job Data. The actual technical data the Job needs to execute
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// The Type name of the attached data. This value is generated automatically
        /// </summary>
        public string DataType { get; set; }

        /// <summary>
        /// Indicates if the Job is completed or not.
        /// </summary>
        public bool IsCompleted { get; set; }

        /// <summary>
        /// Indicates if the Job is paused or not.
        /// </summary>
        public bool IsPaused { get; set; }

        /// <summary>
        /// The number of attempts made to do this Job.
        /// </summary>
        public int Attempts { get; set; }

        /// <summary>
        /// For serialization, do not use for business logic
        /// </summary>
        internal Job()
        {
        }

        /// <summary>
        /// Data must not be null, since its runtime type is read here. JobType is the runtime type
        /// of this instance, so a Job&lt;T&gt; records its closed generic type.
        /// </summary>
        public Job(object data)
        {
            Id = Guid.NewGuid().ToString();
            Data = data;
            DataType = Data.GetType().AssemblyQualifiedName;
            JobType = this.GetType().AssemblyQualifiedName;
        }

        /// <summary>
        /// Attempts goes up before the work runs, so a run that throws or is cancelled still
        /// counts. IsCompleted becomes true only when Execution finishes without throwing.
        /// </summary>
        public async Task Execute(CancellationToken cancellationToken)
        {
            BeforeExecution();
            await Execution(cancellationToken);
            AfterExecution();
        }

        private void BeforeExecution()
        {
            IsCompleted = false;
            Attempts++;
        }

        private void AfterExecution() => IsCompleted = true;

    }


    public class Job<T>
        : Job
    {
        public T TypedData
        {
            // The cast throws when Data is not a T.
            get => (T)Data;
        }

        public Job()
            : base()
        {
        }
        public Job(T data)
            : base(data)
        {
        }
    }
}
