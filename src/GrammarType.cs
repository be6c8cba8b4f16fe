namespace TestScenarios
{
    /// <summary>
    /// Grammar used to generate text
    /// </summary>
    public enum GrammarType
    {
        /// <summary>
        /// Lorem Ipsum text
        /// </summary>
        LoremIpsum,
        /// <summary>
        /// Chinese text
        /// </summary>
        Chinese,
        /// <summary>
        /// Cyrillic text
        /// </summary>
        Cyliric,
        /// <summary>
        /// Bacon Lorem Ipsum text
        /// </summary>
        BaconLoremIpsum,
        /// <summary>
        /// Zombie Lorem Ipsum text
        /// </summary>
        ZombieLoremIpsum
    }
}
