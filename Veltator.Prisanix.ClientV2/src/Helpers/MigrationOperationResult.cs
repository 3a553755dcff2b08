namespace Veltator.Prisanix.ClientV2.Helpers
{
    /// <summary>
    /// Whether a step of moving from the old app worked, and what to tell the user.
    /// </summary>
    public class MigrationOperationResult
    {
        public bool Success { get; set; }

        public string Message { get; set; }
    }
}
