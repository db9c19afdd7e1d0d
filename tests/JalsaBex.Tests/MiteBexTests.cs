/*
 * Exercises the QuavizaApi client against the in-process test server, covering login, task
 * reading, time registration, and how calls behave when the key is refused or nothing is
 * listening. Every test works on freshly seeded server data.
 */
using System;
using System.Linq;
using MiteBex;
using MiteBex.Model;
using Xunit;

namespace JalsaBex.Tests
{
    public class MiteBexTests
    {
        /// <summary>
        /// The key of reseller 7 that login returns for anna, so calls made with this token are
        /// accepted.
        /// </summary>
        static readonly Token Anna = new Token { ResellerId = 7, Access_token = "key-anna-7f3c" };

        /// <summary>
        /// xUnit creates a new instance for each test, so the server is reseeded every time,
        /// undoing stored times and the stop in the last test.
        /// </summary>
        public MiteBexTests() => TestServer.Restart();

        [Fact]
        public void Login_AcceptsMatchingCredentials_AndRefusesOthers()
        {
            // No token yet, since login is how the key is obtained.
            var employee = QuavizaApi.Instance.GetEmployee(null, new Login { Username = "anna", Password = "anna123", DeviceId = "t1" });
            Assert.Equal(1, employee.Id);
            Assert.Equal("key-anna-7f3c", employee.ApiKey);

            // A wrong password and empty credentials both yield null rather than an exception.
            Assert.Null(QuavizaApi.Instance.GetEmployee(null, new Login { Username = "anna", Password = "bent123", DeviceId = "t1" }));
            Assert.Null(QuavizaApi.Instance.GetEmployee(null, new Login { Username = "", Password = "", DeviceId = "t1" }));
        }

        [Fact]
        public void GetTask_DropsOnlyTheEmptyItem()
        {
            var task = QuavizaApi.Instance.GetTask(Anna, 104);

            // 8004 has no part no and no price but a description, so it stays.
            Assert.Equal(new[] { 8002, 8003, 8004 }, task.TaskItems.Select(i => i.Id));
        }

        [Fact]
        public void RegisterTimeUsed_SameGuidTwice_CountsOnce()
        {
            // Starting 40 minutes back keeps every end time used below, at most start plus 25
            // minutes, before now.
            var start = DateTime.Now.AddMinutes(-40);
            var guid = Guid.NewGuid();

            Assert.True(QuavizaApi.Instance.RegisterTimeUsed(Anna, 101, start, start.AddMinutes(10), guid));
            // With the same guid, 25 minutes replaces the earlier 10 instead of adding to it. The
            // total checked below is 25 + 5 = 30, not 40.
            Assert.True(QuavizaApi.Instance.RegisterTimeUsed(Anna, 101, start, start.AddMinutes(25), guid));
            Assert.True(QuavizaApi.Instance.RegisterTimeUsed(Anna, 101, start, start.AddMinutes(5), Guid.NewGuid()));

            Assert.Equal(TimeSpan.FromMinutes(30), QuavizaApi.Instance.GetTask(Anna, 101).Used);
        }

        [Fact]
        public void Calls_RefusedOrServerDown_GiveNullOrFalse()
        {
            // Same reseller, but a key the server does not know.
            var stranger = new Token { ResellerId = 7, Access_token = "no-such-key" };
            Assert.Null(QuavizaApi.Instance.GetTask(stranger, 101));
            Assert.False(QuavizaApi.Instance.RegisterTimeUsed(stranger, 101, DateTime.Now.AddMinutes(-5), DateTime.Now, Guid.NewGuid()));
            Assert.Empty(QuavizaApi.Instance.GetTasks(stranger, 1));
            // Read under the lock, as the server may touch Store concurrently. The refused
            // registration left no time behind.
            lock (TestServer.Store)
                Assert.Empty(TestServer.Store.FindTask(7, 101).Times);

            // With nothing listening, each call returns null or false instead of throwing.
            TestServer.Stop();
            Assert.Null(QuavizaApi.Instance.GetSystemInformation());
            Assert.Null(QuavizaApi.Instance.GetEmployee(null, new Login { Username = "anna", Password = "anna123" }));
            Assert.False(QuavizaApi.Instance.SetTaskTimeSlotDone(Anna, 101));
        }
    }
}
