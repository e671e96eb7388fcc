namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    /// <summary>Marks the annotation objects of the Full repository (CAnnObjectImpl).</summary>
    public interface IAnnObjectImpl
    {
    }
}
