namespace RaltaDor.IceNet.Studio.ServiceBuilder.Engine
{
    /// <summary>
    /// What the templates read while they run: the analysed services and the product being generated.
    /// Static per application domain; Transfer fills it in the generation domain.
    /// </summary>
    public static class Context
    {
        public static BoAnalysisResult Analysis;

        public static ContextProperties ContextProperties;
    }
}
