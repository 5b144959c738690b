/*
 * Builds a signed JWT bearer value from the settings in its properties plus any claims gathered by
 * addClaims, with jti and sub always present. Custom claims build up in one list and go into every
 * token getToken makes afterwards. The certificate is looked up on each getToken call, so a
 * missing one shows only then, as an InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using Microsoft.IdentityModel.Tokens;

namespace Sdc.Esb.Security
{
    public class SdcJwtToken
    {
        private readonly List<Claim> customClaims = new List<Claim>();

        public bool UseJwtConfig { get; set; }
        public bool UseJwtSoapBodySigning { get; set; }
        public string JwtTokenid { get; set; }
        public string JwtCertificateThumbprint { get; set; }
        public string JwtIssuerName { get; set; }
        public string JwtAudience { get; set; }
        public string JwtCountry { get; set; }
        public string JwtChannel { get; set; }
        public string JwtClient { get; set; }
        public string JwtUser { get; set; }
        /// <summary>
        /// Seconds subtracted from the signing time for nbf, while JwtValidAfterSecs is added for
        /// exp: 60 and 300 give a token valid from a minute before to five minutes after signing.
        /// </summary>
        public int JwtValidBeforeSecs { get; set; }
        public int JwtValidAfterSecs { get; set; }

        /// <summary>
        /// Each call appends in the SortedList's key order, and nothing removes claims added
        /// earlier.
        /// </summary>
        public void addClaims(SortedList<string, string> claims)
        {
            foreach (var claim in claims)
                customClaims.Add(new Claim(claim.Key, claim.Value));
        }

        // Returns "Bearer " and the JWT signed RS256 with the private key of the certificate JwtCertificateThumbprint.
        public string getToken(string soapBody)
        {
            var claims = new List<Claim> {
                new Claim("jti", string.IsNullOrEmpty(JwtTokenid) ? Guid.NewGuid().ToString() : JwtTokenid),
                new Claim("sub", string.IsNullOrEmpty(JwtUser) ? Environment.UserName : JwtUser)
            };
            // Country, channel and client are left out of the token when null or empty.
            foreach (var claim in new[] { new Claim("cnty", JwtCountry ?? ""), new Claim("chnl", JwtChannel ?? ""), new Claim("client", JwtClient ?? "") })
                if (claim.Value.Length > 0) claims.Add(claim);
            claims.AddRange(customClaims);

            var now = DateTime.UtcNow;
            var token = new JwtSecurityToken(JwtIssuerName, JwtAudience, claims,
                now.AddSeconds(-JwtValidBeforeSecs), now.AddSeconds(JwtValidAfterSecs), new X509SigningCredentials(getCertificate()));
            return "Bearer " + new JwtSecurityTokenHandler().WriteToken(token);
        }

        private X509Certificate2 getCertificate()
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                // Passing false also matches certificates that fail validation. The first match
                // with a private key wins, and the finally block closes the store even on that
                // early return.
                foreach (var certificate in store.Certificates.Find(X509FindType.FindByThumbprint, JwtCertificateThumbprint, false))
                    if (certificate.HasPrivateKey) return certificate;
            }
            finally
            {
                store.Close();
            }
            throw new InvalidOperationException(string.Format(
                "No certificate with thumbprint '{0}' and a private key in the current user's My store.", JwtCertificateThumbprint));
        }
    }
}
