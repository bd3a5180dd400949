namespace OptionManagement
{
    public partial class CfgDvDevice
    {
        /// <summary>Model name of the DS-5000.</summary>
        public const string ModelNameDS5000 = "DS-5000";

        /// <summary>Model name of the DS-3400.</summary>
        public const string ModelNameDS3400 = "DS-3400";

        /// <summary>Model name of the DS-5500.</summary>
        public const string ModelNameDS5500 = "DS-5500";
    }
}
