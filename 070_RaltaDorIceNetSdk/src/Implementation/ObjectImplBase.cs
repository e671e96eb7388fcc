namespace RaltaDor.IceNet.Sdk.Implementation
{
    /// <summary>
    /// Holder of the object spool flusher. No spool flusher exists in this build (nothing creates
    /// one), so there is nothing to discard.
    /// </summary>
    public static class ObjectImplBase
    {
        public static void DiscardSpoolFlusher() { }
    }
}
