/*
 * Plain property holders: QlmData groups a customer record with its license data, and
 * QlmCustomerInfo holds a user id, full name and email.
 */
namespace CV4.Data.Model {
    public class QlmData {
        public QlmCustomerInfo CustomerInfo { get; set; }
        public QlmLicenseData LicenseData { get; set; }
    }

    public class QlmCustomerInfo {
        public int UserId { get; set; }
        public string FullName { get; set; }
        public string Email { get; set; }
    }
}
