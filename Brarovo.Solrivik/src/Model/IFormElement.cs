namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// One field of a dynamic form, built by FormsFactory from the field's structure.
    /// </summary>
    public interface IFormElement
    {
        /// <summary>
        /// The field's name, shown above it.
        /// </summary>
        string Name { get; }
    }
}
