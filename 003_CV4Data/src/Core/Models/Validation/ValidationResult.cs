namespace CV4.Core.Models.Validation
{
    /// <summary>
    /// The outcome of checking one value: IsValid, and the message shown when it is not.
    /// </summary>
    public class ValidationResult
    {
        public bool IsValid { get; set; }
        public string Message { get; set; }
    }
}
