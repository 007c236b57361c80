using System;

namespace CV4.Data.Model
{
    /// <summary>
    /// Licensing data model
    /// </summary>
    /// <remarks>Using nullable for NOT NULL columns is because to easily detect initial state of field(if initialized or not)</remarks>
    public class QlmLicenseData
    {
        public int? Id { get; set; }

        public string ActivationKey { get; set; }

        public string ComputerKey { get; set; }

        public string ComputerId { get; set; }

        public int? UserId { get; set; }

        public int? ProductId { get; set; }

        public string MajorVersion { get; set; }

        public string MinorVersion { get; set; }

        public DateTime? OrderDate { get; set; }

        public DateTime? ActivationDate { get; set; }

        public DateTime? LastAccessedDate { get; set; }

        public string ActivationCount { get; set; }

        public string OrderId { get; set; }

        public string Comment { get; set; }

        public DateTime? MaintenanceRenewalDate { get; set; }

        public bool MaintenancePlanNotification { get; set; }

        public DateTime? SubscriptionExpiryDate { get; set; }

        public bool GenericLicense { get; set; }

        public int? ReleaseCount { get; set; }

        public DateTime? ReleaseDate { get; set; }

        public int? NumLicenses { get; set; }

        public int? AvailableLicenses { get; set; }

        public string ComputerName { get; set; }

        public string ClientVersion { get; set; }

        public bool Disabled { get; set; }

        public string UserData1 { get; set; }

        public string AffiliateId { get; set; }

        public string ReceiptId { get; set; }

        /// <summary>
        /// When CV4 is started the license is checked. This field will hold the result of that test.
        /// </summary>
        public long? OrderStatus{ get; set; }

        /// <summary>
        /// Floating Seats
        /// </summary>
        public int? FloatingSeats { get; set; }
    }
}
