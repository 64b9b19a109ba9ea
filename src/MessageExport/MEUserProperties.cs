namespace MessageExport
{
    /// <summary>The user property that marks an incoming mail as handled.</summary>
    public static class MEUserProperties
    {
        public const string ME_PROCESSED_PROPERTY_NAME = "MEProcessed";
        public const string ME_PROCESSED_PROPERTY_VALUE = "True";
    }
}
