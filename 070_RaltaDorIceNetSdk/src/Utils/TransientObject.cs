namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// An object that is not stored yet: it knows the folder it is to be created in.
    /// </summary>
    public abstract class TransientObject
    {
        public abstract string TxFolderId { get; }
    }
}
