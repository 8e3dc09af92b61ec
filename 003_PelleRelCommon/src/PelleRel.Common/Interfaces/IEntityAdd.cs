namespace PelleRel.Common.Interfaces;

/// <summary>
/// Interface for adding entities
/// </summary>
public interface IEntityAdd
{
    /// <summary>
    /// Method that is called when the value of the field at the given index has changed
    /// </summary>
    /// <param name="_FieldIndex">The index of the field</param>
    void FieldValueChangedAt(int _FieldIndex);
}
