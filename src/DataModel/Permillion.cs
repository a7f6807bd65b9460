namespace DataModel
{
    /// <summary>
    /// Rates that the master data keeps as parts per million: 1000000 stands for 1.0.
    /// </summary>
    public static class Permillion
    {
        public const int MILLION = 1000000;

        /// <summary>
        /// The rate as a factor, e.g. 250000 gives 0.25.
        /// </summary>
        public static double ToRate(this int value)
        {
            return (double)value / MILLION;
        }

        /// <summary>
        /// The rate as a percentage, e.g. 250000 gives 25.
        /// </summary>
        public static double ToEffectPercenRate(int value)
        {
            return (double)value * 100 / MILLION;
        }

        /// <summary>
        /// How far the rate is from 1.0, as a percentage, e.g. 1200000 gives 20 and 800000 gives -20.
        /// </summary>
        public static double ToEffectPercenRateRelativeMillion(int value)
        {
            return (double)(value - MILLION) * 100 / MILLION;
        }
    }
}
