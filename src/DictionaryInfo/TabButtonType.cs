namespace DictionaryInfo
{
    /// <summary>
    /// Indexes of the building panels' tabs that the advisors point at: the tab after Info.
    /// </summary>
    public static class TabButtonType
    {
        public const int Cure = 1;
        public const int Garrison = 1;
    }
}
