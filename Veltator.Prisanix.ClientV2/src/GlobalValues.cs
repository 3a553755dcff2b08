namespace Veltator.Prisanix.ClientV2
{
    public static class GlobalValues
    {
        /// <summary>
        /// The names Device.RuntimePlatform answers.
        /// </summary>
        public static class Platforms
        {
            public const string UWP = "UWP";
        }
    }
}
