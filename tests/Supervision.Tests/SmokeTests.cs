using Supervision.DataAccess;
using Xunit;

namespace Supervision.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Scalar()
        {
            Assert.Equal("a1", DBFactory.Local.ExecuteScalar("select 'a' || NULL || 1 from dual"));
            Assert.Equal("331000", WebInfo.SuperiorCode);
        }
    }
}
