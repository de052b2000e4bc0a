namespace Lannera.VSPlugin.Core.Contracts.DTO
{
    #region

    using System;
    using System.Globalization;

    #endregion

    public class License
    {
        public string Product { get; set; }

        public string Username { get; set; }

        /// <summary>
        /// Expiration date as MM-dd-yyyy.
        /// </summary>
        public string Expires { get; set; }

        /// <summary>
        /// Physical address hashes separated by '|'.
        /// </summary>
        public string Print { get; set; }

        public string Signature { get; set; }

        public DateTime ExpirationDate()
        {
            return DateTime.ParseExact(Expires, "MM-dd-yyyy", CultureInfo.InvariantCulture);
        }
    }

    public class LicenseRoot
    {
        public License License { get; set; }
    }
}
