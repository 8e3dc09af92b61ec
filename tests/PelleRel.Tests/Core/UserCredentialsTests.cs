using System;
using PelleRel.Common.LocalModel;
using Xunit;

namespace PelleRel.Tests.Core
{
    /// <summary>
    /// Credentials kept in the secure storage let the user sign in again while offline.
    /// </summary>
    public class UserCredentialsTests
    {
        [Fact]
        public void StoredCredentials_AreFetchedUntilRemoved()
        {
            var user = "user-" + Guid.NewGuid().ToString("N");
            new UserCredentials { UserID = user, Password = "secret", Token = "t-1" }.Store();

            var fetched = UserCredentials.Fetch(user);
            Assert.Equal("secret", fetched.Password);
            Assert.Equal("t-1", fetched.Token);

            UserCredentials.Remove(user);
            Assert.Null(UserCredentials.Fetch(user));
        }
    }
}
