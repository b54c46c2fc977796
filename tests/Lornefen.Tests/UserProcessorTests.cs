/*
 * Checks log-in and sign-up through UserProcessor built on a fresh ApiService, calling
 * TestApi.SignOut first in each test. A log-in is judged both by the customer it returns and by
 * what it writes into Preferences. Each refusal must come back as an ArgumentException carrying
 * the exact text the app shows.
 */
using DataAccess.ApiAccess;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using Xamarin.Essentials;
using Xunit;

namespace Lornefen.Tests
{
    /// <summary>Log-in and registration (job A1/A2) through UserProcessor against the API stand-in.</summary>
    public class UserProcessorTests
    {
        [Fact]
        public async Task LogIn_StoresTheCustomerAndBetaFlag_AndRejectsAWrongPasswordWithTheOopsMessage()
        {
            TestApi.SignOut();
            var users = new UserProcessor(new ApiService());

            var alice = await users.LogIn(new UserLoginRequest { UserName = "alice", Password = "alice-pass-1" });
            Assert.Equal(101, alice.CustId);
            // Read back as a long with 0 as the default, so a 0 here would mean the log-in stored
            // nothing under custId.
            Assert.Equal(101, Preferences.Get("custId", 0L));
            Assert.True(Preferences.Get("IsBetaTester", false));

            // The password belongs to alice and only the user name differs, yet the message does
            // not say which of the two was wrong.
            var e = await Assert.ThrowsAsync<ArgumentException>(() => users.LogIn(new UserLoginRequest { UserName = "bob", Password = "alice-pass-1" }));
            Assert.Equal("Oops! That username or password is not valid.", e.Message);
        }

        [Fact]
        public async Task SignupUser_CreatesAnAccountThatLogsIn_AndRefusesTheSameEmailTwice()
        {
            TestApi.SignOut();
            var users = new UserProcessor(new ApiService());

            var reply = await users.SignupUser("Nora", "Quill", "nora-pass-1", "nora@tests.example", "Quill Coins");
            Assert.Null(reply.ErrorText);
            // The email address given at sign-up works as the user name.
            var login = await users.LogIn(new UserLoginRequest { UserName = "nora@tests.example", Password = "nora-pass-1" });
            // The single row in the sign-up reply carries the new customer's id, which the log-in
            // then returns as CustId.
            Assert.Equal(reply.Data.Single().Id, login.CustId);
            Assert.False(login.IsBetaTester);

            // A refusal reaches the app as ArgumentException with the server's reason, which it shows.
            var e = await Assert.ThrowsAsync<ArgumentException>(() => users.SignupUser("N", "Q", "x", "NORA@tests.example", ""));
            // The address differs from the first only in letter case and is still refused, so
            // addresses are compared without regard to case.
            Assert.Equal("An account with this email address already exists.", e.Message);
        }
    }
}
