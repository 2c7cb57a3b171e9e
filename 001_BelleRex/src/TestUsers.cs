/*
 * Supplies two sample users, alice and bob, as IdentityServer test users. Each has name, email,
 * website and email_verified claims, plus an address claim stored as JSON.
 */
using Open.IdentityServer;
using Open.IdentityServer.Test;
using System.Collections.Generic;
using System.Security.Claims;
using System.Text.Json;

namespace BelleRex
{
    /// <summary>
    /// These are fixed in-memory users with plain passwords that match their usernames. Nothing
    /// registers them with IdentityServer.
    /// </summary>
    public static class TestUsers
    {
        /// <summary>
        /// Each read builds new objects, so changes to one returned list do not carry into the next
        /// read.
        /// </summary>
        public static List<TestUser> Users
        {
            get
            {
                // A single anonymous object is serialized once per user. The Json claim value type
                // lets IdentityServer emit the address as a JSON object instead of a quoted
                // string.
                var address = new
                {
                    street_address = "One Hacker Way",
                    locality = "Heidelberg",
                    postal_code = "69118",
                    country = "Germany"
                };

                // SubjectId becomes the sub claim, so the values "1" and "2" must stay unique
                // across users. Each password equals its username, so "alice"/"alice" signs in as
                // subject 1.
                return new List<TestUser>
                {
                    new TestUser
                    {
                        SubjectId = "1",
                        Username = "alice",
                        Password = "alice",
                        Claims =
                        {
                            new Claim("name", "Alice Smith"),
                            new Claim("given_name", "Alice"),
                            new Claim("family_name", "Smith"),
                            new Claim("email", "AliceSmith@email.com"),
                            new Claim("email_verified", "true", ClaimValueTypes.Boolean),
                            new Claim("website", "http://alice.com"),
                            new Claim("address", JsonSerializer.Serialize(address), IdentityServerConstants.ClaimValueTypes.Json)
                        }
                    },
                    new TestUser
                    {
                        SubjectId = "2",
                        Username = "bob",
                        Password = "bob",
                        Claims =
                        {
                            new Claim("name", "Bob Smith"),
                            new Claim("given_name", "Bob"),
                            new Claim("family_name", "Smith"),
                            new Claim("email", "BobSmith@email.com"),
                            new Claim("email_verified", "true", ClaimValueTypes.Boolean),
                            new Claim("website", "http://bob.com"),
                            new Claim("address", JsonSerializer.Serialize(address), IdentityServerConstants.ClaimValueTypes.Json)
                        }
                    }
                };
            }
        }
    }
}
