namespace Brarovo.Solrivik.WeShare.Model
{
    /// <summary>
    /// The state of the user's request on a trip or activity (PENDING, APPROVED, ...); a null or
    /// empty state means the user has made no request.
    /// </summary>
    public class State
    {
        public bool HasState { get; }

        public State(string state)
        {
            HasState = !string.IsNullOrEmpty(state);
        }
    }
}
