using System;

namespace Microsoft.DVP.Configuration.Common
{
    /// <summary>
    /// An exemption that an exclusion rule grants to an application.
    /// </summary>
    public class Exemption
    {
        /// <param name="ExpirationDate">Date in the form MM-dd-yyyy; empty when the exemption does not expire.</param>
        public Exemption(string ExemptionID, string ExemptionMessage, string FollowupEmail, string ExpirationDate)
        {
            this.ExemptionID = ExemptionID;
            this.ExemptionMessage = ExemptionMessage;
            this.FollowupEmail = FollowupEmail;
            this.ExpirationDate = Utilities.ParseDateString(ExpirationDate);
        }

        public string ExemptionID { get; private set; }

        public string ExemptionMessage { get; private set; }

        public string FollowupEmail { get; private set; }

        /// <summary>
        /// The date after which the exemption no longer applies; null when it does not expire.
        /// </summary>
        public DateTime? ExpirationDate { get; private set; }

    } //class Exemption
}
