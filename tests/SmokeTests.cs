using CV4.Data.DataProvider;
using Xunit;

namespace CV4.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Version()
        {
            Assert.Equal(4013, new UpdateSqlDataProvider().GetDatabaseVersion());
        }
    }
}
